/*
 * Drives a survey entry form. The user picks a plant, business area, sales point, question group,
 * salesman and customer, and the view model keeps those selections and the codes in CurrentHeader
 * (a SurveyHeader) in step in both directions. Setting a Current* property writes its code into
 * CurrentHeader with the header's change handler detached. Editing a code on the header runs
 * CurrentHeader_PropertyChanged, which looks the code up through Common.service and sets the
 * matching Current* property. Choosing a group loads that group's questions into ListQuestion and,
 * when GetSurveyAll finds a saved survey, its answers, salesman and customer. On submit,
 * IsValidOnSubmit fills and validates the header, ProcessAdd or ProcessEdit sends the header with
 * every question row mapped to a SurveyHeader, and ProcessDelete sends the header's keys.
 */
#region
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DAL.DomainObject;
using WPF.Common;

#endregion

namespace NorreVex.ViewModel
{
    /// <summary>
    /// Flags such as IsNewEnabled, State, ValidationMessage and the submit hooks come from
    /// ViewModelBase. State decides which flags AdjustControl sets and which DML method
    /// ProcessOnSubmit runs.
    /// </summary>
    public class OET36ViewModel : ViewModelBase
    {
        /// <summary>
        /// Creates ListQuestion up front so later Clear and Add calls have a collection.
        /// CurrentHeader stays null until AdjustDefaultControl runs, and every hierarchy and
        /// selection setter dereferences it.
        /// </summary>
        public OET36ViewModel()
        {
            ListQuestion = new ObservableCollection<Mig_SY109061_S_Result>();
        }

        private SurveyHeader currentHeader;
        /// <summary>
        /// Notifies on every set, even with the same value. The setter does not touch the change
        /// handler, so callers detach it from the old header and attach it to the new one
        /// themselves, as AdjustDefaultInputState does.
        /// </summary>
        public SurveyHeader CurrentHeader
        {
            get { return currentHeader; }
            set
            {
                currentHeader = value;
                NotifyPropertyChanged("CurrentHeader");
            }
        }

        private ObservableCollection<Mig_SY109061_S_Result> _listQuestion;
        /// <summary>
        /// Holds one row per question of the chosen group. QUES_A to QUES_G carry the option texts
        /// and OPT_A to OPT_G the answers, which start as "0" until saved answers are laid over
        /// them.
        /// </summary>
        public ObservableCollection<Mig_SY109061_S_Result> ListQuestion
        {
            get { return _listQuestion; }
            set
            {
                _listQuestion = value;
                NotifyPropertyChanged("ListQuestion");
            }
        }
        private Mig_SY109061_S_Result currentDetail;
        /// <summary>
        /// The question row shown now. Next and Prev move it by numeric QUES_ID and need it to be
        /// non-null.
        /// </summary>
        public Mig_SY109061_S_Result CurrentDetail
        {
            get { return currentDetail; }
            set
            {
                currentDetail = value;
                NotifyPropertyChanged("CurrentDetail");
            }
        }
        /// <summary>
        /// Rows the user removed, kept until submit, where only those not marked local are collected
        /// for deletion.
        /// </summary>
        List<Mig_SY109061_S_Result> deletedItem = new List<Mig_SY109061_S_Result>();
        public List<Mig_SY109061_S_Result> DeletedItem
        {
            get { return deletedItem; }
            set { deletedItem = value; }
        }

        private Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                // A changed plant resets the business area, which resets the sales point and, in
                // New state, rebuilds CurrentHeader through AdjustDefaultInputState. That rebuild
                // reads CurrentPlant before currentPlant is assigned below, so it copies the old
                // plant's codes, which the lines below then overwrite with the new plant's.
                if (!Utility.CheckIsEqual(currentPlant, value))
                    CurrentBA = new Mig_SY102010_S_Result();

                currentPlant = value;
                // Detaches the header's change handler while codes are written, so
                // CurrentHeader_PropertyChanged does not look the plant up again and re-enter this
                // setter. The handler is attached again at the end.
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (currentPlant != null)
                {
                    CurrentHeader.PLANTCD = currentPlant.PLANTCD;
                    CurrentHeader.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant becomes an empty instance, so filter builders can read
                    // CurrentPlant.PLANTCD and COMPANYCD without a null check, while the header
                    // codes are cleared.
                    currentPlant = new Mig_SY101010_S_Result();
                    CurrentHeader.PLANTCD = null;
                    CurrentHeader.COMPANYCD = null;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        private Mig_SY102010_S_Result currentBA;
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return currentBA; }
            set
            {
                // Same cascade one level down: a changed business area resets the sales point,
                // whose setter rebuilds the header and clears the question list when State is New.
                if (!Utility.CheckIsEqual(currentBA, value))
                    CurrentSalesPoint = new Mig_SY103010_S_Result();

                currentBA = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (currentBA != null)
                {
                    CurrentHeader.BACD = currentBA.BACD;
                }
                else
                {
                    currentBA = new Mig_SY102010_S_Result();
                    CurrentHeader.BACD = null;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentBA");
            }
        }

