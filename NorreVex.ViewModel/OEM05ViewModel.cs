/*
 * Backs a maintenance screen for province records. The view toggles buttons and inputs through the
 * base form state, and this class reacts by resetting or preparing the Province record. Typing a
 * code in the Normal state triggers a lookup that loads the stored record. Submitting in Add, Edit
 * or Delete state validates where needed, calls the matching service method, confirms with a
 * message box and returns to the Normal state. Report printing fills formula fields from the login
 * and company data, then fetches a two-table data set.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;

namespace NorreVex.ViewModel
{
    using DAL = DAL.DomainObject;
    using WPF = WPF.Common;

    public class OEM05ViewModel : WPF.ViewModelBase
    {
        private DAL.ProvinceRecord province;
        /// <summary>
        /// Setting a record in the Normal state enables Edit and Delete only when both code and
        /// name are non-empty, so an empty or half-filled record cannot be edited. In any other
        /// state the flags are left as they are.
        /// </summary>
        public DAL.ProvinceRecord Province
        {
            get { return province; }
            set
            {
                province = value;
                if (province != null && base.State == WPF.StateForm.Normal)
                {
                    if (!string.IsNullOrEmpty(province.PROPCD) && !string.IsNullOrEmpty(province.PROPNM))
                    {
                        this.IsEditEnabled = true;
                        this.IsDeleteEnabled = true;
                    }
                    else
                    {
                        this.IsEditEnabled = false;
                        this.IsDeleteEnabled = false;
                    }
                }

                NotifyPropertyChanged("Province");
            }
        }

        private bool isProvinceCodeEnabled;
        public bool IsProvinceCodeEnabled
        {
            get { return isProvinceCodeEnabled; }
            set { isProvinceCodeEnabled = value; NotifyPropertyChanged("IsProvinceCodeEnabled"); }
        }

        private bool isLookupProvinceEnabled;
        public bool IsLookupProvinceEnabled
        {
            get { return isLookupProvinceEnabled; }
            set { isLookupProvinceEnabled = value; NotifyPropertyChanged("IsLookupProvinceEnabled"); }
        }

        private string labelCode;
        public string LabelCode
        {
            get { return labelCode; }
            set { labelCode = value; NotifyPropertyChanged("LabelCode"); }
        }

        private string labelName;
        public string LabelName
        {
            get { return labelName; }
            set { labelName = value; NotifyPropertyChanged("LabelName"); }
        }

        #region Business Methods
        /// <summary>
        /// Returns the number of rows matching Where and pairs with LookupProvinceProcessFilter,
        /// which fetches the rows from RowStart to RowFinish. Both pass the same Where string to
        /// the service unchanged.
        /// </summary>
        public int LookupProvinceProcessCount(string Where)
        {
            return DAL.Common.service.MIG_OE001050_C(Where);
        }

        public object LookupProvinceProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.Common.service.MIG_OE001050_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        //Constructor
        public OEM05ViewModel()
        {
            // The report dictionaries start out empty so they are never null before the populate
            // methods replace them.
            base.TCODEType = WPF.TCODEType.Primary;
            #region Print/preview
            base.GroupReport = WPF.GroupReport.MarketingPlan;
            base.ReportFileName = "rptOEM05.rpt";
            base.ReportParameters = new Dictionary<string, object>();
            base.FormulaFields = new Dictionary<string, object>();
            #endregion
        }

        #region Business Methods
        /// <summary>
        /// State is set to Normal before Province is replaced, so the setter sees Normal and turns
        /// Edit and Delete off for the new empty record. After every successful save or delete the
        /// form returns here.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            base.State = WPF.StateForm.Normal;
            this.IsNewEnabled = true;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = false;
            this.IsCancelEnabled = false;
            this.IsPrimaryInputControlEnabled = false;
            this.IsAllInputControlEnabled = false;

            this.IsProvinceCodeEnabled = true;
            this.IsLookupProvinceEnabled = true;

            Province = new DAL.ProvinceRecord();
            Province.PropertyChanged += Province_PropertyChanged;

            // Single quotes are doubled so the company code stays inside the quoted SQL literal. A
            // null code formats as an empty string, giving COMPANYCD = ''.
            string companyCode = WPF.LoginInstance.CompanyCD == null ? null : WPF.LoginInstance.CompanyCD.Replace("'", "''");
            var dataHeader = DAL.Common.service.Mig_OE000010_S(0, 1, string.Format("COMPANYCD = '{0}'", companyCode), null).FirstOrDefault();
            // The labels take their wording from the first header row; for example, TERRITORY1
            // "Region" yields "Region Code" and "Region Name". With no row, the labels keep their
            // previous text.
            if (dataHeader != null)
            {
                this.LabelCode = dataHeader.TERRITORY1 + " Code";
                this.LabelName = dataHeader.TERRITORY1 + " Name";
            }
        }

        /// <summary>
        /// Delete and ActiveData change no controls here; Delete is handled only when the form is
        /// submitted.
        /// </summary>
        public override void AdjustControl()
        {
            switch (base.State)
            {
                case WPF.StateForm.Add:
                    AdjustControlStateNew();
                    break;
                case WPF.StateForm.Delete:
                    break;
                case WPF.StateForm.Edit:
                    AdjustControlStateEdit();
                    break;
                case WPF.StateForm.Normal:
                    AdjustDefaultControl();
                    break;
                case WPF.StateForm.ActiveData:
                    break;
            }
        }

        private void AdjustControlStateNew()
        {
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;
            this.IsPrimaryInputControlEnabled = true;
            this.IsAllInputControlEnabled = true;

            this.IsProvinceCodeEnabled = true;
            this.IsLookupProvinceEnabled = false;

            // The handler on this fresh record has no effect while the state is Add, because it
            // only looks up codes in the Normal state.
            Province = new DAL.ProvinceRecord();
            Province.PropertyChanged += Province_PropertyChanged;
        }

        /// <summary>
        /// The current Province is kept for editing, and its code field is locked so the key of the
        /// loaded record cannot change.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsCancelEnabled = false;

            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;
            this.IsPrimaryInputControlEnabled = false;
            this.IsAllInputControlEnabled = true;

            this.IsProvinceCodeEnabled = false;
            this.IsLookupProvinceEnabled = false;
        }

        /// <summary>
        /// Audit fields are mapped before Validate runs, so the validation sees them. The method
        /// returns false both for a null record and for an invalid one. The errors are shown only
        /// when the base form's own validation passed.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (Province != null)
            {
                if (base.State == WPF.StateForm.Add || base.State == WPF.StateForm.Edit)
                {
                    MappingHeader();
                }

                Province.Validate();
                if (Province.IsValid == false)
                {
                    if (base.IsBaseValid)
                    {
                        base.ValidationMessage = Province.GetErrors();
                    }
                    return false;
                }

                return true;
            }

            return false;
        }

        public override void ProcessOnSubmit()
        {
            switch (base.State)
            {
                case WPF.StateForm.Add:
                    ProcessAdd();
                    break;
                case WPF.StateForm.Delete:
                    ProcessDelete();
                    break;
                case WPF.StateForm.Edit:
                    ProcessEdit();
                    break;
                case WPF.StateForm.Normal:
                    break;
                case WPF.StateForm.ActiveData:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The service signals success with an empty or null message; any other text is shown as
        /// the validation message, and the form stays in Add state.
        /// </summary>
        private void ProcessAdd()
        {
            if (IsValidOnSubmit() == true)
            {
                string message = DAL.Common.service.OEM05Add(Province);
                if (string.IsNullOrEmpty(message))
                {
                    OnProgressManagerHidden();

                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else
                    base.ValidationMessage = message;
            }
        }

        /// <summary>
        /// Once validation passes, the save is confirmed and the form goes back to the Normal
        /// state.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit() == true)
            {
                DAL.Common.service.OEM05Edit(Province);

                OnProgressManagerHidden();

                System.Windows.Forms.MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Deletion runs without IsValidOnSubmit and uses the same convention: an empty message
        /// means success.
        /// </summary>
        private void ProcessDelete()
        {
            string message = DAL.Common.service.OEM05Delete(Province);
            if (!string.IsNullOrEmpty(message))
                base.ValidationMessage = message;
            else
            {
                OnProgressManagerHidden();

                System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// This runs only in the Normal state, when a non-empty PROPCD is entered. A match replaces
        /// the whole record, and the setter then enables Edit and Delete if the stored name is
        /// non-empty. The new object needs the handler attached again so the next code entry is
        /// also looked up.
        /// </summary>
        private void Province_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var header = (DAL.ProvinceRecord)sender;
            if (base.State == WPF.StateForm.Normal)
            {
                if (e.PropertyName == "PROPCD" && !string.IsNullOrEmpty(header.PROPCD))
                {
                    string filter = string.Format("PROPCD = '{0}' ", header.PROPCD.Replace("'", "''"));

                    // Null row bounds ask for all matching rows; only the first is used.
                    var item = DAL.Common.service.MIG_OE001050_S(null, null, filter, null).FirstOrDefault();
                    if (item != null)
                    {
                        Province = WPF.Utility.GetConversionResult<DAL.ProvinceRecord>(item);
                        Province.PropertyChanged += Province_PropertyChanged;
                    }
                    else
                    {
                        base.ValidationMessage = "Province not found!";
                        // Clearing the code after a miss leaves the entered name untouched; the
                        // setter does not run, so Edit and Delete are turned off here.
                        header.PROPCD = null;
                        this.IsEditEnabled = false;
                        this.IsDeleteEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// This loads a record picked elsewhere; the setter applies the same Edit and Delete rule
        /// as a typed lookup.
        /// </summary>
        public void setProvince(dynamic item)
        {
            Province = WPF.Utility.GetConversionResult<DAL.ProvinceRecord>(item);
            Province.AddEventHandlerPropertyChanged(Province_PropertyChanged);
        }

        private void MappingHeader()
        {
            // A new record gets the same user and profile OpenDT for both create and modify
            // fields; an edit touches only the modify pair. Dates come from the active profile's
            // OpenDT rather than the system clock.
            if (base.State == WPF.StateForm.Add)
            {
                Province.CREATEBY = WPF.LoginInstance.UserCD;
                Province.CREATEDT = WPF.LoginInstance.activeProfile.OpenDT;
                Province.MODIFYBY = WPF.LoginInstance.UserCD;
                Province.MODIFYDT = WPF.LoginInstance.activeProfile.OpenDT;
                Province.RUSE = "N";
            }
            else if (base.State == WPF.StateForm.Edit)
            {
                Province.MODIFYBY = WPF.LoginInstance.UserCD;
                Province.MODIFYDT = WPF.LoginInstance.activeProfile.OpenDT;
            }
        }

        /// <summary>
        /// Printing is never blocked by this screen.
        /// </summary>
        public override bool IsPrintValid()
        {
            return true;
        }

        protected override void PopulateReportParameters()
        {
            // The report takes no parameters; an empty dictionary is still passed to the report
            // query.
            base.ReportParameters = new Dictionary<string, object>();
        }

        protected override void PopulateFormulaFields()
        {
            // A new dictionary on each call keeps Dictionary.Add from throwing on keys added by an
            // earlier print.
            base.FormulaFields = new Dictionary<string, object>();

            base.FormulaFields.Add("strusrid", WPF.LoginInstance.UserCD);
            base.FormulaFields.Add("companynm", WPF.LoginInstance.CompanyNM);

            var company = DAL.Common.service.GetSY100010ByID(WPF.LoginInstance.CompanyCD);
            // The address fields are added only when the company record is found.
            if (company != null)
            {
                base.FormulaFields.Add("address1", company.ADDRESS1);
                base.FormulaFields.Add("address2", company.ADDRESS2);
                base.FormulaFields.Add("City", company.CITY);
                base.FormulaFields.Add("postcode", company.POSTCODE);
            }
        }

        public override System.Data.DataSet GetLinkedReportNativeDataSource()
        {
            // Parameters and formula fields are filled before the query, so the current login
            // values reach both the query and the report.
            PopulateReportParameters();
            PopulateFormulaFields();
            System.Data.DataSet dSet = DAL.Common.service.ExecuteSQLLinkReport(WPF.LoginInstance.isSettingChanged, "Mig_RptOEM05", base.ReportParameters);
            // The query must return at least two tables; they are renamed to the names the report
            // file binds to, in this order.
            dSet.Tables[0].TableName = "OE001050";
            dSet.Tables[1].TableName = "OE000010";
            return dSet;
        }

        #endregion
    }
}
