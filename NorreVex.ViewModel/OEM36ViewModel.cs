/*
 * Drives a form for entering and editing questions (ID, description, options A–G, UDF1 and UDF2)
 * that belong to a group under a company, plant, business area and sales point.
 * AdjustDefaultControl resets the form and fills the hierarchy from the login. Codes typed into
 * CurrentHeader reach CurrentHeader_PropertyChanged, which runs a one-row service lookup and
 * assigns the result to the matching Current* property. That setter copies the fields back into
 * CurrentHeader with the handler detached, so the copy does not start another lookup. Submitting
 * validates the header and then adds, edits or deletes according to State. The report methods
 * build parameters from the same selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WPF.Common;
using System.Data;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class OEM36ViewModel : ViewModelBase
    {
        /// <summary>
        /// Sets up printing for this screen: report group, code type, report file and an empty
        /// parameter dictionary. PopulateReportParameters only fills the dictionary when it is not
        /// null, so this allocation is what lets any report parameters be sent.
        /// </summary>
        public OEM36ViewModel()
        {
            GroupReport = GroupReport.NorreVex;
            TCODEType = TCODEType.TCODE;
            IsPrintEnabled = true;
            ReportFileName = "RptOEM36.rpt";
            ReportParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// The record being edited. Every Current* setter and the change handler write into it. The
        /// setter only swaps the reference. The handler is attached afterwards by whichever setter
        /// or state method runs next.
        /// </summary>
        private SY109060 currentHeader;
        public SY109060 CurrentHeader
        {
            get { return currentHeader; }
            set
            {
                currentHeader = value;
                NotifyPropertyChanged("CurrentHeader");
            }
        }

        /// <summary>
        /// Raw result of the group detail query. PopulateHeaderDetail writes the field directly,
        /// and the setter raises no notification.
        /// </summary>
        private MIG_OEM36_GETDATA_H_Result header;
        public MIG_OEM36_GETDATA_H_Result Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// The question found by the QUES_ID lookup. Its fields are copied into CurrentHeader while
        /// the handler is detached, so writing QUES_ID here does not run the question lookup again.
        /// </summary>
        private Mig_SY109060_S_Result currentLookHeader;
        public Mig_SY109060_S_Result CurrentLookHeader
        {
            get { return currentLookHeader; }
            set
            {
                currentLookHeader = value;
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                // Question fields are copied only when a question was found. A null result (a new
                // question) clears them instead, but keeps the typed question ID.
                if (currentLookHeader != null)
                {
                    this.CurrentHeader.QUES_ID = currentLookHeader.QUES_ID;
                    this.CurrentHeader.QUES_DESC = currentLookHeader.QUES_DESC;
                    this.CurrentHeader.OPT_A = currentLookHeader.OPT_A;
                    this.CurrentHeader.OPT_B = currentLookHeader.OPT_B;
                    this.CurrentHeader.OPT_C = currentLookHeader.OPT_C;
                    this.CurrentHeader.OPT_D = currentLookHeader.OPT_D;
                    this.CurrentHeader.OPT_E = currentLookHeader.OPT_E;
                    this.CurrentHeader.OPT_F = currentLookHeader.OPT_F;
                    this.CurrentHeader.OPT_G = currentLookHeader.OPT_G;
                    this.CurrentHeader.UDF1 = currentLookHeader.UDF1;
                    this.CurrentHeader.UDF2 = currentLookHeader.UDF2;
                    isNewEditableEnable = true;
                }
                else
                {
                    // Swapping null for an empty instance means the getter returns a non-null
                    // object after any assignment.
                    currentLookHeader = new Mig_SY109060_S_Result();
                    this.CurrentHeader.QUES_DESC = null;
                    this.CurrentHeader.OPT_A = null;
                    this.CurrentHeader.OPT_B = null;
                    this.CurrentHeader.OPT_C = null;
                    this.CurrentHeader.OPT_D = null;
                    this.CurrentHeader.OPT_E = null;
                    this.CurrentHeader.OPT_F = null;
                    this.CurrentHeader.OPT_G = null;
                    this.CurrentHeader.UDF1 = null;
                    this.CurrentHeader.UDF2 = null;
                }
                // Reattaches the handler only after all copies are done, so later edits by the
                // user trigger lookups again.
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentLookHeader");
            }
        }

        private Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                if (!Utility.CheckIsEqual(currentPlant, value))
                {
                    this.CurrentBA = new Mig_SY102010_S_Result();
                }
                currentPlant = value;
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    this.CurrentHeader.PLANTCD = currentPlant.PLANTCD;
                    this.CurrentHeader.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant, as the PLANTCD lookup passes when nothing matches, becomes an
                    // empty instance and clears both codes in the header.
                    currentPlant = new Mig_SY101010_S_Result();
                    this.CurrentHeader.PLANTCD = null;
                    this.CurrentHeader.COMPANYCD = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// Business-area level of the hierarchy. A different value resets the sales point, which in
        /// turn can rebuild the header, before BACD is written into it.
        /// </summary>
        private Mig_SY102010_S_Result currentBA;
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return currentBA; }
            set
            {
                if (!Utility.CheckIsEqual(currentBA, value))
                {
                    this.CurrentSalesPoint = new Mig_SY103010_S_Result();
                }
                currentBA = value;
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (currentBA != null)
                {
                    this.CurrentHeader.BACD = currentBA.BACD;
                }
                else
                {
                    currentBA = new Mig_SY102010_S_Result();
                    this.CurrentHeader.BACD = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentBA");
            }
        }

        /// <summary>
        /// Lowest level of the hierarchy. A different value calls AdjustDefaultInputState, which in
        /// New state replaces CurrentHeader before SALESPOINTCD is written into the replacement.
        /// </summary>
        private Mig_SY103010_S_Result currentSalesPoint;
        public Mig_SY103010_S_Result CurrentSalesPoint
        {
            get { return currentSalesPoint; }
            set
            {
                if (!Utility.CheckIsEqual(currentSalesPoint, value))
                {
                    AdjustDefaultInputState(true);
                }
                currentSalesPoint = value;
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (currentSalesPoint != null)
                {
                    this.CurrentHeader.SALESPOINTCD = currentSalesPoint.SALESPOINTCD;
                }
                else
                {
                    currentSalesPoint = new Mig_SY103010_S_Result();
                    this.CurrentHeader.SALESPOINTCD = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentSalesPoint");
            }
        }

        /// <summary>
        /// Copies the group's ID, description and dates, then loads the stored group detail with
        /// the current hierarchy codes. An empty instance is not null, so it also takes this branch
        /// and queries with a null GROUP_ID. The Plant, BA and sales point must already be set, as
        /// AdjustDefaultControl does before it assigns a group.
        /// </summary>
        private Mig_SY109060DistinctGroupID_S_Result currentGroup;
        public Mig_SY109060DistinctGroupID_S_Result CurrentGroup
        {
            get { return currentGroup; }
            set
            {
                currentGroup = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (currentGroup != null)
                {
                    this.CurrentHeader.GROUP_ID = currentGroup.GROUP_ID;
                    this.CurrentHeader.GROUP_DESC = currentGroup.GROUP_DESC;
                    this.CurrentHeader.STARTDT = currentGroup.STARTDT;
                    this.CurrentHeader.ENDDT = currentGroup.ENDDT;
                    PopulateHeaderDetail(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentSalesPoint.SALESPOINTCD, CurrentGroup.GROUP_ID);
                }
                else
                {
                    currentGroup = new Mig_SY109060DistinctGroupID_S_Result();
                    this.CurrentHeader.GROUP_ID = null;
                    this.CurrentHeader.GROUP_DESC = null;
                    this.CurrentHeader.STARTDT = null;
                    this.CurrentHeader.ENDDT = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentGroup");
            }
        }

        private bool isActive = false;
        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    if (isActive)
                    {

                    }
                    else
                    {

                    }
                    NotifyPropertyChanged("IsActive");
                }
            }
        }
        private String total;
        public String Total
        {
            get { return total; }
            set
            {
                total = value;
                NotifyPropertyChanged("Total");
            }
        }
        private String isUDF2;
          public String IsUDF2
        {
            get { return isUDF2; }
            set
            {
                isUDF2 = value;
                NotifyPropertyChanged("IsUDF2");
            }
        }  
        /// <summary>
        /// Starts at the machine clock and is replaced by the profile's open date in
        /// AdjustDefaultControl.
        /// </summary>
        private DateTime openDate = DateTime.Now;
        public DateTime OpenDate
        {
            get
            {
                return openDate;
            }
            set
            {
                openDate = value;
                NotifyPropertyChanged("OpenDate");
            }
        }

        private bool _IsDocType = false;
        public bool IsDocType
        {
            get
            {
                return _IsDocType;
            }
            set
            {
                _IsDocType = value;
                NotifyPropertyChanged("IsDocType");
            }
        }

        /// <summary>
        /// Chooses the save path in ProcessEdit: 1 updates the existing question, any other value
        /// adds it through OEM36Add2. It becomes 2 when a typed question ID is not found or a
        /// question has just been deleted. The reset and state methods put it back to 1.
        /// </summary>
        private int _isNewEdit;
        public int IsNewEdit
        {
            get
            {
                return _isNewEdit;
            }
            set
            {
                _isNewEdit = value;
                NotifyPropertyChanged("IsNewEdit");
            }
        }

        /// <summary>
        /// The enable flags from here on only store a value and notify. The state methods below set
        /// them together for each form state.
        /// </summary>
        private bool isPeriodeEnable;
        public bool IsPeriodeEnable
        {
            get
            {
                return isPeriodeEnable;
            }
            set
            {
                isPeriodeEnable = value;
                NotifyPropertyChanged("IsPeriodeEnable");
            }
        }

        private bool isNewDeletableEnable;
        public bool IsNewDeletableEnable
        {
            get
            {
                return isNewDeletableEnable;
            }
            set
            {
                isNewDeletableEnable = value;
                NotifyPropertyChanged("IsNewDeletableEnable");
            }
        }

        private bool isNewEditableEnable;
        public bool IsNewEditableEnable
        {
            get
            {
                return isNewEditableEnable;
            }
            set
            {
                isNewEditableEnable = value;
                NotifyPropertyChanged("IsNewEditableEnable");
            }
        }

        private bool isNewEditableEnable2;
        public bool IsNewEditableEnable2
        {
            get
            {
                return isNewEditableEnable2;
            }
            set
            {
                isNewEditableEnable2 = value;
                NotifyPropertyChanged("IsNewEditableEnable2");
            }
        }

        private bool isLookUpGroupEnable;
        public bool IsLookUpGroupEnable
        {
            get
            {
                return isLookUpGroupEnable;
            }
            set
            {
                isLookUpGroupEnable = value;
                NotifyPropertyChanged("IsLookUpGroupEnable");
            }
        }

        /// <summary>
        /// Puts the form back into Default state with a fresh header. State is set first, so the
        /// sales point change made inside AdjustHierarchy does not rebuild the header; that rebuild
        /// happens only in New.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Default;
            ValidationMessage = "";
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsPrintEnabled = false;
            IsSaveEnabled = false;
            IsPrintEnabled = true;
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

            // The header must exist before AdjustHierarchy, because every hierarchy setter writes
            // into it. The first setter to run also attaches the change handler to this new
            // header.
            CurrentHeader = new SY109060();
            CurrentHeader.TYPE_ID = "E";
            OpenDate = LoginInstance.activeProfile.OpenDT;
            AdjustHierarchy();
            CurrentGroup = new Mig_SY109060DistinctGroupID_S_Result();
            // Assigning an empty, non-null instance copies its null fields into the header, which
            // clears any question left from before.
            CurrentLookHeader = new Mig_SY109060_S_Result();
            // These dates are set last, so they land on whichever header is current after the
            // group assignment. That may be one loaded by PopulateHeaderDetail.
            CurrentHeader.STARTDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.ENDDT = LoginInstance.activeProfile.OpenDT;
        }

        /// <summary>
        /// Only New and Edit change the controls here. The other states leave them as they are.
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

                case StateForm.Default:
                    break;

                case StateForm.Approve:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// New state: every input is open, and the group lookup and periode fields are locked. The
        /// handler is reattached so codes typed into the new record start lookups.
        /// </summary>
        private void AdjustControlStateNew()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDocType = true;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            IsLookUpMasterEnable = true;
            IsNewDeletableEnable = false;
            IsNewEditableEnable2 = true;
            IsPeriodeEnable = false;
            IsNewEditableEnable = false;
            IsPrintEnabled = false;
            IsLookUpGroupEnable = false;
            IsNewEdit = 1;
            this.CurrentHeader.RemoveEventHandlerPropertyChanged();
            this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
        }

        /// <summary>
        /// Edit state: the primary (hierarchy) inputs are locked, while question fields, delete and
        /// the periode inputs are open.
        /// </summary>
        private void AdjustControlStateEdit()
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
            IsNewEdit = 1;
        }

        /// <summary>
        /// Fills plant, business area and sales point from the login, in that order. Each setter
        /// resets the level below it, so assigning the plant after the business area would wipe the
        /// business area again.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result Plant = new Mig_SY101010_S_Result();
            Plant.PLANTCD = LoginInstance.PlantCD;
            Plant.PLANTNM = LoginInstance.PlantNM;
            Plant.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = Plant;

            Mig_SY102010_S_Result BusinessArea = new Mig_SY102010_S_Result();
            BusinessArea.BACD = LoginInstance.BACD;
            BusinessArea.BANM = LoginInstance.BANM;
            CurrentBA = BusinessArea;

            Mig_SY103010_S_Result SalesPoint = new Mig_SY103010_S_Result();
            SalesPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            SalesPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentSalesPoint = SalesPoint;
            // Which hierarchy inputs the user may change: neither flag set locks all four;
            // isCabang unlocks only the sales point; isHO alone unlocks all four. If both flags
            // are true, the isCabang branch wins.
            if (!(LoginInstance.isHO || LoginInstance.isCabang))
            {
                base.IsCompanyInputEnabled = false;
                base.IsPlantInputEnabled = false;
                base.IsBusinessAreaInputEnabled = false;
                base.IsSalesPointInputEnabled = false;
            }
            else
            {
                if (LoginInstance.isCabang)
                {
                    base.IsCompanyInputEnabled = false;
                    base.IsPlantInputEnabled = false;
                    base.IsBusinessAreaInputEnabled = false;
                    base.IsSalesPointInputEnabled = true;
                }
                else
                {
                    base.IsCompanyInputEnabled = true;
                    base.IsPlantInputEnabled = true;
                    base.IsBusinessAreaInputEnabled = true;
                    base.IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Only the New state is affected. The header is replaced by a fresh one that carries the
        /// codes, and it starts with the open date as both start and end date.
        /// </summary>
        private void AdjustDefaultInputState(Boolean isHierarchy)
        {
            if (State == StateForm.New)
            {
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                CurrentHeader = new SY109060();
                CurrentHeader.TYPE_ID = "E";
                this.CurrentHeader.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                this.CurrentHeader.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                this.CurrentHeader.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                this.CurrentHeader.SALESPOINTCD = CurrentSalesPoint == null ? null : CurrentSalesPoint.SALESPOINTCD;
                CurrentHeader.STARTDT = LoginInstance.activeProfile.OpenDT;
                CurrentHeader.ENDDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
        }

        /// <summary>
        /// Each Count/Filter pair backs one lookup. Count returns the number of rows matching the
        /// where string. Filter returns the rows from RowStart to RowFinish as an object, which the
        /// handler casts to an IList of the matching result type.
        /// </summary>
        public int LookupHeaderProcessCount(string Where)
        {
            return Common.service.Mig_SY109060_C(Where);
        }

        public object LookupHeaderProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109060_S(RowStart, RowFinish, Where, OrderBy);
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

        /// <summary>
        /// Fetching any group page also enables Edit, including the one-row fetch made by the
        /// GROUP_ID handler.
        /// </summary>
        public object LookupGroupProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            this.IsEditEnabled = true;
            return Common.service.Mig_SY109060DistinctGroupID_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Fills the audit fields first in New and Edit, so Validate sees a complete record. The
        /// header's own error text is shown only when IsBaseValid is true. The check still fails
        /// either way.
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
                if (CurrentHeader.IsValid == false)
                {
                    if (IsBaseValid) ValidationMessage = CurrentHeader.GetErrors();
                    return false;
                }
                // Options A and B are required. C through G may stay empty.
                if (String.IsNullOrEmpty(CurrentHeader.OPT_A) == true 
                    || String.IsNullOrEmpty(CurrentHeader.OPT_B) == true)
                {
                    ValidationMessage = "A question must have  2 choices (A & B) at least";
                    return false;
                }
                // The ID must be all digits: "12" passes and "1A" fails. All returns true for an
                // empty string, so an empty ID passes this check.
                if (CurrentHeader.QUES_ID.All(char.IsDigit)==false)
                {
                    ValidationMessage = "Question ID must be a number";
                    return false;
                }                              
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dispatches the save by State. Add and Edit validate again inside, while Delete runs
        /// without validation.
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

                case StateForm.Default:
                    break;

                case StateForm.Approve:
                    break;

                default:
                    break;
            }
        }

       

        /// <summary>
        /// The service returns a dictionary. A STATUS entry is shown as the validation message. A
        /// DOCNO entry is shown in a box and then only the question is cleared, so the form stays
        /// in New with the same group for the next question. If neither key is present, nothing
        /// visible happens.
        /// </summary>
        private void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                      var result= Common.service.OEM36Add(CurrentHeader);
                      if (result.ContainsKey("STATUS"))
                      {
                          ValidationMessage = result["STATUS"];
                      }
                      else
                      {
                          if (result.ContainsKey("DOCNO"))
                          {
                              OnProgressManagerHidden();
                              string res = result["DOCNO"];
                              System.Windows.Forms.MessageBox.Show(res);
                              ClearQuestion();
                          }
                      }
            }
        }

        /// <summary>
        /// When IsNewEdit is not 1, the question did not exist in this group, so it is added
        /// through OEM36Add2, which reports back the same way as OEM36Add. Otherwise the existing
        /// question is updated. Both paths reset the form afterwards.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                if (IsNewEdit != 1)
                {
                    var result = Common.service.OEM36Add2(CurrentHeader);
                    if (result.ContainsKey("STATUS"))
                    {
                        ValidationMessage = result["STATUS"];
                    }
                    else
                    {
                        if (result.ContainsKey("DOCNO"))
                        {
                            OnProgressManagerHidden();
                            string res = result["DOCNO"];
                            System.Windows.Forms.MessageBox.Show(res);
                            AdjustDefaultControl();
                        }
                    }
                }
                else
                { 
                    Common.service.OEM36Edit(CurrentHeader);
                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
            }
        }

        private void ProcessDelete()
        {
            // Removes the whole group identified by the codes. The sales point code comes from
            // CurrentSalesPoint rather than the header.
            Common.service.OEM36Delete(CurrentHeader.COMPANYCD, CurrentHeader.PLANTCD, CurrentHeader.BACD, CurrentSalesPoint.SALESPOINTCD, CurrentHeader.GROUP_ID);
            OnProgressManagerHidden();
            System.Windows.Forms.MessageBox.Show("Your data has been deleted");
            AdjustDefaultControl();
        }

        /// <summary>
        /// Asks for confirmation, then deletes the single question identified by the group key plus
        /// QUES_ID. IsNewEdit becomes 2, so saving in Edit afterwards adds the question rather than
        /// updating it.
        /// </summary>
        public void ProcessDeleteQuestion()
        {
            System.Windows.Forms.DialogResult confirm = System.Windows.Forms.MessageBox.Show("Are you sure want to delete this Question ?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (confirm == System.Windows.Forms.DialogResult.Yes)
            {
                Common.service.OEM36DeleteQuest(CurrentHeader.COMPANYCD, CurrentHeader.PLANTCD, CurrentHeader.BACD, CurrentSalesPoint.SALESPOINTCD, CurrentHeader.GROUP_ID, CurrentHeader.QUES_ID);
                OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your Question has been deleted");
                IsNewEdit = 2;
                ClearQuestion();
            }
        }

        public void NewQuestion()
        {
            ClearQuestion();
        }

        /// <summary>
        /// QUES_ID is assigned first. While the handler is attached, that assignment can run a
        /// lookup for "00" and copy a found question into the header. The null assignments that
        /// follow then clear whatever was copied.
        /// </summary>
        private void ClearQuestion()
        {
            CurrentHeader.QUES_ID = "00";
            CurrentHeader.QUES_DESC = null;
            CurrentHeader.UDF1 = null;
            CurrentHeader.UDF2 = null;
            CurrentHeader.OPT_A = null;
            CurrentHeader.OPT_B = null;
            CurrentHeader.OPT_C = null;
            CurrentHeader.OPT_D = null;
            CurrentHeader.OPT_E = null;
            CurrentHeader.OPT_F = null;
            CurrentHeader.OPT_G = null;
        }

        /// <summary>
        /// The handler is detached so the audit and description writes start no lookups. In New,
        /// the group description typed into CurrentGroup is carried into the header.
        /// </summary>
        private void MappingHeader()
        {
            this.CurrentHeader.RemoveEventHandlerPropertyChanged();            
            if (State == StateForm.New)
            {
                CurrentHeader.CREATEBY = LoginInstance.UserCD;
                CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
                CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                CurrentHeader.GROUP_DESC = CurrentGroup.GROUP_DESC;
            }
            else if (State == StateForm.Edit)
            {
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
                CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
            // After the branch, the create and modify fields are set to the current user and open
            // date in every state.
            CurrentHeader.CREATEBY = LoginInstance.UserCD;
            CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.RUSE = "N";
            CurrentHeader.RUSE = null;
            this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal in the filter
        /// strings: A'B becomes A''B. Null stays null, and string.Format renders it as an empty
        /// string, giving ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// lookupResult starts as the int 0 as a marker. Properties with no lookup, and codes that
        /// are null, leave it an int, and the second switch is skipped. A query with no match
        /// returns null, which is not an int. The setter then receives null and clears its fields.
        /// For example, an unknown BACD yields CurrentBA = null, so BACD is cleared and the sales
        /// point is reset.
        /// </summary>
        private void CurrentHeader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SY109060 changedHeader = (SY109060)sender;
            String Filter = "";
            dynamic lookupResult = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (changedHeader.PLANTCD != null)
                    {
                        // The plant filter takes the company from the login, while the filters
                        // below take the parent codes from the already resolved Current*
                        // selections, not from the header.
                        Filter = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'",
                                                                            SqlQuote(LoginInstance.CompanyCD),
                                                                            SqlQuote(changedHeader.PLANTCD));
                        lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Filter, null)).FirstOrDefault();
                    }
                    break;

                case "BACD":
                    if (changedHeader.BACD != null)
                    {
                        Filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')",
                                                                            SqlQuote(CurrentPlant.COMPANYCD),
                                                                            SqlQuote(CurrentPlant.PLANTCD),
                                                                            SqlQuote(changedHeader.BACD)
                                                                            );
                        lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, Filter, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (changedHeader.SALESPOINTCD != null)
                    {
                        Filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')"
                                                                        , SqlQuote(CurrentPlant.COMPANYCD)
                                                                        , SqlQuote(CurrentPlant.PLANTCD)
                                                                        , SqlQuote(CurrentBA.BACD)
                                                                        , SqlQuote(changedHeader.SALESPOINTCD));
                        lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Filter, null)).FirstOrDefault();
                    }
                    break;

                case "GROUP_ID":
                    if (changedHeader.GROUP_ID != null)
                    {
                        // In New state a typed group ID is not looked up, so a new group can be
                        // entered without the form replacing it.
                        if (State != StateForm.New)
                        {
                            Filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' AND GROUP_ID='{4}')"
                                                                        , SqlQuote(CurrentPlant.COMPANYCD)
                                                                        , SqlQuote(CurrentPlant.PLANTCD)
                                                                        , SqlQuote(CurrentBA.BACD)
                                                                        , SqlQuote(CurrentSalesPoint.SALESPOINTCD)
                                                                        , SqlQuote(changedHeader.GROUP_ID));
                            lookupResult = ((IList<Mig_SY109060DistinctGroupID_S_Result>)LookupGroupProcessFilter(0, 1, Filter, null)).FirstOrDefault();
                        }
                    }
                    break;

                case "QUES_ID":
                    if (changedHeader.QUES_ID != null)
                    {
                        Filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' AND GROUP_ID='{4}' and QUES_ID='{5}')"
                                                                        , SqlQuote(CurrentPlant.COMPANYCD)
                                                                        , SqlQuote(CurrentPlant.PLANTCD)
                                                                        , SqlQuote(CurrentBA.BACD)
                                                                        , SqlQuote(CurrentSalesPoint.SALESPOINTCD)
                                                                        , SqlQuote(CurrentGroup.GROUP_ID)
                                                                        , SqlQuote(changedHeader.QUES_ID)
                                                                        );
                        lookupResult = ((IList<Mig_SY109060_S_Result>)LookupHeaderProcessFilter(0, 1, Filter, null)).FirstOrDefault();
                        // No stored question with this ID means it will be added on save. The null
                        // then reaches CurrentLookHeader, which clears the question fields.
                        if (lookupResult == null)
                        {
                            IsNewEdit = 2;
                        }
                    }

                    break;

                default:
                    break;
            }
            if (!(lookupResult is int))
            {
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        CurrentPlant = (Mig_SY101010_S_Result)lookupResult;
                        break;

                    case "BACD":
                        CurrentBA = (Mig_SY102010_S_Result)lookupResult;
                        break;

                    case "SALESPOINTCD":
                        CurrentSalesPoint = (Mig_SY103010_S_Result)lookupResult;
                        break;

                    case "GROUP_ID":
                        CurrentGroup = (Mig_SY109060DistinctGroupID_S_Result)lookupResult;
                        break;

                    case "QUES_ID":
                        CurrentLookHeader = (Mig_SY109060_S_Result)lookupResult;
                        break;

                    default:
                        break;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);              
            }    
        }

        /// <summary>
        /// The last parameter receives the group ID. When a stored group is found, it is converted
        /// into a new header that replaces CurrentHeader, and edit, cancel and delete become
        /// available. A null result leaves the header and buttons unchanged.
        /// </summary>
        private void PopulateHeaderDetail(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string DOCNM)
        {
            header = Common.service.MIG_OEM36_GETDATA_H(CompanyCD, PlantCD, BACD, SalesPointCD, DOCNM);
            if (header != null)
            {
                // The converted header has no handler attached here. The CurrentGroup setter that
                // called this method attaches it.
                CurrentHeader = Utility.GetConversionResult<SY109060>(header);
                IsEditEnabled = true;
                IsCancelEnabled = true;
                IsNewEnabled = false;
                IsDeleteEnabled = true;
            }
        }

        public override bool IsPrintValid()
        {
            return true;
        } 

        /// <summary>
        /// Periode is the current calendar year from the machine clock, not the profile open date.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();
            FormulaFields.Add("Periode", DateTime.Now.Year);
        }

        /// <summary>
        /// Null or empty codes are sent as "". The company comes from the login, while the other
        /// codes come from the current selections.
        /// </summary>
        protected override void PopulateReportParameters()
        {

            if (ReportParameters != null)
            {
                ReportParameters.Clear();
                ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
                ReportParameters.Add("PLANTCD", String.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD);
                ReportParameters.Add("BACD", String.IsNullOrEmpty(CurrentBA.BACD) ? "" : CurrentBA.BACD);
                ReportParameters.Add("SALESPOINTCD", String.IsNullOrEmpty(CurrentSalesPoint.SALESPOINTCD) ? "" : CurrentSalesPoint.SALESPOINTCD);
                ReportParameters.Add("Group_ID", String.IsNullOrEmpty(CurrentHeader.GROUP_ID) ? "" : CurrentHeader.GROUP_ID);
            }
        }

        /// <summary>
        /// The message is reset and the parameters and formulas are rebuilt before the query, so
        /// each report run uses the current selections. The first returned table is renamed
        /// SY109060 whatever name the service gave it.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            ValidationMessage = "";
            PopulateReportParameters();
            PopulateFormulaFields();
            DataSet ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM36", this.ReportParameters);
            ds.Tables[0].TableName = "SY109060";
            return ds;
        }

        /// <summary>
        /// Reads every column of SY100010 for the login company and hands the table to the report
        /// under the key "Logo".
        /// </summary>
        public override Dictionary<String, object> GetSubReportNativeDataSource()
        {
            Dictionary<String, object> SubReport = new Dictionary<String, object>();
            DataTable tblLogo = Common.service.GetAllSpesificTable(LoginInstance.isSettingChanged, "SY100010",
                        "*",
                        String.Format("CompanyCD = '{0}'", SqlQuote(LoginInstance.CompanyCD)));
            SubReport.Add("Logo", tblLogo);
            return SubReport;
        }
    }
}
