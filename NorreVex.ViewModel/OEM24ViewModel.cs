/*
 * Drives a form for Kelurahan master records. The form moves between the INQUIRY, NEW, EDIT and
 * DELETE states held on the base class. AdjustDefaultControl resets the form to inquiry,
 * AdjustControl switches the enabled controls for the current state, and ProcessOnSubmit sends the
 * current record to Common.service to add, edit or delete it. Three current objects, Kelurahan,
 * Kecamatan and Postalcode, are kept in step by their property setters and by a change handler on
 * the Kelurahan object. That handler must be attached again every time a new Kelurahan object is
 * assigned. The lookup methods pass paged count and filter calls through to the service, and the
 * reporting overrides fill formula fields and name the tables of the report data set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;

using DAL.DomainObject;
using WPF.Common;

using System.Windows.Forms;

namespace NorreVex.ViewModel {
    /// <summary>
    /// State, button flags and input flags come from ViewModelBase. This class sets them and reads
    /// State to decide how the current objects react to edits.
    /// </summary>
    public class OEM24ViewModel : ViewModelBase {

        #region Properties Defines

        private OE001090 currentKelurahan;
        public OE001090 CurrentKelurahan {
            get { return currentKelurahan; }
            set {
                currentKelurahan = value;
                // In INQUIRY a loaded record with both code and name turns on Edit and Delete. It
                // also writes into the existing CurrentKecamatan and CurrentPostalcode objects
                // rather than replacing them, so both must already be non-null when such a record
                // arrives.
                if (currentKelurahan != null && base.State == StateForm.INQUIRY) {
                    if (!string.IsNullOrEmpty(currentKelurahan.KELCD) && !string.IsNullOrEmpty(currentKelurahan.KELNM)) {
                        base.IsEditEnabled = true;
                        base.IsDeleteEnabled = true;
                        this.CurrentKecamatan.KCMCD = currentKelurahan.KCMCD;
                        this.CurrentPostalcode.POSTCD = currentKelurahan.UDF1;
                    } else {
                        base.IsEditEnabled = false;
                        base.IsDeleteEnabled = false;
                    }
                }
                base.NotifyPropertyChanged("CurrentKelurahan");
            }
        }

        private MIG_OE001070_S_Result currentKecamatan;
        public MIG_OE001070_S_Result CurrentKecamatan {
            get { return currentKecamatan; }
            set {
                currentKecamatan = value;
                // Outside INQUIRY, choosing a Kecamatan copies its code into the record and
                // replaces the postal code with a blank one. A postal code is looked up together
                // with KCMCD, so an older choice would no longer match.
                if (currentKecamatan != null && base.State != StateForm.INQUIRY) {
                    this.CurrentKelurahan.KCMCD = currentKecamatan.KCMCD;
                    this.CurrentPostalcode = new Mig_OE001080_S_Result();
                }
                base.NotifyPropertyChanged("CurrentKecamatan");
            }
        }

        private DAL.DomainObject.Mig_OE001080_S_Result currentPostalcode;
        public DAL.DomainObject.Mig_OE001080_S_Result CurrentPostalcode
        {
            get { return currentPostalcode; }
            set
            {
                currentPostalcode = value;
                // Outside INQUIRY, the chosen postal code is stored in the record's UDF1 field.
                // The change handler and SetKelurahan also read the postal code from UDF1.
                if (currentPostalcode != null && base.State != StateForm.INQUIRY)
                {
                    this.CurrentKelurahan.UDF1 = currentPostalcode.POSTCD;
                }
                base.NotifyPropertyChanged("CurrentPostalcode");
            }
        }

        private bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled {
            get { return isPrimaryLookupControlEnabled; }
            set {
                isPrimaryLookupControlEnabled = value;
                base.NotifyPropertyChanged("IsPrimaryLookupControlEnabled"); ;
            }
        }

        private bool isKecamatanEnabled;
        public bool IsKecamatanEnabled {
            get { return isKecamatanEnabled; }
            set {
                isKecamatanEnabled = value;
                base.NotifyPropertyChanged("IsKecamatanEnabled");
            }
        }

        private string labelCode;
        public string LabelCode
        {
            get { return labelCode; }
            set
            {
                labelCode = value;
                base.NotifyPropertyChanged("LabelCode");
            }
        }

        private string labelName;
        public string LabelName
        {
            get { return labelName; }
            set
            {
                labelName = value;
                base.NotifyPropertyChanged("LabelName");
            }
        }

        private string labelKecamatan;
        public string LabelKecamatan
        {
            get { return labelKecamatan; }
            set
            {
                labelKecamatan = value;
                base.NotifyPropertyChanged("LabelKecamatan");
            }
        }

        private string labelDistance;
        public string LabelDistance
        {
            get { return labelDistance; }
            set
            {
                labelDistance = value;
                base.NotifyPropertyChanged("LabelDistance");
            }
        }
        #endregion

        /// <summary>
        /// Marks the form as a master form and names its report file. The two dictionaries start
        /// empty and are rebuilt by the reporting overrides before each linked report.
        /// </summary>
        public OEM24ViewModel() {
            base.TCODEType = TCODEType.MASTER;
            base.GroupReport = GroupReport.MASTER;
            base.ReportFileName = "rptOEM24.rpt";
            base.ReportParameters = new Dictionary<string, object>();
            base.FormulaFields = new Dictionary<string, object>();
        }

        // METHODS
        #region Lookup All
        public int LookupKelurahanProcessCount(string Where)
        {
            // Each lookup has a pair of methods: a count for the Where filter and a page of rows
            // between RowStart and RowFinish. Where and OrderBy go to the service as raw text.
            return Common.service.Mig_OE001090_C(Where);
        }

        public object LookupKelurahanProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001090_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupKecamatanProcessCount(string Where)
        {
            return Common.service.MIG_OE001070_C(Where);
        }

        public object LookupKecamatanProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.MIG_OE001070_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupPostalcodeProcessCount(string Where)
        {
            return Common.service.Mig_OE001080_C(Where);
        }

        public object LookupPostalcodeProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001080_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion Lookup All

        #region Interfacing with UI
        /// <summary>
        /// Returns the form to INQUIRY. In this state only New, the primary input and the primary
        /// lookup are enabled, and the current objects are replaced with blank ones.
        /// </summary>
        public override void AdjustDefaultControl() {
            base.State = StateForm.INQUIRY;

            base.IsNewEnabled = true;
            base.IsEditEnabled = false;
            base.IsDeleteEnabled = false;
            base.IsSaveEnabled = false;
            base.IsCancelEnabled = false;
            base.IsPrimaryInputControlEnabled = true;
            this.IsPrimaryLookupControlEnabled = true;
            base.IsAllInputControlEnabled = false;
            this.IsKecamatanEnabled = false;

            // The handler is attached after assignment, so the setter sees the new object before
            // any field edits reach CurrentKelurahan_PropertyChanged.
            this.CurrentKelurahan = new OE001090();
            this.CurrentKelurahan.PropertyChanged += new PropertyChangedEventHandler(CurrentKelurahan_PropertyChanged);
            this.CurrentKecamatan = new MIG_OE001070_S_Result();
            this.CurrentPostalcode = new Mig_OE001080_S_Result();

            // Reads the first company row to build the screen labels. For example, a TERRITORY4 of
            // "Area" gives "Area Code" and "Area Name". If no row is found, the labels keep their
            // previous values.
            Mig_OE000010_S_Result oe000010 = Common.service.Mig_OE000010_S(0, 1, string.Format("COMPANYCD = '{0}'", EscapeSql(LoginInstance.CompanyCD)), null).FirstOrDefault();
            if(oe000010 != null)
            {
                this.LabelCode = oe000010.TERRITORY4 + " Code";
                this.LabelName = oe000010.TERRITORY4 + " Name";
                this.LabelKecamatan = oe000010.TERRITORY3;
                this.LabelDistance = "KM (From " + oe000010.TERRITORY3 + ")";
            }
        }

        /// <summary>
        /// QUERY and DELETE leave the controls as they are. INQUIRY runs the full reset, which also
        /// clears the current record.
        /// </summary>
        public override void AdjustControl() {
            switch (base.State) {
                case WPF.Common.StateForm.NEW:
                    AdjustControlStateNew();
                    break;
                case WPF.Common.StateForm.QUERY:
                    break;
                case WPF.Common.StateForm.EDIT:
                    AdjustControlStateEdit();
                    break;
                case WPF.Common.StateForm.INQUIRY:
                    AdjustDefaultControl();
                    break;
                case WPF.Common.StateForm.DELETE:
                    break;
            }
        }

        /// <summary>
        /// NEW enables all inputs and the Kecamatan picker but disables the primary lookup, so an
        /// existing record cannot be loaded while a new one is being entered.
        /// </summary>
        private void AdjustControlStateNew() {
            base.IsNewEnabled = false;
            base.IsEditEnabled = false;
            base.IsDeleteEnabled = false;
            base.IsSaveEnabled = true;
            base.IsCancelEnabled = true;
            base.IsPrimaryInputControlEnabled = true;
            this.IsPrimaryLookupControlEnabled = false;
            base.IsAllInputControlEnabled = true;
            this.IsKecamatanEnabled = true;

            this.CurrentKelurahan = new OE001090();
            // JARAK, POPULASI and KEPKEL start at zero rather than staying unset.
            this.CurrentKelurahan.JARAK = 0;
            this.CurrentKelurahan.POPULASI = 0;
            this.CurrentKelurahan.KEPKEL = 0;
            this.CurrentKelurahan.PropertyChanged += new PropertyChangedEventHandler(CurrentKelurahan_PropertyChanged);
            this.CurrentKecamatan = new MIG_OE001070_S_Result();
            this.CurrentPostalcode = new Mig_OE001080_S_Result();
        }

        /// <summary>
        /// EDIT disables the primary input and the Kecamatan picker, so the key fields KELCD and
        /// KCMCD of the loaded record stay fixed while the other fields are edited.
        /// </summary>
        private void AdjustControlStateEdit() {
            base.IsNewEnabled = false;
            base.IsEditEnabled = false;
            base.IsDeleteEnabled = false;
            base.IsCancelEnabled = false;
            base.IsSaveEnabled = true;
            base.IsCancelEnabled = true;
            base.IsPrimaryInputControlEnabled = false;
            this.IsPrimaryLookupControlEnabled = false;
            base.IsAllInputControlEnabled = true;
            this.IsKecamatanEnabled = false;
        }

        #endregion Interfacing with UI

        #region Business Logic
        #region Adding

        /// <summary>
        /// Fills the audit fields before Validate runs, so the check sees the record as it will be
        /// saved. A null record is never valid.
        /// </summary>
        private bool IsValidOnSubmit() {
            if (this.CurrentKelurahan != null) {
                if (base.State == StateForm.NEW || base.State == StateForm.EDIT) {
                    MappingHeader();
                }

                // cek validasi input data
                this.CurrentKelurahan.Validate();
                if (!this.CurrentKelurahan.IsValid) {
                    // The record's own error text is shown only when the base validation passed,
                    // so base errors are not overwritten.
                    if (base.IsBaseValid) {
                        // Jika Validasi di base diatas semua sudah terpenuhi, Exclude has errors doesn't belong to the header
                        base.ValidationMessage = this.CurrentKelurahan.GetErrors();
                    }
                    return false;
                } else {
                    return true;
                }
            } else {
                return false;
            }
        }

        /// <summary>
        /// A submit in DELETE state runs the delete.
        /// </summary>
        public override void ProcessOnSubmit() {
            // INQUIRY and QUERY fall through with no action.
            switch (base.State) {
                case WPF.Common.StateForm.NEW:
                    ProcessAdd();
                    break;
                case WPF.Common.StateForm.DELETE:
                    ProcessDelete();
                    break;
                case WPF.Common.StateForm.EDIT:
                    ProcessEdit();
                    break;
                case WPF.Common.StateForm.INQUIRY:
                    break;
                case WPF.Common.StateForm.QUERY:
                    break;
            }
        }

        /// <summary>
        /// A null or empty string from OEM24Add means success. Any other text is shown as the
        /// validation message, and the form stays in NEW so the user can correct the record.
        /// </summary>
        private void ProcessAdd() {
            string sResult;
            if (IsValidOnSubmit()) {
                sResult = Common.service.OEM24Add(this.CurrentKelurahan);
                if (string.IsNullOrEmpty(sResult)) {
                    base.OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    this.AdjustDefaultControl();
                }else
                    base.ValidationMessage = sResult;
            }
        }

        /// <summary>
        /// No result string is read from OEM24Edit. Once validation passes, the saved message and
        /// the reset to inquiry follow.
        /// </summary>
        private void ProcessEdit() {
            if (IsValidOnSubmit()) {
                Common.service.OEM24Edit(this.CurrentKelurahan);
                base.OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been saved");
                this.AdjustDefaultControl();
            }
        }

        /// <summary>
        /// The delete runs without IsValidOnSubmit, so no audit fields are filled and no validation
        /// is done. An empty result means success and resets the form.
        /// </summary>
        private void ProcessDelete() {
            string sResult = Common.service.OEM24Delete(this.CurrentKelurahan);
            if (!string.IsNullOrEmpty(sResult)) base.ValidationMessage = sResult;
            else {
                base.OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                this.AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Reacts to field edits on the current record. What it does depends on the state, and in
        /// some cases it replaces the record or clears the field that was just typed.
        /// </summary>
        private void CurrentKelurahan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OE001090 oe001090 = (OE001090)sender;
            string Where;
            if(base.State == WPF.Common.StateForm.INQUIRY)
            {
                // In INQUIRY, typing a KELCD loads the full record by KELCD and the current KCMCD.
                // The loaded record replaces CurrentKelurahan and gets the handler attached, so
                // later edits are still watched.
                if(e.PropertyName == "KELCD" && !string.IsNullOrEmpty(oe001090.KELCD))
                {
                    MIG_OEM24_GetData_H_Result oe_oem24_H = Common.service.MIG_OEM24_GetData_H(oe001090.KELCD, oe001090.KCMCD).FirstOrDefault();
                    if (oe_oem24_H != null)
                    {
                        this.CurrentKelurahan = WPF.Common.Utility.GetConversionResult<OE001090>(oe_oem24_H);
                        this.CurrentKelurahan.PropertyChanged += new PropertyChangedEventHandler(CurrentKelurahan_PropertyChanged);
                    }
                    else
                    {
                        // When nothing is found, the message is set and a blank record with the
                        // handler attached takes the place of the current one.
                        base.ValidationMessage = "Kelurahan not found!";
                        this.CurrentKelurahan = new OE001090();
                        this.CurrentKelurahan.PropertyChanged += new PropertyChangedEventHandler(CurrentKelurahan_PropertyChanged);
                    }
                }
            }

            if (base.State == StateForm.NEW || base.State == StateForm.EDIT)
            {
                // In NEW or EDIT, a typed KCMCD is checked against the Kecamatan table. A match
                // becomes CurrentKecamatan, and through its setter that also resets the postal
                // code.
                if (e.PropertyName == "KCMCD" && !string.IsNullOrEmpty(oe001090.KCMCD))
                {
                    Where = string.Format("KCMCD = '{0}' ", EscapeSql(oe001090.KCMCD));
                    MIG_OE001070_S_Result kecamatan = Common.service.MIG_OE001070_S(null, null, Where, null).FirstOrDefault();
                    if (kecamatan != null)
                    {
                        this.CurrentKecamatan = kecamatan;
                    }
                    else
                    {
                        base.ValidationMessage = "Kecamatan not found!";
                        // Clearing KCMCD rejects the unknown code. If this raises another change,
                        // the empty-value check stops a second lookup.
                        oe001090.KCMCD = null;
                    }
                }

                if (e.PropertyName == "UDF1" && !string.IsNullOrEmpty(oe001090.UDF1))
                {
                    // Postal codes are matched on both POSTCD and the record's KCMCD, so a code
                    // that belongs to a different Kecamatan is rejected.
                    Where = string.Format("POSTCD = '{0}' AND KCMCD = '{1}'", EscapeSql(oe001090.UDF1), EscapeSql(this.CurrentKelurahan.KCMCD));
                    Mig_OE001080_S_Result postalCode = Common.service.Mig_OE001080_S(null, null, Where, null).FirstOrDefault();
                    if (postalCode != null)
                    {
                        this.CurrentPostalcode = postalCode;
                    }
                    else
                    {
                        base.ValidationMessage = "Postalcode not found!";
                        oe001090.UDF1 = null;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the row picked in the Kelurahan lookup, which must be a Mig_OE001090_S_Result, and
        /// loads the full record by its KELCD and KCMCD. If nothing is found, the current state is
        /// left unchanged.
        /// </summary>
        public void SetKelurahan(object kelurahan) {
            Mig_OE001090_S_Result lookupKelurahan = (Mig_OE001090_S_Result)kelurahan;

            MIG_OEM24_GetData_H_Result oe_oem24_H = Common.service.MIG_OEM24_GetData_H(lookupKelurahan.KELCD, lookupKelurahan.KCMCD).FirstOrDefault();
            if (oe_oem24_H != null)
            {
                this.CurrentKelurahan = WPF.Common.Utility.GetConversionResult<OE001090>(oe_oem24_H);
                this.CurrentKelurahan.PropertyChanged += new PropertyChangedEventHandler(CurrentKelurahan_PropertyChanged);

                // The Kecamatan and postal code objects are built from fields of the loaded
                // record, so no extra queries are needed.
                MIG_OE001070_S_Result kecamatan = new MIG_OE001070_S_Result();
                kecamatan.KCMCD = oe_oem24_H.KCMCD;
                kecamatan.KCMNM = oe_oem24_H.KCMNM;

                this.CurrentKecamatan = kecamatan;

                Mig_OE001080_S_Result postalCode = new Mig_OE001080_S_Result();
                postalCode.POSTCD = oe_oem24_H.UDF1;
                postalCode.KELNM = oe_oem24_H.POSTALNM;

                // The postal code is assigned after the Kecamatan. Outside INQUIRY, the Kecamatan
                // setter would otherwise replace it with a blank one.
                this.CurrentPostalcode = postalCode;
            }
        }

        #endregion Adding

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal. For example,
        /// a'b becomes a''b. Null stays null.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// NEW stamps both the creator and the modifier. EDIT stamps only the modifier, so the
        /// creation data of the record is kept. The dates come from the active profile's OpenDT
        /// rather than the system clock.
        /// </summary>
        private void MappingHeader() {
            if (base.State == StateForm.NEW) {
                this.CurrentKelurahan.CREATEBY = LoginInstance.UserCD;
                this.CurrentKelurahan.MODIFYBY = LoginInstance.UserCD;
                this.CurrentKelurahan.CREATEDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentKelurahan.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
            else {
                if (base.State == StateForm.EDIT) {
                    this.CurrentKelurahan.MODIFYBY = LoginInstance.UserCD;
                    this.CurrentKelurahan.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                }
            }
        }

        #region Reporting
        /// <summary>
        /// Printing needs no preconditions on this form.
        /// </summary>
        public override bool IsPrintValid() {
            return true;
        }

        /// <summary>
        /// The linked report takes no parameters, so the dictionary is cleared on every run.
        /// </summary>
        protected override void PopulateReportParameters() {
            base.ReportParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// The user and company name are always added. The address keys are added only when a
        /// company setting is found, so the report must cope with those fields being absent.
        /// </summary>
        protected override void PopulateFormulaFields() {
            base.FormulaFields = new Dictionary<string, object>();
            base.FormulaFields.Add("strusrid", LoginInstance.UserCD);
            base.FormulaFields.Add("companynm", LoginInstance.CompanyNM);

            CompanySetting SY_100010_COMPANY = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (SY_100010_COMPANY != null) {
                base.FormulaFields.Add("address1", SY_100010_COMPANY.ADDRESS1);
                base.FormulaFields.Add("address2", SY_100010_COMPANY.ADDRESS2);
                base.FormulaFields.Add("City", SY_100010_COMPANY.CITY);
                base.FormulaFields.Add("postcode", SY_100010_COMPANY.POSTCODE);
            }
        }

        /// <summary>
        /// Parameters and formula fields are rebuilt before the query runs. The report procedure
        /// must return at least five tables in this order, because they are named by position.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource() {
            this.PopulateReportParameters();
            this.PopulateFormulaFields();

            DataSet ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM24", base.ReportParameters);
            ds.Tables[0].TableName = "OE001060";
            ds.Tables[1].TableName = "OE001050";
            ds.Tables[2].TableName = "OE001070";
            ds.Tables[3].TableName = "OE001090";
            ds.Tables[4].TableName = "OE000010";

            return ds;
        }
        #endregion Reporting
        #endregion Business Logic
    }
}
