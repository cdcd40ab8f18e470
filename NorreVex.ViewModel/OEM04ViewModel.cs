/*
 * Drives a market master-data screen. It holds the market record being viewed or edited, plus
 * plant and business area selections that default to the logged-in user, and it switches button
 * and input enablement by form state. Add, edit and delete requests go to a shared service.
 * AdjustDefaultControl returns the screen to View with a blank record. Typing a market code in
 * View loads the matching record, while in New or Edit the same event rejects a code already on
 * file. The report methods fill parameters and formula fields from login data before fetching a
 * two-table dataset.
 */
using WPF.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// Render data and provide interface for user
    /// </summary>
    public class OEM04ViewModel : ViewModelBase
    {
        #region Fields and Properties

        OE001040 currentMarket;
        public OE001040 CurrentMarket
        {
            get
            {
                return this.currentMarket;
            }
            // Edit and delete are enabled only in View state, and only when both code and name are
            // non-empty. In other states, or for a null value, the flags are left untouched.
            // Example: a freshly created OE001040 in View has an empty code, so both flags go
            // false.
            set
            {
                this.currentMarket = value;
                if (this.currentMarket != null && State == StateForm.View)
                {
                    if (!string.IsNullOrEmpty(this.currentMarket.MARKETCD) && !string.IsNullOrEmpty(this.currentMarket.MARKETNM))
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

                NotifyPropertyChanged("CurrentMarket");
            }
        }

        Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get
            {
                return currentPlant;
            }
            // CurrentMarket must already be set, or the handler calls below throw; AdjustHierarchy
            // runs only after a record exists. The equality check uses the old plant, before the
            // assignment, so any change of plant also clears the business area.
            set
            {
                if (!Utility.CheckIsEqual(currentPlant, value))
                {
                    // Assigning through the property also copies this empty business area's BACD
                    // into CurrentMarket.
                    this.CurrentBusinessArea = new Mig_SY102010_S_Result();
                }

                this.currentPlant = value;

                // The handler is removed before the codes are copied and re-attached after, so
                // these writes don't run CurrentMarket_PropertyChanged. For a null plant the
                // record keeps its previous company and plant codes.
                this.CurrentMarket.RemoveEventHandlerPropertyChanged();
                if (this.currentPlant != null)
                {
                    this.CurrentMarket.COMPANYCD = currentPlant.COMPANYCD;
                    this.CurrentMarket.PLANTCD = currentPlant.PLANTCD;
                }
                this.CurrentMarket.AddEventHandlerPropertyChanged(new PropertyChangedEventHandler(CurrentMarket_PropertyChanged));

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        Mig_SY102010_S_Result currentBusinessArea;
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get
            {
                return currentBusinessArea;
            }
            set
            {
                this.currentBusinessArea = value;

                // Same detach-copy-reattach order as CurrentPlant. A null business area leaves the
                // record's BACD unchanged.
                this.CurrentMarket.RemoveEventHandlerPropertyChanged();
                if (this.currentBusinessArea != null)
                {
                    this.CurrentMarket.BACD = currentBusinessArea.BACD;
                }
                this.CurrentMarket.AddEventHandlerPropertyChanged(new PropertyChangedEventHandler(CurrentMarket_PropertyChanged));

                NotifyPropertyChanged("CurrentBusinessArea");
            }
        }

        bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled
        {
            get { return this.isPrimaryLookupControlEnabled; }
            set
            {
                this.isPrimaryLookupControlEnabled = value;

                NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }

        #endregion

        #region Common Method

        #region Constructor

        /// <summary>
        /// The report dictionaries start empty. PopulateReportParameters and PopulateFormulaFields
        /// replace them each time a linked report is built.
        /// </summary>
        public OEM04ViewModel()
        {
            this.TCODEType = WPF.Common.TCODEType.MasterProccess;
            base.ReportFileName = "rptOEM04.rpt";
            base.GroupReport = WPF.Common.GroupReport.Group2;
            base.ReportParameters = new Dictionary<string, object>();
            base.FormulaFields = new Dictionary<string, object>();
        }

        #endregion

        #region Data Populate Method

        /// <summary>
        /// Each lookup pair returns a row count and a page of rows for a lookup control. Where and
        /// OrderBy pass through unchanged, and RowStart and RowFinish select the page.
        /// </summary>
        public int LookupMarketProcessCount(string Where)
        {
            return Common.service.Mig_OE001040_C(Where);
        }

        public object LookupMarketProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001040_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupBusinessAreaProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }

        public object LookupBusinessAreaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        #region Control Action

        /// <summary>
        /// Discards the current record. The CurrentMarket setter runs while State is View and codes
        /// are empty, so edit and delete end up disabled. The handler is attached directly here
        /// because the setter does not attach one.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.View;
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = true;
            IsAllInputControlEnabled = false;

            this.CurrentMarket = new OE001040();
            this.CurrentMarket.PropertyChanged += new PropertyChangedEventHandler(CurrentMarket_PropertyChanged);

            // Re-applies the login plant and business area to the new record.
            AdjustHierarchy();
        }

        /// <summary>
        /// Delete state changes no controls. View goes through AdjustDefaultControl, which also
        /// throws away the record on screen.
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
                case StateForm.View:
                    AdjustDefaultControl();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// New disables the primary lookup so an existing market can't be loaded, and starts from a
        /// blank record with the login hierarchy.
        /// </summary>
        void AdjustControlStateNew()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = false;
            IsAllInputControlEnabled = true;

            this.CurrentMarket = new OE001040();
            this.CurrentMarket.PropertyChanged += new PropertyChangedEventHandler(CurrentMarket_PropertyChanged);

            AdjustHierarchy();
        }

        /// <summary>
        /// Edit keeps the loaded record but disables primary input and lookup, so the market code
        /// that identifies it can't be changed.
        /// </summary>
        void AdjustControlStateEdit()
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
        /// Plant must be set before business area. The plant setter clears the business area
        /// whenever the plant differs, so the reverse order would wipe the login BACD. Trace: old
        /// plant differs → BACD cleared on the record → the next step writes the login BACD back.
        /// </summary>
        void AdjustHierarchy()
        {
            Mig_SY101010_S_Result objPlant = new Mig_SY101010_S_Result();
            objPlant.PLANTCD = LoginInstance.PlantCD;
            objPlant.PLANTNM = LoginInstance.PlantNM;
            objPlant.COMPANYCD = LoginInstance.CompanyCD;
            this.CurrentPlant = objPlant;

            Mig_SY102010_S_Result objBusinessArea = new Mig_SY102010_S_Result();
            objBusinessArea.BACD = LoginInstance.BACD;
            objBusinessArea.BANM = LoginInstance.BANM;
            this.CurrentBusinessArea = objBusinessArea;

            // Users who are neither head office nor branch lose all four hierarchy inputs.
            // Otherwise only the plant and business area inputs are enabled, and the company and
            // sales point flags keep their current values.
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
                    IsBusinessAreaInputEnabled = true;
                }
                else
                {
                    IsPlantInputEnabled = true;
                    IsBusinessAreaInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Audit fields are mapped before Validate so they are present when the record is checked.
        /// Errors are copied into ValidationMessage only while IsBaseValid is true. A null record
        /// fails without any message.
        /// </summary>
        bool IsValidOnSubmit()
        {
            if (this.CurrentMarket != null)
            {
                if (State == StateForm.New || State == StateForm.Edit)
                {
                    MappingHeader();
                }

                this.CurrentMarket.Validate();
                if (!this.CurrentMarket.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = this.CurrentMarket.GetErrors();
                    }

                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches the toolbar submit by form state. View submits do nothing.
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
                case StateForm.View:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A null or empty result string means success. Any other text is shown as the error, and
        /// the form stays in New with the entered data.
        /// </summary>
        void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                string result = Common.service.OEM04Add(this.CurrentMarket);
                if (string.IsNullOrEmpty(result))
                {
                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else
                    ValidationMessage = result;
            }
        }

        /// <summary>
        /// The return value of OEM04Edit is not inspected. The success message and the reset to
        /// View follow once the call returns.
        /// </summary>
        void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                Common.service.OEM04Edit(this.CurrentMarket);
                OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Delete skips IsValidOnSubmit and sends the record as it stands. A non-empty message
        /// keeps the form in its current state.
        /// </summary>
        void ProcessDelete()
        {
            string message = Common.service.OEM04Delete(currentMarket);
            if (!string.IsNullOrEmpty(message))
                ValidationMessage = message;
            else
            {
                OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Only MARKETCD changes with a non-empty value trigger a lookup keyed by login company,
        /// current plant, business area and the typed code.
        /// </summary>
        void CurrentMarket_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OE001040 header = (OE001040)sender;

            if (State == StateForm.View)
            {
                if (e.PropertyName == "MARKETCD" && !string.IsNullOrEmpty(header.MARKETCD))
                {
                    var result = Common.service.MIG_OEM04_GetData_H(LoginInstance.CompanyCD, this.currentPlant.PLANTCD, this.CurrentBusinessArea.BACD, header.MARKETCD).FirstOrDefault();
                    if (result != null)
                    {
                        // The loaded record replaces the current one. Through the setter, edit and
                        // delete are enabled when it has both code and name. A handler is attached
                        // to the new instance so later code entries are also caught.
                        this.CurrentMarket = Utility.GetConversionResult<OE001040>(result);
                       
                        this.CurrentMarket.PropertyChanged += new PropertyChangedEventHandler(CurrentMarket_PropertyChanged);
                    }
                    else
                    {
                        this.ValidationMessage = "Market not found!";
                        // Unknown codes reset the screen to a blank record rather than keeping the
                        // typed code.
                        this.CurrentMarket = new OE001040();
                        this.CurrentMarket.PropertyChanged += new PropertyChangedEventHandler(CurrentMarket_PropertyChanged);
                    }
                }
            }

            // In New or Edit, an existing code is a duplicate, so the code is cleared. If clearing
            // raises another change, the empty value fails the IsNullOrEmpty test and is ignored.
            if (State != StateForm.View)
            {
                if (e.PropertyName == "MARKETCD" && !string.IsNullOrEmpty(header.MARKETCD))
                {
                    var result = Common.service.MIG_OEM04_GetData_H(LoginInstance.CompanyCD, this.CurrentPlant.PLANTCD, this.CurrentBusinessArea.BACD, header.MARKETCD).FirstOrDefault();
                    if (result != null)
                    {
                        this.ValidationMessage = "Market code already exist";
                        header.MARKETCD = null;
                    }
                }
            }
        }

        /// <summary>
        /// Called with a row picked from the market lookup. The cast throws if the row is of
        /// another type. The full header is fetched again by code; if none is found, the current
        /// record stays.
        /// </summary>
        public void SetMarket(dynamic market)
        {
            Mig_OE001040_S_Result dynMarket = (Mig_OE001040_S_Result)market;
            var result = Common.service.MIG_OEM04_GetData_H(LoginInstance.CompanyCD, this.CurrentPlant.PLANTCD, this.CurrentBusinessArea.BACD, dynMarket.MARKETCD).FirstOrDefault();
            if (result != null)
            {
                this.CurrentMarket = Utility.GetConversionResult<OE001040>(result);
                this.CurrentMarket.PropertyChanged += new PropertyChangedEventHandler(CurrentMarket_PropertyChanged);
            }
        }

        /// <summary>
        /// New stamps creator and modifier with the user and both dates with the active profile's
        /// open date, and sets RUSE to "N". Edit updates only the modifier fields and leaves the
        /// creation fields as loaded.
        /// </summary>
        void MappingHeader()
        {
            if (State == StateForm.New)
            {
                CurrentMarket.CREATEBY = LoginInstance.UserCD;
                CurrentMarket.MODIFYBY = LoginInstance.UserCD;
                CurrentMarket.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentMarket.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                CurrentMarket.RUSE = "N";
            }
            else if (State == StateForm.Edit)
            {
                CurrentMarket.MODIFYBY = LoginInstance.UserCD;
                CurrentMarket.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }

        /// <summary>
        /// No pre-print check is applied; printing is always allowed.
        /// </summary>
        public override bool IsPrintValid()
        {
            return true;
        }


        /// <summary>
        /// The report query receives only the company code.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            base.ReportParameters = new Dictionary<string, object>();
            base.ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
        }

        /// <summary>
        /// The address fields are added only when the company record is found. Otherwise the report
        /// gets just the user and company name.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            base.FormulaFields = new Dictionary<string, object>();
            base.FormulaFields.Add("strusrid", LoginInstance.UserCD);
            base.FormulaFields.Add("companynm", LoginInstance.CompanyNM);

            var cp = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (cp != null)
            {
                base.FormulaFields.Add("address1", cp.ADDRESS1);
                base.FormulaFields.Add("address2", cp.ADDRESS2);
                base.FormulaFields.Add("City", cp.CITY);
                base.FormulaFields.Add("postcode", cp.POSTCODE);
            }

        }

        /// <summary>
        /// Parameters must be built first because ExecuteSQLLinkReport reads ReportParameters. The
        /// returned dataset needs at least two tables, or the renaming below throws.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();

            var ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM04", base.ReportParameters);
            ds.Tables[0].TableName = "OE001040";
            ds.Tables[1].TableName = "SY100010";

            return ds;
        }

        #endregion

        #endregion
    }
}
