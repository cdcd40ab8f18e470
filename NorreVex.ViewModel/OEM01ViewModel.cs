/*
 * Maintains area records (OE001010) for the login's company and plant. It switches buttons and
 * inputs by form State, loads an area when its code is typed or picked from a lookup, and sends
 * insert, update or delete to Common.service. It also builds the report's parameters and dataset.
 * CurrentArea and CurrentPlant share state: setting CurrentPlant writes company and plant codes
 * into CurrentArea, so CurrentArea must exist first. AdjustDefaultControl resets the form to a
 * blank area. CurrentArea_PropertyChanged loads the matching record when AREACD changes in Default
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;
using System.Data;
using System.Windows.Forms;

namespace NorreVex.ViewModel
{
    public class OEM01ViewModel : ViewModelBase
    {
        #region Declarations
        OE001010 currentArea;
        /// <summary>
        /// Edit and Delete are switched here only in Default state: both are on when AREACD and
        /// AREANM are non-empty (a loaded record), off otherwise. In other states, or when null is
        /// assigned, the flags keep their previous values.
        /// </summary>
        public OE001010 CurrentArea
        {
            get { return currentArea; }
            set
            {
                currentArea = value;
                if (currentArea != null && State == StateForm.Default)
                {
                    if (!String.IsNullOrEmpty(currentArea.AREACD) && !String.IsNullOrEmpty(currentArea.AREANM))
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
                NotifyPropertyChanged("CurrentArea");
            }
        }
        Mig_SY101010_S_Result currentPlant;
        /// <summary>
        /// Dereferences CurrentArea without a null check, so CurrentArea must be set first. The
        /// handler is detached while COMPANYCD and PLANTCD are copied, so those writes do not reach
        /// CurrentArea_PropertyChanged. A null plant keeps the earlier codes but still reattaches
        /// the handler.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                currentPlant = value;
                CurrentArea.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    CurrentArea.COMPANYCD = currentPlant.COMPANYCD;
                    CurrentArea.PLANTCD = currentPlant.PLANTCD;
                }
                CurrentArea.AddEventHandlerPropertyChanged(CurrentArea_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }
        bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled
        {
            get { return isPrimaryLookupControlEnabled; }
            set
            {
                isPrimaryLookupControlEnabled = value;
                NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }
        #endregion

        #region Constructor
        public OEM01ViewModel()
        {
            TCODEType = TCODEType.TRN;
            GroupReport = GroupReport.Profiling;
            ReportFileName = "rptOEM01.rpt";
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
        }
        #endregion

        #region ProcessOnLookup
        /// <summary>
        /// Each count/filter pair passes the lookup's Where clause and RowStart/RowFinish paging
        /// range to the service unchanged.
        /// </summary>
        public int LookupAreaProcessCount(string Where)
        {
            return Common.service.Mig_OE001010_C(Where);
        }
        public object LookupAreaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001010_S(RowStart, RowFinish, Where, OrderBy);
        }
        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }
        public object LookupPlantProcessFilter( int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region AdjustControl
        /// <summary>
        /// In Default state only New and the primary key and lookup inputs are usable, so the user
        /// either starts a record or enters or looks up an area code to load one.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Default;
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = true;
            IsAllInputControlEnabled = false;
            // CurrentArea is assigned before AdjustHierarchy because setting CurrentPlant writes
            // into CurrentArea.
            CurrentArea = new OE001010();
            AdjustHierarchy();
        }

        /// <summary>
        /// Insert, Update and Default each get their own control setup; Delete and Cancel leave the
        /// controls as they are.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.Insert:
                    AdjustControlStateNew();
                    break;
                case StateForm.Delete:
                    break;
                case StateForm.Update:
                    AdjustControlStateEdit();
                    break;
                case StateForm.Default:
                    AdjustDefaultControl();
                    break;
                case StateForm.Cancel:
                    break;
            }
        }

        /// <summary>
        /// The primary lookup is disabled so a new code is typed rather than loaded from an
        /// existing area, while all inputs open for entry.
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

            // A fresh record is created, then stamped with the login's company and plant through
            // AdjustHierarchy before handlers are rewired.
            CurrentArea = new OE001010();
            AdjustHierarchy();
            CurrentArea.RemoveEventHandlerPropertyChanged();
            CurrentArea.AddEventHandlerPropertyChanged(CurrentArea_PropertyChanged);
        }

        /// <summary>
        /// The primary input and lookup are locked so the loaded area's key cannot change during
        /// edit; only Save and Cancel remain as actions.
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
        }
        /// <summary>
        /// Builds a plant from the login values and assigns it to CurrentPlant, which stamps
        /// company and plant codes into CurrentArea. Logins that are neither HO nor Cabang get
        /// company, plant, business area and sales point inputs disabled; the other logins get
        /// plant input enabled.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = plant;

            if (!LoginInstance.isHO && !LoginInstance.isCabang)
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

        #region ProcessOnSubmit
        /// <summary>
        /// Audit fields are mapped before Validate so validation sees them; Delete validates
        /// without mapping. Returns false when CurrentArea is null or invalid, and the error text
        /// is shown only when IsBaseValid is true.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentArea != null)
            {
                if (State == StateForm.Insert || State == StateForm.Update)
                {
                    MappingHeader();
                }

                CurrentArea.Validate();

                if (!CurrentArea.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = CurrentArea.GetErrors();

                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each of Insert, Update and Delete runs its own process; Default and Cancel do nothing on
        /// submit.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (State)
            {
                case StateForm.Insert:
                    ProcessAdd();
                    break;
                case StateForm.Delete:
                    ProcessDelete();
                    break;
                case StateForm.Update:
                    ProcessEdit();
                    break;
                case StateForm.Default:
                    break;
                case StateForm.Cancel:
                    break;
            }
        }
        private void ProcessAdd()
        {
            if(IsValidOnSubmit())
            {
                // A null or empty result means success and resets the form. Any other string is
                // shown as the validation message, and the form stays in Insert with its entered
                // data.
                string result = Common.service.OEM01Add(CurrentArea);
                if (string.IsNullOrEmpty(result))
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else
                    ValidationMessage = result;
            }
        }
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                OE001010 OE001010 = WPF.Common.Utility.GetConversionResult<OE001010>(CurrentArea);
                Common.service.OEM01Edit(OE001010);
                
                OnProgressManagerHidden();
                MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }
        /// <summary>
        /// A non-empty result from the service is shown and the form stays in Delete state; an
        /// empty one confirms and returns to Default.
        /// </summary>
        private void ProcessDelete()
        {
            if (IsValidOnSubmit())
            {
                OE001010 OE001010 = WPF.Common.Utility.GetConversionResult<OE001010>(CurrentArea);
                string result = Common.service.OEM01Delete(OE001010);
                if (!string.IsNullOrEmpty(result))
                    ValidationMessage = result;
                else
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been deleted");
                    AdjustDefaultControl();
                }
            }
        }
        #endregion

        #region IsValidOnChanged Event Handler
        /// <summary>
        /// Detaches first so the CurrentArea assignments below do not re-enter this handler. It
        /// acts only in Default state on a non-empty AREACD, looked up with the login company and
        /// CurrentPlant.PLANTCD. A found record replaces CurrentArea, and the setter enables Edit
        /// and Delete if AREANM is filled. A missing one, for example a typed code with no row,
        /// shows "Area not found!" and clears to a blank area.
        /// </summary>
        private void CurrentArea_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CurrentArea.RemoveEventHandlerPropertyChanged();
            OE001010 dataHeader = (OE001010)sender;

            if (State == StateForm.Default)
            {
                if (e.PropertyName == "AREACD" && !string.IsNullOrEmpty(dataHeader.AREACD))
                {
                    var result = Common.service.MIG_OEM01_GetData_H(LoginInstance.CompanyCD, CurrentPlant.PLANTCD, dataHeader.AREACD).FirstOrDefault();
                    if (result != null)
                    {
                        CurrentArea = WPF.Common.Utility.GetConversionResult<OE001010>(result);
                        // This handler is attached directly; the reattach at the end finds it
                        // already present and does not add it twice.
                        CurrentArea.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentArea_PropertyChanged);
                    }
                    else
                    {
                        ValidationMessage = "Area not found!";
                        CurrentArea = new OE001010();
                        CurrentArea.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentArea_PropertyChanged);
                    }
                }

            }

            // Reattaches to whatever object CurrentArea now holds, so a replacement record keeps
            // reacting to edits.
            CurrentArea.AddEventHandlerPropertyChanged(CurrentArea_PropertyChanged);
        }
        #endregion

        /// <summary>
        /// The cast throws InvalidCastException if the lookup passes anything but a
        /// Mig_OE001010_S_Result. The full header is reloaded by code; if none is found,
        /// CurrentArea is left unchanged.
        /// </summary>
        public void SetArea(dynamic Area)
        {
            Mig_OE001010_S_Result lookupArea = (Mig_OE001010_S_Result)Area;
            MIG_OEM01_GetData_H_Result data = Common.service.MIG_OEM01_GetData_H(LoginInstance.CompanyCD, CurrentPlant.PLANTCD, lookupArea.AREACD).FirstOrDefault();
            if (data != null)
            {
                CurrentArea = WPF.Common.Utility.GetConversionResult<OE001010>(data);
                CurrentArea.AddEventHandlerPropertyChanged(CurrentArea_PropertyChanged);
            }
        }

        #region Function
        /// <summary>
        /// Insert stamps creator and modifier with the same user and the active profile's OpenDT,
        /// not the clock, and sets RUSE to "N". Update touches only the modifier fields, so the
        /// creation values are kept.
        /// </summary>
        private void MappingHeader()
        {
            if (State == StateForm.Insert)
            {
                CurrentArea.CREATEBY = LoginInstance.UserCD;
                CurrentArea.MODIFYBY = LoginInstance.UserCD;
                CurrentArea.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentArea.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                CurrentArea.RUSE = "N";
            }
            else
            {
                CurrentArea.MODIFYBY = LoginInstance.UserCD;
                CurrentArea.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }
        #endregion

        #region "REPORT"
        public override bool IsPrintValid()
        {
            return true;
        }

        /// <summary>
        /// A new dictionary on each call keeps Add from throwing ArgumentException on a duplicate
        /// key when the report is printed again.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            ReportParameters = new Dictionary<string, object>();
            ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
        }

        protected override void PopulateFormulaFields()
        {
            FormulaFields = new Dictionary<string, object>();
            FormulaFields.Add("strusrid", LoginInstance.UserCD);
            FormulaFields.Add("companynm", LoginInstance.CompanyNM);
            // Address and city fields are added only when the company setting is found; otherwise
            // the formula fields hold just the user and company name.
            CompanySetting objcom = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (objcom != null)
            {
                FormulaFields.Add("address1", objcom.ADDRESS1);
                FormulaFields.Add("address2", objcom.ADDRESS2);
                FormulaFields.Add("City", objcom.CITY);
                FormulaFields.Add("postcode", objcom.POSTCODE);
            }
            
        }

        /// <summary>
        /// The parameters are filled first because ExecuteSQLLinkReport receives ReportParameters.
        /// Tables are renamed by position, so the returned dataset must hold at least two tables or
        /// the indexing throws.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();

            DataSet ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM01", ReportParameters);
            ds.Tables[0].TableName = "OE001010";
            ds.Tables[1].TableName = "SY100010";
            return ds;
        }
        #endregion
    }
}
