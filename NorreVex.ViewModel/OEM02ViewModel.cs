/*
 * Keeps a single rayon record (CurrentRayon) in step with a form that moves between normal, new,
 * edit and delete states. AdjustControl and AdjustDefaultControl set the button and input flags
 * for each state, rebuild CurrentRayon and fill the plant from the login. A change handler on
 * CurrentRayon does a lookup when a code is typed: in normal state the rayon code loads a full
 * record through SetRayon, and in new state the area code loads the area. ProcessOnSubmit sends
 * the record to the service to add, edit or delete it, after stamping audit fields and validating.
 * The report methods build the parameters, formula fields and named tables for the rayon report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DAL.DomainObject;
using WPF.Common;
using System.Windows.Forms;

namespace NorreVex.ViewModel
{
    public class OEM02ViewModel : ViewModelBase
    {
        private OE001020 currentRayon;
        /// <summary>
        /// In normal state, edit and delete are enabled only when the new record has both RAYONCD
        /// and RAYONNM. For example, an empty new OE001020 turns both off. In other states the
        /// flags are left to the Adjust methods.
        /// </summary>
        public OE001020 CurrentRayon
        {
            get
            {
                return currentRayon;
            }
            set
            {
                currentRayon = value;

                if (currentRayon != null && State == StateForm.NORMAL)
                {
                    if (!string.IsNullOrEmpty(currentRayon.RAYONCD) && !string.IsNullOrEmpty(currentRayon.RAYONNM))
                    {
                        IsEditEnabled = true;
                        IsDeleteEnabled = true;
                    }
                    else
                    {
                        IsEditEnabled = false;
                        IsDeleteEnabled = false;
                    }
                }

                NotifyPropertyChanged("CurrentRayon");
            }
        }

        private Mig_OE001010_S_Result currentArea;
        /// <summary>
        /// Outside normal state, the chosen area's AREACD is copied into CurrentRayon, so
        /// CurrentRayon must already be set. In normal state the area only feeds the display, which
        /// is why SetRayon and AdjustDefaultControl can set it without changing the record.
        /// </summary>
        public Mig_OE001010_S_Result CurrentArea
        {
            get
            {
                return currentArea;
            }
            set
            {
                currentArea = value;
                if (currentArea != null && State != StateForm.NORMAL)
                {
                    CurrentRayon.AREACD = currentArea.AREACD;
                }
                NotifyPropertyChanged("CurrentArea");
            }
        }

        private Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get
            {
                return currentPlant;
            }
            set
            {
                currentPlant = value;

                // COMPANYCD and PLANTCD are written with the change handler detached, so these
                // writes never start a territory or area lookup. CurrentRayon must be non-null
                // here, which is why callers create it before calling AdjustHierarchy.
                CurrentRayon.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    CurrentRayon.COMPANYCD = currentPlant.COMPANYCD;
                    CurrentRayon.PLANTCD = currentPlant.PLANTCD;
                }
                CurrentRayon.AddEventHandlerPropertyChanged(this.CurrentRayon_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        private bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled
        {
            get
            {
                return isPrimaryLookupControlEnabled;
            }
            set
            {
                isPrimaryLookupControlEnabled = value;
                NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }

        private bool isAreasEnabled;
        public bool IsAreasEnabled
        {
            get
            {
                return isAreasEnabled;
            }
            set
            {
                isAreasEnabled = value;
                NotifyPropertyChanged("IsAreasEnabled");
            }
        }

        /// <summary>
        /// Starts the report dictionaries empty, so they are never null before the Populate methods
        /// rebuild them.
        /// </summary>
        public OEM02ViewModel()
        {
            TCODEType = TCODEType.OE;
            GroupReport = GroupReport.ORG;

            ReportFileName = "rptOEM02.rpt";
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
        }

        #region "Lookup Method"
        /// <summary>
        /// Each Count and Filter pair passes a where clause straight to the service. The Count
        /// method returns the number of matches, and the Filter method returns the rows between
        /// RowStart and RowFinish in the given order.
        /// </summary>
        public int LookupRayonProcessCount(string Where)
        {
            return Common.service.Mig_OE001020_C(
                Where
             );
        }

        public object LookupRayonProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001020_S(
                RowStart, 
                RowFinish, 
                Where, 
                OrderBy
             );
        }

        public int LookupAreaProcessCount(string Where)
        {
            return Common.service.Mig_OE001010_C(
                Where
             );
        }

        public object LookupAreaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001010_S(
                RowStart,
                RowFinish,
                Where,
                OrderBy
             );
        }

        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(
                Where
             );
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(
                RowStart,
                RowFinish,
                Where,
                OrderBy
             );
        }

        #endregion


        #region "Adjust Control Method"
        /// <summary>
        /// Returns the form to normal state with only New enabled. The primary lookup is open so an
        /// existing rayon can be picked by code.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.NORMAL;
            
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = true;
            IsAllInputControlEnabled = false;
            IsAreasEnabled = false;

            // This must come before AdjustHierarchy, because setting CurrentPlant writes the plant
            // codes into CurrentRayon.
            CurrentRayon = new OE001020();

            //Init hirarchy
            AdjustHierarchy();
            // State is NORMAL here, so this empty area does not overwrite CurrentRayon.AREACD.
            CurrentArea = new Mig_OE001010_S_Result();
        }

        /// <summary>
        /// Delete, approval and any other state leave the controls as they are.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.NEW:
                    AdjustControlStateNew();
                    break;

                case StateForm.DELETE:
                    break;

                case StateForm.EDIT:
                    AdjustControlStateEdit();
                    break;

                case StateForm.NORMAL:
                    AdjustDefaultControl();
                    break;

                case StateForm.APRV:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// State is already NEW when this runs. Setting CurrentArea below therefore copies the
        /// empty area's code into the fresh record.
        /// </summary>
        private void AdjustControlStateNew()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = false;
            IsAllInputControlEnabled = true;
            IsAreasEnabled = true;

            //for conten new mode
            CurrentRayon = new OE001020();

            //Init hirarchy
            AdjustHierarchy();
            CurrentArea = new Mig_OE001010_S_Result();

            // Reattaches the change handler to the fresh record, so a typed AREACD later starts
            // the area lookup.
            CurrentRayon.RemoveEventHandlerPropertyChanged();
            CurrentRayon.AddEventHandlerPropertyChanged(this.CurrentRayon_PropertyChanged);
        }

        /// <summary>
        /// Only the non-key inputs are editable, and the area cannot be changed, so an edit keeps
        /// the record's codes and area.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsCancelEnabled = false;
            
            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsPrimaryInputControlEnabled = false;
            IsPrimaryLookupControlEnabled = false;
            IsAllInputControlEnabled = true;
            IsAreasEnabled = false;
        }

        /// <summary>
        /// The plant always comes from the login, not from a lookup. Company, plant, business area
        /// and sales point inputs are disabled unless the login is isHO or isCabang. Otherwise only
        /// plant input is enabled, and the other flags keep their earlier values.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result dataPlant = new Mig_SY101010_S_Result();
            dataPlant.PLANTCD = LoginInstance.PlantCD;
            dataPlant.PLANTNM = LoginInstance.PlantNM;
            dataPlant.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = dataPlant;

            if (!(LoginInstance.isHO || LoginInstance.isCabang))
            {
                IsCompanyInputEnabled = false;
                IsPlantInputEnabled = false;
                IsBusinessAreaInputEnabled = false;
                IsSalesPointInputEnabled = false;
            }
            else
            {
                if (LoginInstance.isCabang)
                {
                    IsPlantInputEnabled = true;
                }
                else
                {
                    IsPlantInputEnabled = true;
                }
            }
        }
        #endregion

        #region "Button Method"
        #region "validation on submit"

        /// <summary>
        /// Audit fields are stamped before Validate so they are part of the check. A delete is
        /// validated without stamping. Errors are shown only when IsBaseValid is true, and a null
        /// CurrentRayon fails silently.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentRayon != null)
            {
                if(State == StateForm.NEW || State == StateForm.EDIT) MappingHeader();

                CurrentRayon.Validate();
                if (!CurrentRayon.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = CurrentRayon.GetErrors();
                    }
                    return false;
                }

                return true;
            }

            return false;
        }

        #endregion

        #region "process on submit"
        /// <summary>
        /// Normal and other states submit nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (State)
            {
                case StateForm.NEW:
                    ProcessAdd();
                    break;
                case StateForm.DELETE:
                    ProcessDelete();
                    break;
                case StateForm.EDIT:
                    ProcessEdit();
                    break;
                case StateForm.NORMAL:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The service returns an empty or null message on success. Any other text is shown as the
        /// validation message, and the form stays in new state with the input kept.
        /// </summary>
        private void ProcessAdd()
        {
            string message;
            if (IsValidOnSubmit())
            {
                message = Common.service.OEM02Add(CurrentRayon);
                if (string.IsNullOrEmpty(message))
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else ValidationMessage = message;
            }
        }

        /// <summary>
        /// The service result is not checked here, so the form always returns to normal state after
        /// a valid edit.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                Common.service.OEM02Edit(CurrentRayon);
                OnProgressManagerHidden();
                MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Same message rule as ProcessAdd: empty means the delete succeeded and the form resets.
        /// </summary>
        private void ProcessDelete()
        {
            string message;
            if (IsValidOnSubmit())
            {
                message = Common.service.OEM02Delete(CurrentRayon);
                if (!string.IsNullOrEmpty(message)) ValidationMessage = message;
                else
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been deleted");
                    AdjustDefaultControl();
                }
            }
        }
        #endregion
        #endregion

        #region"Method Event Handling"
        /// <summary>
        /// The handler is detached first, so the writes below do not run it again. Those writes are
        /// SetRayon replacing the record and the CurrentArea setter copying AREACD. The handler is
        /// reattached at the end.
        /// </summary>
        private void CurrentRayon_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CurrentRayon.RemoveEventHandlerPropertyChanged();

            var data = (OE001020)sender;

            if (State == StateForm.NORMAL)
            {
                if (e.PropertyName == "RAYONCD" && !string.IsNullOrEmpty(data.RAYONCD) && CurrentPlant != null)
                {
                    // A null plant code becomes an empty string, so the where clause still has a
                    // value to compare.
                    var PLANTCD = string.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD;
                    
                    // Every value is passed through EscapeSql before it is put into the quoted
                    // where clause.
                    var where = string.Format("COMPANYCD = '{0}' AND PLANTCD = '{1}' AND RAYONCD = '{2}' ", EscapeSql(LoginInstance.CompanyCD), EscapeSql(PLANTCD), EscapeSql(data.RAYONCD));
                    var paramData = Common.service.Mig_OE001020_S(null, null, where, null)
                        .FirstOrDefault();

                    if (paramData != null)
                    {
                        SetRayon(paramData);
                    }
                    else
                    {
                        ValidationMessage = "Rayon not found!";

                        // The typed code is dropped by replacing the record with an empty one.
                        CurrentRayon = new OE001020();
                        CurrentRayon.PropertyChanged += new PropertyChangedEventHandler(CurrentRayon_PropertyChanged);
                    }
                   
                }
            }
            else if (State == StateForm.NEW)
            {
                if (e.PropertyName == "AREACD" && !string.IsNullOrEmpty(data.AREACD))
                {
                    // Only the first match is needed, so rows 0 to 1 are requested.
                    var where = string.Format("AREACD = '{0}' AND PLANTCD = '{1}' ", EscapeSql(data.AREACD), EscapeSql(CurrentPlant.PLANTCD));
                    var paramData = Common.service.Mig_OE001010_S(0, 1, where, null)
                        .FirstOrDefault();

                    if (paramData != null)
                    {
                        // In new state this setter copies the area's AREACD back into
                        // CurrentRayon. The handler is still detached, so this does not start
                        // another lookup.
                        CurrentArea = paramData;
                    }
                    else
                    {
                        ValidationMessage = "Area not found!";

                        CurrentArea = new Mig_OE001010_S_Result();
                    }
                }
            }

            // This acts on whatever CurrentRayon is now, which may be a new object set in the
            // branches above.
            CurrentRayon.AddEventHandlerPropertyChanged(this.CurrentRayon_PropertyChanged);
        }

        /// <summary>
        /// The argument must be a Mig_OE001020_S_Result, otherwise the cast throws. CurrentPlant
        /// must be set. If the hierarchy query returns nothing, the current record and area are
        /// left unchanged.
        /// </summary>
        public void SetRayon(object rayon)
        {
            var paramData = (Mig_OE001020_S_Result)rayon;

            var hirarcyData = Common.service.MIG_OEM02_GetData_H(LoginInstance.CompanyCD, CurrentPlant.PLANTCD, paramData.RAYONCD, paramData.AREACD)
                .FirstOrDefault();

            if (hirarcyData != null)
            {
                // The whole record is replaced with one converted from the hierarchy row, not
                // taken from the lookup row passed in.
                CurrentRayon = Utility.GetConversionResult<OE001020>(hirarcyData);

                var areaData = new Mig_OE001010_S_Result();
                areaData.AREACD = hirarcyData.AREACD;
                areaData.AREANM = hirarcyData.AREANM;
                // This is called from normal state, so setting the area here does not write back
                // into the new record.
                CurrentArea = areaData;

                CurrentRayon.AddEventHandlerPropertyChanged(this.CurrentRayon_PropertyChanged);
            }
        }
        #endregion

        #region "Method Private"
        /// <summary>
        /// A new record gets the same user and the profile's OpenDT as both creator and modifier,
        /// and RUSE set to "N". An edit only updates the modifier fields.
        /// </summary>
        private void MappingHeader()
        {
            if (State == StateForm.NEW)
            {
                CurrentRayon.CREATEBY = LoginInstance.UserCD;
                CurrentRayon.MODIFYBY = LoginInstance.UserCD;
                CurrentRayon.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentRayon.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                CurrentRayon.RUSE = "N";
            }
            else if (State == StateForm.EDIT)
            {
                CurrentRayon.MODIFYBY = LoginInstance.UserCD;
                CurrentRayon.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quotes. For example, O'B becomes
        /// O''B. A null stays null, which string.Format writes as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region "Report Method"
        /// <summary>
        /// Printing is never blocked by a check here.
        /// </summary>
        public override bool IsPrintValid()
        {
            return true;
        }

        /// <summary>
        /// The dictionary is rebuilt on each call, so printing again does not make Add throw on a
        /// duplicate key.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            ReportParameters = new Dictionary<string, object>();
            ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
        }

        /// <summary>
        /// The address fields are added only when the company record is found, so the report gets
        /// no address keys otherwise.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields = new Dictionary<string, object>();
            FormulaFields.Add("strusrid", LoginInstance.UserCD);
            FormulaFields.Add("companynm", LoginInstance.CompanyNM);
            var data = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (data != null)
            {
                FormulaFields.Add("address1", data.ADDRESS1);
                FormulaFields.Add("address2", data.ADDRESS2);
                FormulaFields.Add("City", data.CITY);
                FormulaFields.Add("postcode", data.POSTCODE);
            }
        }

        /// <summary>
        /// The parameters must be filled before the query, because ReportParameters is passed to
        /// it.
        /// </summary>
        public override System.Data.DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();

            var data= Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged , "Mig_RptOEM02", ReportParameters);

            // Tables are named by position, so the query must return at least three tables in this
            // order, or the indexer throws.
            data.Tables[0].TableName = "OE001020";
            data.Tables[1].TableName = "SY100010";
            data.Tables[2].TableName = "OE001010";

            return data;
        }
        #endregion
    }
}
