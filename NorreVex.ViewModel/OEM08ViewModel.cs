/*
 * View model for a postal-code maintenance form that moves between Index, New and Edit states,
 * switching toolbar and input flags and resetting the bound records on each change. In Index,
 * typing a postal code looks it up and loads its full detail. In New or Edit, entering a kecamatan
 * code loads the matching kecamatan. Submit validates, stamps audit fields and calls the add, edit
 * or delete service, then returns to Index. Printing builds formula fields and a four-table data
 * set for the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class OEM08ViewModel : WPF.Common.ViewModelBase
    {
        #region ViewModel Propeties

        private OE001080 currentPostalCode;
        public OE001080 CurrentPostalCode
        {
            get { return currentPostalCode; }
            // In Index, Edit and Delete are enabled only when the assigned record has both POSTCD
            // and KELNM. A new empty record therefore disables them.
            set
            {
                currentPostalCode = value;

                if (currentPostalCode != null && this.State == StateForm.Index)
                {
                    if (!string.IsNullOrEmpty(currentPostalCode.POSTCD) && !string.IsNullOrEmpty(currentPostalCode.KELNM))
                    {
                        this.IsEditEnabled = true;
                        this.IsDeleteEnabled = true;
                        // This writes KCMCD into the existing kecamatan object rather than going
                        // through the CurrentKecamatan setter, so nothing is copied back into the
                        // postal code. CurrentKecamatan must already be non-null when a filled
                        // record is assigned in Index.
                        this.CurrentKecamatan.KCMCD = currentPostalCode.KCMCD;
                    }
                    else
                    {
                        this.IsEditEnabled = false;
                        this.IsDeleteEnabled = false;
                    }
                }

                NotifyPropertyChanged("CurrentPostalCode");
            }
        }

        private MIG_OE001070_S_Result currentKecamatan;
        public MIG_OE001070_S_Result CurrentKecamatan
        {
            get { return currentKecamatan; }
            // Any non-null kecamatan copies its KCMCD into CurrentPostalCode, so CurrentPostalCode
            // must be set first. In New or Edit that copy can reach
            // CurrentPostalCode_PropertyChanged.
            set
            {
                currentKecamatan = value;

                if (currentKecamatan != null)
                {
                    this.CurrentPostalCode.KCMCD = currentKecamatan.KCMCD;
                }

                NotifyPropertyChanged("CurrentKecamatan");
            }
        }

        private bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled
        {
            get { return isPrimaryLookupControlEnabled; }
            set { isPrimaryLookupControlEnabled = value; NotifyPropertyChanged("IsPrimaryLookupControlEnabled"); }
        }

        private bool isKecamatanEnabled;
        public bool IsKecamatanEnabled
        {
            get { return isKecamatanEnabled; }
            set { isKecamatanEnabled = value; NotifyPropertyChanged("IsKecamatanEnabled"); }
        }

        private string labelKecamatan;
        public string LabelKecamatan
        {
            get { return labelKecamatan; }
            set { labelKecamatan = value; NotifyPropertyChanged("LabelKecamatan"); }
        }

        #endregion

        #region Constructors

        public OEM08ViewModel() 
        {
            // The report file and empty dictionaries are set up here so ReportParameters and
            // FormulaFields are never null before the Populate methods replace them.
            TCODEType = TCODEType.NONE;
            ReportFileName = "rptOEM08.rpt";
            GroupReport = GroupReport.GROUP3;
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
        }

        #endregion

        #region For Filter Maste ViewModel

        /// <summary>
        /// The Count and Filter pairs serve lookup controls: Count gives the total rows for a Where
        /// clause, and Filter returns the rows between RowStart and RowFinish in the given order.
        /// </summary>
        public int LookupPostalCodeProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_OE001080_C(Where);
        }

        public object LookupPostalCodeProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_OE001080_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupKecamatanProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.MIG_OE001070_C(Where);
        }

        public object LookupKecamatanProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.MIG_OE001070_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        #region Handle Behavior Control

        public override void AdjustDefaultControl()
        {
            // State is set to Index before CurrentPostalCode is replaced, so the setter applies
            // its Index rule to the empty record and turns Edit and Delete off.
            this.State = StateForm.Index;

            this.IsNewEnabled = true;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = false;
            this.IsCancelEnabled = false;

            this.IsPrimaryInputControlEnabled = true;
            this.IsPrimaryLookupControlEnabled = true;
            this.IsAllInputControlEnabled = false;

            this.IsKecamatanEnabled = false;

            this.CurrentPostalCode = new OE001080();
            // The handler is attached after assignment, and again every time a new record is
            // created, because each new OE001080 starts with no subscribers.
            this.CurrentPostalCode.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentPostalCode_PropertyChanged);

            // This comes after the postal code is created, because this setter writes its KCMCD
            // into CurrentPostalCode.
            this.CurrentKecamatan = new MIG_OE001070_S_Result();

            // Single quotes are doubled so the code can sit inside the quoted filter; for example
            // AB'C becomes COMPANYCD = 'AB''C'.
            string companyCD = LoginInstance.CompanyCD == null ? null : LoginInstance.CompanyCD.Replace("'", "''");
            // Only the first row of the 0 to 1 range is used. If no company matches,
            // LabelKecamatan keeps its previous value.
            Mig_OE000010_S_Result company = DAL.DomainObject.Common.service.Mig_OE000010_S(0, 1, string.Format("COMPANYCD = '{0}'", companyCD), null).FirstOrDefault();
            if (company != null)
            {
                LabelKecamatan = company.TERRITORY3 ;
            }
        }

        public override void AdjustControl()
        {
            // Delete and Report leave the controls as they are. Index fully resets the form
            // through AdjustDefaultControl.
            switch (this.State)
            {
                case StateForm.New:
                    this.AdjustControlStateNew();
                    break;

                case StateForm.Delete:
                    break;

                case StateForm.Edit:
                    this.AdjustControlStateEdit();
                    break;

                case StateForm.Index:
                    this.AdjustDefaultControl();
                    break;

                case StateForm.Report:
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
            // New opens every input, including the kecamatan field, but closes the primary lookup
            // so an existing record cannot be loaded over the new entry.
            this.IsPrimaryLookupControlEnabled = false;
            this.IsAllInputControlEnabled = true;

            this.IsKecamatanEnabled = true;

            this.CurrentPostalCode = new OE001080();
            this.CurrentPostalCode.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentPostalCode_PropertyChanged);

            this.CurrentKecamatan = new MIG_OE001070_S_Result();
        }

        private void AdjustControlStateEdit()
        {
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsCancelEnabled = false;
            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;

            // Edit keeps every input open except the primary key and kecamatan fields, so the
            // record's identifying codes stay fixed while the rest is edited.
            this.IsPrimaryInputControlEnabled = false;
            this.IsPrimaryLookupControlEnabled = false;
            this.IsAllInputControlEnabled = true;

            this.IsKecamatanEnabled = false;
        }

        #endregion

        #region Handle Submit

        private bool IsValidOnSubmit()
        {
            // A null record fails straight away. Otherwise, audit fields are stamped before
            // Validate runs, so they count towards the check.
            if (this.CurrentPostalCode != null)
            {
                if (this.State == StateForm.New || this.State == StateForm.Edit)
                {
                    this.MappingHeader();
                }

                this.CurrentPostalCode.Validate();
                if (!this.CurrentPostalCode.IsValid)
                {
                    // When IsBaseValid is false, the record's errors are not copied into
                    // ValidationMessage, but false is still returned.
                    if (this.IsBaseValid)
                    {
                        this.ValidationMessage = this.CurrentPostalCode.GetErrors();
                    }

                    return false;
                }
                return true;
            }
            return false;
        }

        public override void ProcessOnSubmit()
        {
            // Index and Report have nothing to submit. Only Delete skips IsValidOnSubmit, going
            // straight to ProcessDelete.
            switch (this.State)
            {
                case StateForm.New:
                    this.ProcessAdd();
                    break;

                case StateForm.Delete:
                    this.ProcessDelete();
                    break;

                case StateForm.Edit:
                    this.ProcessEdit();
                    break;

                case StateForm.Index:
                    break;

                case StateForm.Report:
                    break;
            }
        }

        private void ProcessAdd()
        {
            if (this.IsValidOnSubmit())
            {
                string errMsg = DAL.DomainObject.Common.service.OEM08Add(this.CurrentPostalCode);
                // A null or empty message from the service means success. Any other text is shown
                // as the validation message, and the form stays in New so the user can correct it.
                if (string.IsNullOrEmpty(errMsg))
                {
                    this.OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    this.AdjustDefaultControl();
                }
                else
                {
                    this.ValidationMessage = errMsg;
                }
            }
        }

        private void ProcessEdit()
        {
            if (this.IsValidOnSubmit())
            {
                // The service result is not inspected here, so after a valid submit the success
                // message is always shown and the form resets.
                DAL.DomainObject.Common.service.OEM08Edit(this.CurrentPostalCode);

                this.OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been saved");
                this.AdjustDefaultControl();
            }
        }

        private void ProcessDelete()
        {
            // Delete sends the current record as it is, without validation or audit stamping. An
            // empty or null message means it succeeded.
            string errMsg = DAL.DomainObject.Common.service.OEM08Delete(this.CurrentPostalCode);
            if (!string.IsNullOrEmpty(errMsg))
            {
                this.ValidationMessage = errMsg;
            }
            else
            {
                this.OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                this.AdjustDefaultControl();
            }
        }

        #endregion

        #region Handle Events

        private void CurrentPostalCode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OE001080 postalCode = (OE001080)sender;

            // In Index, only a non-empty POSTCD change triggers a lookup. A match loads the full
            // detail through SetPostalCode. No match shows a message and replaces the record with
            // an empty one, which clears what was typed.
            if (this.State == StateForm.Index)
            {
                if (e.PropertyName == "POSTCD" && !string.IsNullOrEmpty(postalCode.POSTCD))
                {
                    string Filter = string.Format("POSTCD = '{0}' ", postalCode.POSTCD.Replace("'", "''"));
                    // Passing null row bounds asks for an unpaged result, and only the first match
                    // is used.
                    var selectedPostalCode = DAL.DomainObject.Common.service.Mig_OE001080_S(null, null, Filter, null).FirstOrDefault();
                    if (selectedPostalCode != null)
                    {
                        this.SetPostalCode(selectedPostalCode);
                    }
                    else
                    {
                        this.ValidationMessage = "Postal Code not found!";
                        this.CurrentPostalCode = new OE001080();
                        this.CurrentPostalCode.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentPostalCode_PropertyChanged);
                    }
                }
            }

            // In New or Edit, only a non-empty KCMCD triggers a lookup. If no kecamatan is found,
            // KCMCD is reset to null. Because the handler skips empty codes, that reset does not
            // start another lookup.
            if (this.State == StateForm.New || this.State == StateForm.Edit)
            {
                if (e.PropertyName == "KCMCD" && !string.IsNullOrEmpty(postalCode.KCMCD))
                {
                    string Filter = string.Format("KCMCD = '{0}' ", postalCode.KCMCD.Replace("'", "''"));
                    var selectedKecamatan = DAL.DomainObject.Common.service.MIG_OE001070_S(null, null, Filter, null).FirstOrDefault();
                    if (selectedKecamatan != null)
                    {
                        // Assigning through the setter copies the found KCMCD back into the postal
                        // code, so the two records stay in step.
                        this.CurrentKecamatan = selectedKecamatan;
                    }
                    else
                    {
                        this.ValidationMessage = "Kecamatan not found!";
                        postalCode.KCMCD = null;
                    }
                }
            }
        }

        public void SetPostalCode(Object PostalCode)
        {
            // The argument may be any row shape that the utility can convert. Only its POSTCD and
            // KCMCD are used to fetch the header detail.
            Mig_OE001080_S_Result lookupPostalCode = WPF.Common.Utility.GetConversionResult<Mig_OE001080_S_Result>((dynamic)PostalCode);

            var detail = DAL.DomainObject.Common.service.MIG_OEM08_GetData_H(lookupPostalCode.POSTCD, lookupPostalCode.KCMCD).FirstOrDefault();
            // If no detail row is found, the form keeps its current record and kecamatan
            // unchanged.
            if (detail != null)
            {
                // In Index, this assignment enables Edit and Delete when POSTCD and KELNM are
                // filled. The new object gets its own handler subscription.
                this.CurrentPostalCode = WPF.Common.Utility.GetConversionResult<OE001080>(detail);
                this.CurrentPostalCode.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentPostalCode_PropertyChanged);

                // Only the code and name are filled in the new kecamatan object, which is all the
                // form binds from the detail row.
                var kecamatan = new MIG_OE001070_S_Result();
                kecamatan.KCMCD = detail.KCMCD;
                kecamatan.KCMNM = detail.KCMNM;
                this.CurrentKecamatan = kecamatan;
            }
        }

        #endregion

        #region Private Method to Help

        private void MappingHeader()
        {
            // New stamps both the create and modify fields with the same user and the active
            // profile's OpenDT, not the system clock. Edit updates only the modify fields, so the
            // original creator is kept.
            if (this.State == StateForm.New)
            {
                this.CurrentPostalCode.CREATEBY = LoginInstance.UserCD;
                this.CurrentPostalCode.MODIFYBY = LoginInstance.UserCD;
                this.CurrentPostalCode.CREATEDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentPostalCode.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentPostalCode.RUSE = "N";
            }
            else if (this.State == StateForm.Edit)
            {
                this.CurrentPostalCode.MODIFYBY = LoginInstance.UserCD;
                this.CurrentPostalCode.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }

        #endregion

        #region Printing

        public override bool IsPrintValid()
        {
            return true;
        }

        protected override void PopulateReportParameters()
        {
            // A fresh dictionary is built on each print, so the stored-procedure call always
            // receives a non-null, empty parameter set.
            this.ReportParameters = new Dictionary<string, object>();
        }

        protected override void PopulateFormulaFields()
        {
            // The dictionary is recreated so that repeated prints do not fail on Add with keys
            // already present. The address keys are added only when the company record exists.
            this.FormulaFields = new Dictionary<string, object>();
            this.FormulaFields.Add("strusrid", LoginInstance.UserCD);
            this.FormulaFields.Add("companynm", LoginInstance.CompanyNM);

            var companyAdress = DAL.DomainObject.Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (companyAdress != null)
            {
                this.FormulaFields.Add("address1", companyAdress.ADDRESS1);
                this.FormulaFields.Add("address2", companyAdress.ADDRESS2);
                this.FormulaFields.Add("City", companyAdress.CITY);
                this.FormulaFields.Add("postcode", companyAdress.POSTCODE);
            }
        }

        public override DataSet GetLinkedReportNativeDataSource()
        {
            // Both Populate methods must run before the service call, because ReportParameters is
            // passed to it.
            this.PopulateReportParameters();
            this.PopulateFormulaFields();

            var dataSource = DAL.DomainObject.Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM08", this.ReportParameters);
            // The procedure must return at least four tables in this order for the report to bind
            // them by name. A missing table makes the indexer throw, and any extra tables keep
            // their default names.
            dataSource.Tables[0].TableName = "OE001080"; //OE001080
            dataSource.Tables[1].TableName = "OE001070"; //OE001070
            dataSource.Tables[2].TableName = "OE001060"; //OE001060
            dataSource.Tables[3].TableName = "OE001050"; //OE001050

            return dataSource;
        }

        #endregion
    }
}