        private Mig_SY103010_S_Result currentSalesPoint;
        public Mig_SY103010_S_Result CurrentSalesPoint
        {
            get { return currentSalesPoint; }
            set
            {
                // In New state, AdjustDefaultInputState replaces the header with one holding only
                // the hierarchy codes and date, so salesman, customer and group codes typed
                // earlier are dropped and ListQuestion is emptied.
                if (!Utility.CheckIsEqual(currentSalesPoint, value))
                    AdjustDefaultInputState(true);

                currentSalesPoint = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (currentSalesPoint != null)
                {
                    CurrentHeader.SALESPOINTCD = currentSalesPoint.SALESPOINTCD;
                }
                else
                {
                    currentSalesPoint = new Mig_SY103010_S_Result();
                    CurrentHeader.SALESPOINTCD = null;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentSalesPoint");
            }
        }

        private Mig_SY109060DistinctGroupID_S_Result currentGroup;
        public Mig_SY109060DistinctGroupID_S_Result CurrentGroup
        {
            get { return currentGroup; }
            set
            {

                // Unlike the hierarchy setters there is no equality check, so assigning the same
                // group again reloads its questions and answers.
                currentGroup = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (currentGroup != null)
                {
                    // PopulateHeaderDetail below uses this GROUP_ID and may swap CurrentHeader for
                    // a loaded survey.
                    CurrentHeader.GROUP_ID = currentGroup.GROUP_ID;
                    //Populate All Question
                    PopulateHeaderDetail();
                }
                else
                {
                    currentGroup = new Mig_SY109060DistinctGroupID_S_Result();
                    CurrentHeader.GROUP_ID = null;
                }

                // Reads CurrentHeader afresh, so when PopulateHeaderDetail has swapped in a loaded
                // header, the handler is attached to that new object.
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentGroup");
            }
        }

        private Mig_OE002010_S_Result currentSalesman;
        public Mig_OE002010_S_Result CurrentSalesman
        {
            get { return currentSalesman; }
            set
            {
                // No cascade: a new salesman only rewrites SLSCD and does not reload the saved
                // answers.
                currentSalesman = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
               
                if (currentSalesman != null)
                {
                    CurrentHeader.SLSCD = currentSalesman.SLSCD;
                }
                else
                {
                    currentSalesman = new Mig_OE002010_S_Result();
                    CurrentHeader.SLSCD = null;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentSalesman");
            }
        }

        private Mig_OE003010_S_Result currentCustomer;
        public Mig_OE003010_S_Result CurrentCustomer
        {
            get { return currentCustomer; }
            set
            {
                currentCustomer = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
               
                // An instance whose CUSTCD is null is treated like null: it is replaced by an
                // empty customer and the header's CUSTCD is cleared.
                if (currentCustomer != null && currentCustomer.CUSTCD != null)
                {
                    CurrentHeader.CUSTCD = currentCustomer.CUSTCD;
                }
                else
                {
                    currentCustomer = new Mig_OE003010_S_Result();
                    CurrentHeader.CUSTCD = null;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentCustomer");
            }

        }
        
        private bool isActive = false;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // Notifies only on a real change, unlike the other flags here, which notify on
                // every set.
                if (isActive != value)
                {
                    isActive = value;

                    NotifyPropertyChanged("IsActive");
                }
            }
        }
        private string total;
        public string Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
                NotifyPropertyChanged("Total");
            }
        }
        private string isUDF2;
        public string IsUDF2
        {
            get { return isUDF2; }
            set
            {
                isUDF2 = value;
                NotifyPropertyChanged("IsUDF2");
            }
        }

        private bool _IsDocType = false;
        /// <summary>
        /// True in the idle and New states, false in Edit.
        /// </summary>
        public bool IsDocType
        {
            get { return _IsDocType; }
            set
            {
                _IsDocType = value;
                NotifyPropertyChanged("IsDocType");
            }
        }

        private int _isNewEdit;
        public int IsNewEdit
        {
            get { return _isNewEdit; }
            set
            {
                _isNewEdit = value;
                NotifyPropertyChanged("IsNewEdit");
            }
        }

        private string _textSurvey = "";
        public string TextSurvey
        {
            get { return _textSurvey; }
            set
            {
                _textSurvey = value;
                NotifyPropertyChanged("TextSurvey");
            }
        }

        private bool isPeriodeEnable;
        public bool IsPeriodeEnable
        {
            get { return isPeriodeEnable; }
            set
            {
                isPeriodeEnable = value;
                NotifyPropertyChanged("IsPeriodeEnable");
            }
        }

        private bool isNewDeletableEnable;
        public bool IsNewDeletableEnable
        {
            get { return isNewDeletableEnable; }
            set
            {
                isNewDeletableEnable = value;
                NotifyPropertyChanged("IsNewDeletableEnable");
            }
        }

        private bool isNewEditableEnable;
        public bool IsNewEditableEnable
        {
            get { return isNewEditableEnable; }
            set
            {
                isNewEditableEnable = value;
                NotifyPropertyChanged("IsNewEditableEnable");
            }
        }

        private bool isNewEditableEnable2;
        public bool IsNewEditableEnable2
        {
            get { return isNewEditableEnable2; }
            set
            {
                isNewEditableEnable2 = value;
                NotifyPropertyChanged("IsNewEditableEnable2");
            }
        }

        
        private bool isLookUpGroupEnable;
        /// <summary>
        /// Open in the idle state and closed in New and Edit, so the group can be picked only
        /// before the form enters either state.
        /// </summary>
        public bool IsLookUpGroupEnable
        {
            get { return isLookUpGroupEnable; }
            set
            {
                isLookUpGroupEnable = value;
                NotifyPropertyChanged("IsLookUpGroupEnable");
            }
        }

        /// <summary>
        /// Returns the form to its idle state: only New is enabled, primary inputs are open, and a
        /// fresh header carries the profile's open date. ProcessAdd, ProcessEdit and ProcessDelete
        /// call it after they finish.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            TextSurvey = "";
            // State becomes None before AdjustHierarchy runs, so the sales-point cascade it
            // triggers skips AdjustDefaultInputState's rebuild and the header created below keeps
            // its QUES_DT.
            State = StateForm.None;
            ValidationMessage = "";
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsPrintEnabled = false;
            IsSaveEnabled = false;
            IsDocType = true;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = false;
            IsLookUpMasterEnable = false;
            IsNewEditableEnable = false;
            IsNewEditableEnable2 = false;
            IsNewDeletableEnable = false;
            IsLookUpGroupEnable = true;
            IsPeriodeEnable = false;
            IsActive = false;
            IsNewEdit = 1;

            // Must exist before AdjustHierarchy, because each hierarchy setter writes its code
            // into CurrentHeader and rebinds its handler.
            CurrentHeader = new SurveyHeader();
            CurrentHeader.QUES_DT = LoginInstance.activeProfile.OpenDT;
            AdjustHierarchy();

            CurrentCustomer = new Mig_OE003010_S_Result();
            // An empty group is not null, so this reset still runs the question load, with a null
            // GROUP_ID.
            CurrentGroup = new Mig_SY109060DistinctGroupID_S_Result();
            CurrentSalesman = new Mig_OE002010_S_Result();
            // Runs after the group reset above, so any rows that reload added to ListQuestion are
            // discarded.
            ListQuestion.Clear();
            // Leaves an empty row selected instead of a row from the list that was just cleared.
            CurrentDetail = new Mig_SY109061_S_Result();
        }

        /// <summary>
        /// Applies the button and input flags for the state just entered. Delete, None and
        /// FixedView leave the flags as they are.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.New:
                    AdjustControlStateNew();
                    break;

                case StateForm.Delete:
                    break;

                case StateForm.Edit:
                    AdjustControlStateEdit();
                    break;

                case StateForm.None:
                    break;
                    
                case StateForm.FixedView:
                    break;
                    
            }
        }

        /// <summary>
        /// Opens the detail inputs only once salesman, customer and group codes are all on the
        /// header. Otherwise it only sets a message and changes no flag.
        /// </summary>
        void AdjustControlStateNew()
        {
            if (CurrentHeader.SLSCD != null && CurrentHeader.CUSTCD != null && CurrentHeader.GROUP_ID != null)
            {
                IsNewEnabled = false;
                IsEditEnabled = false;
                IsDocType = true;
                IsDeleteEnabled = false;
                IsSaveEnabled = true;
                IsCancelEnabled = true;
                IsPrimaryInputControlEnabled = false;
                IsLookUpGroupEnable = false;
                IsAllInputControlEnabled = true;
                IsLookUpMasterEnable = true;

                IsNewDeletableEnable = false;
                IsNewEditableEnable2 = true;
                IsPeriodeEnable = false;
                                
                IsNewEditableEnable = false;
                IsPrintEnabled = false;

                // Rebinds the change handler on the current header after the flags are set.
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
            else ValidationMessage = "Complete Header Data";
        }

        /// <summary>
        /// In Edit the key inputs lock while the editable, deletable and period inputs open, which
        /// New leaves closed. The master lookup, open in New, is closed here.
        /// </summary>
        void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsPrintEnabled = false;
            IsCancelEnabled = false;

            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsDocType = false;

            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = true;

            IsLookUpMasterEnable = false;

            IsNewEditableEnable = true;
            IsNewEditableEnable2 = true;
            IsNewDeletableEnable = true;
            IsLookUpGroupEnable = false;
            IsPeriodeEnable = true;
        }

        /// <summary>
        /// Seeds plant, business area and sales point from the login, each setter copying its code
        /// into CurrentHeader. It then opens the hierarchy inputs by login flags.
        /// </summary>
        void AdjustHierarchy()
        {
            CurrentPlant = new Mig_SY101010_S_Result
            {
                PLANTCD = LoginInstance.PlantCD,
                PLANTNM = LoginInstance.PlantNM,
                COMPANYCD = LoginInstance.CompanyCD
            };

            CurrentBA = new Mig_SY102010_S_Result
            {
                BACD = LoginInstance.BACD,
                BANM = LoginInstance.BANM
            };


            CurrentSalesPoint = new Mig_SY103010_S_Result
            {
                SALESPOINTCD = LoginInstance.SalesPointCD,
                SALESPOINTNM = LoginInstance.SalesPointNM
            };

            // When isHO and isCabang are both false, all four inputs lock. When isCabang is true,
            // even with isHO also true, only the sales point input opens. When only isHO is true,
            // all four open.
            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                IsCompanyInputEnabled =
                    IsPlantInputEnabled =
                    IsBusinessAreaInputEnabled =
                    IsSalesPointInputEnabled = false;
            }
            else
            {
                if (LoginInstance.isCabang)
                {
                    IsCompanyInputEnabled =
                        IsPlantInputEnabled =
                        IsBusinessAreaInputEnabled = false;

                    IsSalesPointInputEnabled = true;
                }
                else
                {
                    IsCompanyInputEnabled =
                        IsPlantInputEnabled =
                        IsBusinessAreaInputEnabled =
                        IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Acts only in New state. The old header's handler is detached first and the new header's
        /// attached last, so copying codes into the new header triggers no lookups.
        /// </summary>
        void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.New)
            {
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                CurrentHeader = new SurveyHeader();
                CurrentHeader.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                CurrentHeader.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                CurrentHeader.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                CurrentHeader.SALESPOINTCD = CurrentSalesPoint == null ? null : CurrentSalesPoint.SALESPOINTCD;
                CurrentHeader.QUES_DT = LoginInstance.activeProfile.OpenDT;
                ListQuestion.Clear();

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in the filter
        /// strings below, so a'b becomes a''b. Null stays null, which string.Format renders as an
        /// empty string, so the filter compares against ''.
        /// </summary>
        static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #region Lookup
        /// <summary>
        /// Each Count and Filter pair forwards a where clause to Common.service. Count returns how
        /// many rows match, and Filter returns a range of rows given by RowStart and RowFinish,
        /// typed as object. Callers cast the result to an IList of the row type, as
        /// CurrentHeader_PropertyChanged does with a 0 to 1 range to take the first match.
        /// </summary>
        public int LookupSalesmanProcessCount(string Where)
        {
            return Common.service.Mig_OE002010_C(Where);
        }
        public object LookupSalesmanProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE002010_S(RowStart, RowFinish, Where, OrderBy);
        }
        public int LookupCustomerProcessCount(string Where)
        {
            return Common.service.Mig_OE003010_C(Where);
        }
        public object LookupCustomerProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE003010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }
        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }
        public int LookupCompanyProcessCount(string Where)
        {
            return Common.service.Mig_SY100000_C(Where);
        }
        public object LookupCompanyProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY100000_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupBAProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }
        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupStockPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }
        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupGroupProcessCount(string Where)
        {
            return Common.service.Mig_SY109060DistinctGroupID_C(Where);
        }
        public object LookupGroupProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109060DistinctGroupID_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        /// <summary>
        /// Fills the header's fixed and audit fields in New or Edit, then runs the header's own
        /// validation. The header's errors go to ValidationMessage only while IsBaseValid is true,
        /// but false is returned either way, and a null header is simply invalid.
        /// </summary>
        public override bool IsValidOnSubmit()
        {
            if (State == StateForm.New || State == StateForm.Edit)
            {
                MappingHeader();
            }

            if (CurrentHeader != null)
            {
                CurrentHeader.Validate();
                if (!CurrentHeader.IsValid)
                {

                    if (IsBaseValid)
                    {
                        ValidationMessage = currentHeader.GetErrors();
                    }
                    return false;
                }
            }
            else return false;

            return true;
        }


        /// <summary>
        /// Dispatches on State. None and FixedView submit nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (State)
            {
                case StateForm.New:
                    ProcessAdd();
                    break;

                case StateForm.Delete:
                    ProcessDelete();
                    break;

                case StateForm.Edit:
                    ProcessEdit();
                    break;

                case StateForm.None:
                    break;
                    
                case StateForm.FixedView:
                    break;
                    
            }
        }

        /// <summary>
        /// Maps each non-null question row to a SurveyHeader carrying the header's keys, validates
        /// it and collects it in AddedItems, so every row goes out as an added item in both New and
        /// Edit. The first invalid row sets ValidationMessage and stops the loop, leaving earlier
        /// rows in AddedItems, so the lists are only used when true comes back.
        /// </summary>
        bool IsDetailValidOnSubmit(List<SurveyHeader> AddedItems, List<SurveyHeader> EditedItems, List<SurveyHeader> DeletedItems)
        {
            var isystillvalid = true;
            var iInserted = 0;
            var iDeleted = 0;

            foreach (var item in ListQuestion)
            {
				if (item != null)
				{
				    var detilContent = MappingDetail(item, true);
				    detilContent.Validate();
				    if (detilContent.IsValid == false)
				    {
				        ValidationMessage = detilContent.GetErrors();
				        isystillvalid = false;
				        break;
				    }
				    else
				    {
				        AddedItems.Add(detilContent);
				        iInserted++;
				    }
				}
            }

            // Only rows not marked local are collected for deletion. A row that fails validation is
            // dropped without any message.
            foreach (var item in DeletedItem.Where(s => s.ISLOCAL == false))
            {
				// Converts the removed row as it is; unlike the added rows, no header keys or
				// audit fields are filled in.
				SurveyHeader detilContent = Utility.GetConversionResult<SurveyHeader>(item);

                detilContent.Validate();
                if (detilContent.IsValid)
                {
                    DeletedItems.Add(detilContent);
                }
            }
            return isystillvalid;
        }

        #region DML_Method

        /// <summary>
        /// Builds fresh lists on each submit. The service answers with a dictionary: a STATUS entry
        /// is shown as the error text and the form stays as it is. A DOCNO entry means success,
        /// after which a message is shown and AdjustDefaultControl resets the form. With neither
        /// key, nothing visible happens.
        /// </summary>
        void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                var AddedItems = new List<SurveyHeader>();
                var ChangedItems = new List<SurveyHeader>();
                var DeletedItems = new List<SurveyHeader>();

                if (IsDetailValidOnSubmit(AddedItems, ChangedItems, DeletedItems))
                {
                    var resultValid = Common.service.OET36Add(CurrentHeader, AddedItems);

                    if (resultValid.ContainsKey("STATUS"))
                    {
                        ValidationMessage = resultValid["STATUS"];
                    }
                    else if (resultValid.ContainsKey("DOCNO"))
                    {
                        OnProgressManagerHidden();
                        MessageBox.Show("Your data has been saved");
                        AdjustDefaultControl();
                    }
                }
            }
        }

        /// <summary>
        /// Sends the header with every question row as added items, like ProcessAdd, but does not
        /// read the service's reply. The updated message and reset follow any call that returns.
        /// </summary>
        void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                var AddedItems = new List<SurveyHeader>();
                var ChangedItems = new List<SurveyHeader>();
                var DeletedItems = new List<SurveyHeader>();

                if (IsDetailValidOnSubmit(AddedItems, ChangedItems, DeletedItems))
                {
                    Common.service.OET36Edit(CurrentHeader, AddedItems);
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been updated");
                    AdjustDefaultControl();
                }
            }
        }

        /// <summary>
        /// Deletes by key without running IsValidOnSubmit. The sales point comes from
        /// CurrentSalesPoint rather than the header, and CUSTCD is sent as the text of its value,
        /// or of its type's default when null. QUES_DT must hold a value, since Value on an empty
        /// nullable throws InvalidOperationException.
        /// </summary>
        void ProcessDelete()
        {
            Common.service.OET36Delete(CurrentHeader.COMPANYCD,
                CurrentHeader.PLANTCD,
                CurrentHeader.BACD,
                CurrentSalesPoint.SALESPOINTCD,
                CurrentHeader.GROUP_ID,
                CurrentHeader.SLSCD,
                CurrentHeader.CUSTCD.GetValueOrDefault().ToString(),
                CurrentHeader.QUES_ID,
                CurrentHeader.QUES_DT.Value);
            OnProgressManagerHidden();
            MessageBox.Show("Your data has been deleted");
            AdjustDefaultControl();
        }

        /// <summary>
        /// Detaches the handler so these writes trigger no lookups. The state branches are followed
        /// by a block that runs in every state, so both the create and the modify fields end up as
        /// the current user and the profile's open date.
        /// </summary>
        void MappingHeader()
        {
            CurrentHeader.RemoveEventHandlerPropertyChanged();
            if (State == StateForm.New)
            {
                CurrentHeader.CREATEBY = LoginInstance.UserCD;
                CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
                CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
            else if (State == StateForm.Edit)
            {
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
                CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
           
            // Every submit resets QUES_ID to "0", RUSE to "N" and FLAG to null on the header.
            CurrentHeader.QUES_ID = "0";
            CurrentHeader.CREATEBY = LoginInstance.UserCD;
            CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.RUSE = "N";
            CurrentHeader.FLAG = null;

            CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
        }
        #endregion

        /// <summary>
        /// Reacts to a code set on the header. For the six tracked codes it builds a filter from
        /// the current hierarchy, fetches the first matching master row and assigns it to the
        /// matching Current* property, whose setter then writes the code back or clears it.
        /// </summary>
        void CurrentHeader_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var changedHeader = (SurveyHeader)sender;
            var sqlWhere = "";
            // result starts as a boxed int so the second switch can tell whether a lookup ran; a
            // lookup result, even null from FirstOrDefault, is never an int.
            dynamic result = 0;

            #region CurrentHeader.PropertyChanged
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (changedHeader.PLANTCD != null)
                    {
                        // Plant, salesman and customer filters take the company from
                        // LoginInstance.CompanyCD, while the others take it from
                        // CurrentPlant.COMPANYCD.
                        sqlWhere = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", SqlText(LoginInstance.CompanyCD), SqlText(changedHeader.PLANTCD));
                        result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                    }
                    break;

                case "BACD":
                    if (changedHeader.BACD != null)
                    {
                        sqlWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')",
                            SqlText(CurrentPlant.COMPANYCD), SqlText(CurrentPlant.PLANTCD), SqlText(changedHeader.BACD));
                        result = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (changedHeader.SALESPOINTCD != null)
                    {
                        sqlWhere =
                            string.Format(
                                "(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')",
                                SqlText(CurrentPlant.COMPANYCD), SqlText(CurrentPlant.PLANTCD), SqlText(CurrentBA.BACD), SqlText(changedHeader.SALESPOINTCD));
                        result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                    }
                    break;

                case "GROUP_ID":
                    if (changedHeader.GROUP_ID != null)
                    {
                        // A typed GROUP_ID is looked up only when CurrentGroup already holds a
                        // GROUP_ID; with an empty current group, result stays 0 and nothing is
                        // reassigned.
                        if( CurrentGroup.GROUP_ID != null)
                        {
                            sqlWhere =
                        string.Format(
                            "(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' AND GROUP_ID='{4}')",
                            SqlText(CurrentPlant.COMPANYCD), SqlText(CurrentPlant.PLANTCD), SqlText(CurrentBA.BACD),
                            SqlText(CurrentSalesPoint.SALESPOINTCD), SqlText(changedHeader.GROUP_ID));
                            result = ((IList<Mig_SY109060DistinctGroupID_S_Result>)LookupGroupProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                        }
                    }
                    break;


                case "SLSCD":
                    if (changedHeader.SLSCD != null)
                    {
                        sqlWhere =
                        string.Format(
                            "(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' and SLSCD = '{4}')",
                            SqlText(LoginInstance.CompanyCD), SqlText(CurrentPlant.PLANTCD), SqlText(CurrentBA.BACD),
                            SqlText(CurrentSalesPoint.SALESPOINTCD), SqlText(changedHeader.SLSCD));
                        result = ((IList<Mig_OE002010_S_Result>)LookupSalesmanProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                    }
                    break;
                    
                case "CUSTCD":
                    if (changedHeader.CUSTCD != null)
                    {
                        sqlWhere =
                        string.Format(
                            "(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' and CUSTCD = '{4}')",
                            SqlText(LoginInstance.CompanyCD), SqlText(CurrentPlant.PLANTCD), SqlText(CurrentBA.BACD),
                            SqlText(CurrentSalesPoint.SALESPOINTCD), SqlText(changedHeader.CUSTCD));
                        result = ((IList<Mig_OE003010_S_Result>)LookupCustomerProcessFilter(0, 1, sqlWhere, null)).FirstOrDefault();
                    }
                    break;
                    
                default:
                    break;
            }
            #endregion

            // A lookup that finds nothing still lands here: typing an unknown PLANTCD gives null,
            // CurrentPlant is set to null, and its setter stores an empty plant and clears PLANTCD
            // and COMPANYCD. Clearing a code to null skips the lookup, so nothing is reassigned.
            if(!(result is int)) { 
            // The assignments go through the dynamic result, so each is bound to the property's
            // row type at run time, and each setter detaches and reattaches the handler itself.
            CurrentHeader.RemoveEventHandlerPropertyChanged();
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    CurrentPlant = result;
                    break;

                case "BACD":
                    CurrentBA = result;
                    break;

                case "SALESPOINTCD":
                    CurrentSalesPoint = result;
                    break;

                case "GROUP_ID":
                    // A found group reloads questions through PopulateHeaderDetail, while a null
                    // result clears GROUP_ID.
                    CurrentGroup = result;
                    break;

                case "CUSTCD":
                    CurrentCustomer = result;
                    break;

                case "SLSCD":
                    CurrentSalesman = result;
                    break;

                default:
                    break;
            }
            CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
            
        }

        /// <summary>
        /// Starts from an empty question list and asks the service for a saved survey matching
        /// hierarchy, group, salesman and customer. CUSTCD is passed as its value, or its type's
        /// default when null.
        /// </summary>
        void PopulateHeaderDetail()
        {
            ListQuestion.Clear();
            SurveyHeader item = new SurveyHeader();
            item = Common.service.GetSurveyAll
                 (
                    CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD,
					CurrentSalesPoint.SALESPOINTCD, CurrentHeader.GROUP_ID, CurrentHeader.SLSCD, CurrentHeader.CUSTCD.GetValueOrDefault()
                );

            if (item != null)
            {
                // From here on CurrentHeader holds the saved values, so the customer and salesman
                // filters below use its CUSTCD and SLSCD.
                CurrentHeader = Utility.GetConversionResult<SurveyHeader>(item);

                //Populate All Question
                PopulateAllQuestionFromSY109060();

                // QUES_ID is ordered as text here, so with IDs 9 and 10 the first row taken is 10;
                // Next and Prev order numerically.
                CurrentDetail = ListQuestion.OrderBy(s => s.QUES_ID).FirstOrDefault();
                // The answer query filters on CurrentSalesman and CurrentCustomer as they stand
                // before this call; both are refreshed from the loaded header only further down.
                PopulateAllQuestionFromSY109061();

                var sqlWhere = "";

                Mig_OE003010_S_Result result = new Mig_OE003010_S_Result();

                sqlWhere = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' " +
                                         "and BACD = '{2}' and SALESPOINTCD = '{3}' and CUSTCD='{4}')",
                                         SqlText(this.CurrentPlant.COMPANYCD), SqlText(this.CurrentPlant.PLANTCD), SqlText(this.CurrentBA.BACD),
                                         SqlText(this.CurrentSalesPoint.SALESPOINTCD), SqlText(this.CurrentHeader.CUSTCD));
                // Takes the first customer matching the loaded CUSTCD. When none matches, the
                // result is null, which the setter turns into an empty customer.
                result = Common.service.Mig_OE003010_S(0, 1, sqlWhere, null).FirstOrDefault();

                CurrentCustomer = result;


                sqlWhere = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' " +
                                         "and BACD = '{2}' and SALESPOINTCD = '{3}' and SLSCD='{4}')",
                                         SqlText(this.CurrentPlant.COMPANYCD), SqlText(this.CurrentPlant.PLANTCD), SqlText(this.CurrentBA.BACD),
                                         SqlText(this.CurrentSalesPoint.SALESPOINTCD), SqlText(this.CurrentHeader.SLSCD));
                Mig_OE002010_S_Result salesman = Common.service.Mig_OE002010_S(0, 1, sqlWhere, null).FirstOrDefault();

                CurrentSalesman = salesman;

                // With a saved survey loaded, the form offers edit, cancel and delete and turns
                // off new.
                IsEditEnabled = true;
                IsCancelEnabled = true;
                IsNewEnabled = false;
                IsDeleteEnabled = true;
            }
            else
            {
                // With no saved survey, only the question definitions load, each answer at "0",
                // and the header, customer and salesman stay as they were.
                PopulateAllQuestionFromSY109060();

                CurrentDetail = ListQuestion.OrderBy(s => s.QUES_ID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Turns each question definition of the current group into a ListQuestion row. The
        /// definition's OPT_A to OPT_G texts go to QUES_A to QUES_G, and the answer fields OPT_A to
        /// OPT_G start as "0". Rows are appended, so callers clear the list first.
        /// </summary>
        void PopulateAllQuestionFromSY109060()
        {
            var sqlWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' " +
                                         "and BACD = '{2}' and SalesPointCD = '{3}' AND GROUP_ID='{4}' ",
                SqlText(CurrentPlant.COMPANYCD),
                SqlText(CurrentPlant.PLANTCD),
                SqlText(CurrentBA.BACD),
                SqlText(CurrentSalesPoint.SALESPOINTCD),
                SqlText(CurrentHeader.GROUP_ID));

            var questionRows = Common.service.Mig_SY109060_S(null, null, sqlWhere, null);
            foreach (var item in questionRows)
            {
                var content = new Mig_SY109061_S_Result();

                TextSurvey = item.TYPE_ID;

                content.QUES_ID = item.QUES_ID;
                content.QUES_DESC = item.QUES_DESC;

                content.QUES_A = item.OPT_A;
                content.QUES_B = item.OPT_B;
                content.QUES_C = item.OPT_C;
                content.QUES_D = item.OPT_D;
                content.QUES_E = item.OPT_E;
                content.QUES_F = item.OPT_F;
                content.QUES_G = item.OPT_G;

                content.OPT_A = "0";
                content.OPT_B = "0";
                content.OPT_C = "0";
                content.OPT_D = "0";
                content.OPT_E = "0";
                content.OPT_F = "0";
                content.OPT_G = "0";

                ListQuestion.Add(content);

            }

            if (TextSurvey == "E")
            {
                TextSurvey = "External Survey";
            }

            if (TextSurvey == "I")
            {
                TextSurvey = "Internal Survey";
            }

           
            
        }

        /// <summary>
        /// Overlays saved answers onto the matching ListQuestion rows, matched by numeric QUES_ID,
        /// so ListQuestion must be loaded first. QUES_ID must parse as an int on both sides, or
        /// int.Parse throws.
        /// </summary>
        void PopulateAllQuestionFromSY109061()
        {
            var sqlWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' " +
                                         "and BACD = '{2}' and SalesPointCD = '{3}' AND GROUP_ID='{4}' AND SLSCD='{5}' AND CUSTCD='{6}'",
                SqlText(CurrentPlant.COMPANYCD),
                SqlText(CurrentPlant.PLANTCD),
                SqlText(CurrentBA.BACD),
                SqlText(CurrentSalesPoint.SALESPOINTCD),
                SqlText(CurrentHeader.GROUP_ID),
                SqlText(CurrentSalesman.SLSCD),
                SqlText(CurrentCustomer.CUSTCD));
            var savedAnswers = Common.service.Mig_SY109061_S(null, null, sqlWhere, null);


            // CurrentDetail is reassigned for each saved answer, so it ends on the row of the last
            // one handled, the lowest QUES_ID in this descending text order. It ends null if that
            // answer has no question row, and is unchanged when there are no saved answers.
            foreach (var item in savedAnswers.OrderByDescending(s => s.QUES_ID))
            {
                CurrentDetail = ListQuestion.OrderBy(s => s.QUES_ID)
                      .Where(t => int.Parse(t.QUES_ID) == int.Parse(item.QUES_ID)).FirstOrDefault();

                if (CurrentDetail != null)
                {
                    CurrentDetail.OPT_A = item.OPT_A;
                    CurrentDetail.OPT_B = item.OPT_B;
                    CurrentDetail.OPT_C = item.OPT_C;
                    CurrentDetail.OPT_D = item.OPT_D;
                    CurrentDetail.OPT_E = item.OPT_E;
                    CurrentDetail.OPT_F = item.OPT_F;
                    CurrentDetail.OPT_G = item.OPT_G;
                }
                
            }
        }

        /// <summary>
        /// Converts a question row to a SurveyHeader with Utility.GetConversionResult. When isNew
        /// is true, it also stamps the result with the header's keys and date, the current user and
        /// open date, RUSE "N", a cleared FLAG, and the row's question and answers. With isNew
        /// false, only the converted copy comes back.
        /// </summary>
        private SurveyHeader MappingDetail(Mig_SY109061_S_Result item, bool isNew)
        {
            var content = Utility.GetConversionResult<SurveyHeader>(item);
            if (isNew)
            {
                content.COMPANYCD = CurrentHeader.COMPANYCD;
                content.PLANTCD = CurrentHeader.PLANTCD;
                content.BACD = CurrentHeader.BACD;
                content.SALESPOINTCD = CurrentHeader.SALESPOINTCD;
                content.CUSTCD = CurrentHeader.CUSTCD;
                content.SLSCD = CurrentHeader.SLSCD;
                content.GROUP_ID = CurrentHeader.GROUP_ID;

                content.RUSE = "N";
                content.FLAG = null;

                content.MODIFYBY = LoginInstance.UserCD;
                content.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                content.CREATEBY = LoginInstance.UserCD;
                content.CREATEDT = LoginInstance.activeProfile.OpenDT;

                content.QUES_ID = item.QUES_ID;
                content.QUES_DESC = item.QUES_DESC;
                content.QUES_DT = CurrentHeader.QUES_DT;

                content.OPT_A = item.OPT_A;
                content.OPT_B = item.OPT_B;
                content.OPT_C = item.OPT_C;
                content.OPT_D = item.OPT_D;
                content.OPT_E = item.OPT_E;
                content.OPT_F = item.OPT_F;
                content.OPT_G = item.OPT_G;

            }

            return content;
        }

        /// <summary>
        /// Moves to the question with the smallest numeric QUES_ID above the current one: with IDs
        /// 1, 2 and 10 and the current one at 2, Next selects 10. At the last question only a
        /// message is set. CurrentDetail and every QUES_ID must hold int text.
        /// </summary>
        public void Next()
        {
            if (ListQuestion != null)
              if (ListQuestion.OrderBy(s => int.Parse(s.QUES_ID)).Where(s => int.Parse(s.QUES_ID) > int.Parse(CurrentDetail.QUES_ID)).Count() >= 1)
                  CurrentDetail = ListQuestion.OrderBy(s => int.Parse(s.QUES_ID)).Where(s => int.Parse(s.QUES_ID) > int.Parse(CurrentDetail.QUES_ID)).FirstOrDefault();
              else ValidationMessage = "No Next Item";
        }
        /// <summary>
        /// Mirror of Next: it keeps the IDs below the current one in ascending order and takes the
        /// last, the largest below. From 10 it selects 2, and at the first question it only sets a
        /// message.
        /// </summary>
        public void Prev()
        {
            if (ListQuestion != null)
                if (ListQuestion.OrderBy(s => int.Parse(s.QUES_ID)).Where(s => int.Parse(s.QUES_ID) < int.Parse(CurrentDetail.QUES_ID)).Count() >= 1)
                    CurrentDetail = ListQuestion.OrderBy(s => int.Parse(s.QUES_ID)).Where(s => int.Parse(s.QUES_ID) < int.Parse(CurrentDetail.QUES_ID)).LastOrDefault();
                else ValidationMessage = "No Previous Item";
        }
    }
}
