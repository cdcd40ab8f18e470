/*
 * View model for a master-data form that maintains OE001060 records and their parent province
 * (MIG_OE001050_S_Result), all data going through Common.service. AdjustControl moves the form
 * between default, new and edit states by toggling button and input flags and replacing the
 * current entity. In default state, typing a KOTACD triggers a lookup that loads the full record
 * through SetKotaMadya. In new state, typing a PROPCD resolves the province. ProcessOnSubmit sends
 * the record to the add, edit or delete service call, then returns the form to default state; the
 * report methods build the data set and formula fields for rptOEM06.rpt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DAL.DomainObject;
using WPF.Common;


namespace NorreVex.ViewModel
{
    public class OEM06ViewModel : ViewModelBase
    {
        #region Properti

        private OE001060 currentKotaMadya;                  
        /// <summary>
        /// Record being shown or edited. In default state, assigning a record enables edit and
        /// delete only when both KOTACD and KOTANM are filled. It also replaces CurrentProvince
        /// with a new object that carries only the record's PROPCD, so any province name shown
        /// before is cleared.
        /// </summary>
        public OE001060 CurrentKotaMadya
        {
            get { return this.currentKotaMadya; }
            set
            {
                this.currentKotaMadya = value;

                if (this.currentKotaMadya != null && this.State == StateForm.StateDefault)
                {
                    if (!string.IsNullOrEmpty(this.currentKotaMadya.KOTACD) && !string.IsNullOrEmpty(this.currentKotaMadya.KOTANM))
                    {
                        this.IsEditEnabled = true;
                        this.IsDeleteEnabled = true;
                    }
                    else
                    {
                        this.IsEditEnabled = false;
                        this.IsDeleteEnabled = false;
                    }

                    this.CurrentProvince = new MIG_OE001050_S_Result();
                    this.CurrentProvince.PROPCD = this.currentKotaMadya.PROPCD; 
                }

                this.NotifyPropertyChanged("CurrentKotaMadya");
            }
        }

        private MIG_OE001050_S_Result currentProvince;       
        /// <summary>
        /// In any state other than default, assigning a province copies its PROPCD onto
        /// CurrentKotaMadya, which keeps the record's foreign key in step with the province picker;
        /// in default state nothing is written back. Assumes CurrentKotaMadya is already set
        /// whenever a non-null province is assigned outside default state.
        /// </summary>
        public MIG_OE001050_S_Result CurrentProvince
        {
            get { return this.currentProvince; }
            set
            {
                this.currentProvince = value;
                if (this.CurrentProvince != null && this.State != StateForm.StateDefault)
                {
                    this.CurrentKotaMadya.PROPCD = this.CurrentProvince.PROPCD;
                }
                this.NotifyPropertyChanged("CurrentProvince");
            }
        }
     
        #region Control Property
        private bool isPrimaryLookupControlEnabled;
        public bool IsPrimaryLookupControlEnabled
        {
            get { return this.isPrimaryLookupControlEnabled; }
            set
            {
                this.isPrimaryLookupControlEnabled = value;
                this.NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }

        private bool isProvinceEnabled;
        public bool IsProvinceEnabled
        {
            get { return this.isProvinceEnabled; }
            set
            {
                this.isProvinceEnabled = value;
                this.NotifyPropertyChanged("IsProvinceEnabled");
            }
        }
        #endregion

        #region Custom Label

        private string labelCode;
        public string LabelCode
        {
            get { return this.labelCode; }
            set 
            {
                this.labelCode = value;
                this.NotifyPropertyChanged("LabelCode");
            }
        }

        private string labelName;
        public string LabelName
        {
            get { return this.labelName; }
            set
            {
                this.labelName = value;
                this.NotifyPropertyChanged("LabelName");
            }
        }

        private string labelProvince;
        public string LabelProvince
        {
            get { return this.labelProvince; }
            set
            {
                this.labelProvince = value;
                this.NotifyPropertyChanged("LabelProvince");
            }
        }


        private string labelDistance;
        public string LabelDistance
        {
            get { return this.labelDistance; }
            set
            {
                this.labelDistance = value;
                this.NotifyPropertyChanged("LabelDistance");
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the report file and empty parameter and formula dictionaries so they exist before
        /// the first Populate call replaces them.
        /// </summary>
        public OEM06ViewModel()
        {
            // Set security object
            base.TCODEType = TCODEType.OEM06;
            base.GroupReport = GroupReport.RO;
            base.ReportFileName = "rptOEM06.rpt";
            base.ReportParameters = new Dictionary<string, object>();
            base.FormulaFields = new Dictionary<string, object>();
        }

        #endregion

        #region Method

        #region Method Service

        /// <summary>
        /// The four lookup methods come in count/page pairs for the province and record lookups;
        /// Where, OrderBy and the row bounds are passed to the service unchanged.
        /// </summary>
        public int LookupProvinceProcessCount(string Where)
        {
            return Common.service.MIG_OE001050_C(Where);
        }

        public object LookupProvinceProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.MIG_OE001050_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupKotaMadyaProcessCount(string Where)
        {
            return Common.service.MIG_OE001060_C(Where);
        }

        public object LookupKotaMadyaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.MIG_OE001060_S(RowStart, RowFinish, Where, OrderBy);
        }


        #endregion

        #region Method Control Adjustment
        /// <summary>
        /// Resets to browse mode: only New is enabled, the key field and lookup accept input, and
        /// the other inputs are locked. The new empty record passes through the CurrentKotaMadya
        /// setter in default state, so edit and delete stay off because its code and name are
        /// empty.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            // Set control adjustment
            this.State = StateForm.StateDefault;

            this.IsNewEnabled = true;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = false;
            this.IsCancelEnabled = false;

            this.IsPrimaryInputControlEnabled = true;
            this.IsPrimaryLookupControlEnabled = true;
            this.IsAllInputControlEnabled = false;
            this.IsProvinceEnabled = false;

            this.CurrentKotaMadya = new OE001060();
            // Each new record instance needs this handler attached, or typing a code would no
            // longer trigger the lookup in CurrentKotaMadya_PropertyChanged.
            this.CurrentKotaMadya.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentKotaMadya_PropertyChanged);
            this.CurrentProvince = new MIG_OE001050_S_Result();

            // Reads the first row for the login company. When a row is found and TERRITORY2 is
            // "Area", the labels become "Area Code" and "Area Name"; when no row is found, the
            // labels keep their previous values.
            Mig_OE000010_S_Result oe000010 = Common.service.Mig_OE000010_S(0, 1, string.Format("COMPANYCD = '{0}'", LoginInstance.CompanyCD), null).FirstOrDefault();
            if (oe000010 != null)
            {
                this.LabelCode = oe000010.TERRITORY2 + " Code";
                this.LabelName = oe000010.TERRITORY2 + " Name";

                this.LabelProvince = oe000010.TERRITORY1;
                this.LabelDistance = "KM (From " + oe000010.TERRITORY1 + ")";
            }
        }
        /// <summary>
        /// StateDelete and StateNone change no controls, because delete runs straight from
        /// ProcessOnSubmit against the record already loaded.
        /// </summary>
        public override void AdjustControl()
        {
            switch (this.State)
            {
                case StateForm.StateNew:
                    this.AdjustControlStateNew();
                    break;
                case StateForm.StateDelete:
                    break;
                case StateForm.StateEdit:
                    this.AdjustControlStateEdit();
                    break;
                case StateForm.StateDefault:
                    this.AdjustDefaultControl();
                    break;
                case StateForm.StateNone:
                    break;
            }
        }

        /// <summary>
        /// Runs after State has already been set to new, so the CurrentKotaMadya setter skips its
        /// default-state branch. The following CurrentProvince assignment copies a null PROPCD onto
        /// the fresh record, and the handler ignores it because of its empty check.
        /// </summary>
        private void AdjustControlStateNew()
        {
            // Set control adjustment
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;

            this.IsPrimaryInputControlEnabled = true;
            this.IsPrimaryLookupControlEnabled = false;
            this.IsAllInputControlEnabled = true;
            this.IsProvinceEnabled = true;

            this.CurrentKotaMadya = new OE001060();
            // The distance starts at zero instead of being left unset.
            this.CurrentKotaMadya.JARAK = Decimal.Zero;
            this.CurrentKotaMadya.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentKotaMadya_PropertyChanged);
            this.CurrentProvince = new MIG_OE001050_S_Result();
        }

        /// <summary>
        /// Keeps the loaded record but locks the key input and the province, so only the non-key
        /// fields can change during an edit.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            // Set control adjustment
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsCancelEnabled = false;
            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;

            this.IsPrimaryInputControlEnabled = false;
            this.IsPrimaryLookupControlEnabled = false;
            this.IsAllInputControlEnabled = true;
            this.IsProvinceEnabled = false;
        }

        #endregion

        #region Method Transaction

        /// <summary>
        /// Audit fields are filled before Validate so that the validation runs on the record
        /// exactly as it will be sent. Returns false with no message when there is no current
        /// record. The entity's errors are shown only when IsBaseValid is true.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (this.CurrentKotaMadya != null)
            {
                if (this.State == StateForm.StateNew || this.State == StateForm.StateEdit)
                {
                    this.MappingHeader();
                }

                this.CurrentKotaMadya.Validate();
                if (!this.CurrentKotaMadya.IsValid)
                {
                    if (this.IsBaseValid)
                        this.ValidationMessage = this.CurrentKotaMadya.GetErrors();
                    return false;
                }

                return true;
            }

            return false;
        }
      
        /// <summary>
        /// Dispatches on the state that was set when the user chose the action; default and none do
        /// nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (this.State)
            {
                case StateForm.StateNew:
                    ProcessAdd();
                    break;
                case StateForm.StateDelete:
                    this.ProcessDelete();
                    break;
                case StateForm.StateEdit:
                    this.ProcessEdit();
                    break;
                case StateForm.StateDefault:
                    break;
                case StateForm.StateNone:
                    break;
            }
        }

        /// <summary>
        /// The service reports success with a null or empty string. Any other string is shown as
        /// the validation message, and the form stays in new state so the user can correct the
        /// input.
        /// </summary>
        private void ProcessAdd()
        {
            if (this.IsValidOnSubmit())
            {
            
                string message = Common.service.OEM06Add(this.CurrentKotaMadya);
                if (string.IsNullOrEmpty(message))
                {
                    this.OnProgressManagerHidden();

                    MessageBox.Show("Your data has been saved");
                    this.AdjustDefaultControl();
                }
                else
                    this.ValidationMessage = message;
            }   
      
        }

        /// <summary>
        /// Unlike add, the service result is not checked here, so a successful validation always
        /// ends with the saved message and a reset to default.
        /// </summary>
        private void ProcessEdit()
        {
            if (this.IsValidOnSubmit())
            {
                Common.service.OEM06Edit(this.CurrentKotaMadya);
                            
                this.OnProgressManagerHidden();
                MessageBox.Show("Your data has been saved");
                this.AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Deletes the loaded record with no IsValidOnSubmit step. An empty result means success
        /// and resets the form; otherwise the returned text is shown.
        /// </summary>
        private void ProcessDelete()
        {
            string message = Common.service.OEM06Delete(this.CurrentKotaMadya);
            if (!string.IsNullOrEmpty(message))
                this.ValidationMessage = message;
            else
            {
                this.OnProgressManagerHidden();

                MessageBox.Show("Your data has been deleted");
                this.AdjustDefaultControl();
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Handles field changes on whichever record instance is current, with one branch for each
        /// state. In default state a KOTACD change looks up an existing record; in new state a
        /// PROPCD change resolves the province. Edit state triggers no lookups.
        /// </summary>
        private void CurrentKotaMadya_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var kotaMadya = (OE001060)sender;

            if (this.State == StateForm.StateDefault)
            {
                if (e.PropertyName == "KOTACD")
                {
                    if (!string.IsNullOrEmpty(kotaMadya.KOTACD))
                    {
                        // Doubles any single quote so the code stays one quoted literal inside the
                        // filter text.
                        string whereClause = string.Format("KOTACD = '{0}' ", kotaMadya.KOTACD.Replace("'", "''"));
                        MIG_OE001060_S_Result foundKotaMadya = Common.service.MIG_OE001060_S(null, null, whereClause, null).FirstOrDefault();
                        if (foundKotaMadya != null)
                            this.SetKotaMadya(foundKotaMadya);
                        else
                        {
                            // The replacement record is empty, so the setter turns edit and delete
                            // off again; the handler is attached again so the next code typed is
                            // still looked up.
                            this.ValidationMessage = "Kotamadya not found!";
                            this.CurrentKotaMadya = new OE001060();
                            this.CurrentKotaMadya.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentKotaMadya_PropertyChanged);
                        }
                    }
                }
            }

            if (this.State == StateForm.StateNew)
            {
                if (e.PropertyName == "PROPCD")
                {
                    if (!string.IsNullOrEmpty(kotaMadya.PROPCD))
                    {
                        string whereClause = string.Format("PROPCD = '{0}' ", kotaMadya.PROPCD.Replace("'", "''"));
                        MIG_OE001050_S_Result foundProvince = Common.service.MIG_OE001050_S(null, null, whereClause, null).FirstOrDefault();
                        if (foundProvince != null)
                        {
                            // Because the state is new, the CurrentProvince setter writes this
                            // province's PROPCD back onto the record.
                            this.CurrentProvince = foundProvince;
                        }
                        else
                        {
                            this.ValidationMessage = "Province not found!";
                            // Clears the invalid code. If this raises another change, the empty
                            // check above ends the chain without a second lookup.
                            kotaMadya.PROPCD = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any lookup row, converts it to MIG_OE001060_S_Result, and uses its KOTACD and
        /// PROPCD to fetch the full header row. If nothing is found, the current record is left
        /// unchanged.
        /// </summary>
        public void SetKotaMadya(dynamic kotamadya)
        {
            MIG_OE001060_S_Result FromKotamadya = Utility.GetConversionResult<MIG_OE001060_S_Result>(kotamadya);
            MIG_OEM06_GetData_H_Result selectedKotamadya = Common.service.MIG_OEM06_GetData_H(FromKotamadya.KOTACD, FromKotamadya.PROPCD).FirstOrDefault();
            
            if (selectedKotamadya != null)
            {
                // In default state the setter enables edit and delete and sets a province that has
                // only the code. The lines below then replace it with one that also carries
                // PROPNM, so this order is needed for the name to show.
                this.CurrentKotaMadya = Utility.GetConversionResult<OE001060>(selectedKotamadya);
                this.CurrentKotaMadya.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.CurrentKotaMadya_PropertyChanged);

                var vMIG_OE001050_S_Result = new MIG_OE001050_S_Result();
                vMIG_OE001050_S_Result.PROPCD = selectedKotamadya.PROPCD;
                vMIG_OE001050_S_Result.PROPNM = selectedKotamadya.PROPNM;
                this.CurrentProvince = vMIG_OE001050_S_Result;
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// New records get creator and modifier set to the user and both dates set to the profile's
        /// OpenDT, with FLAG "N". Edits update only the modifier fields, so the creation data is
        /// kept.
        /// </summary>
        private void MappingHeader()
        {
            if (this.State == StateForm.StateNew)
            {
                this.CurrentKotaMadya.CREATEBY = LoginInstance.UserCD;
                this.CurrentKotaMadya.MODIFYBY = LoginInstance.UserCD;
                this.CurrentKotaMadya.CREATEDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentKotaMadya.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                this.CurrentKotaMadya.FLAG = "N";
            }
            else if (this.State == StateForm.StateEdit)
            {
                this.CurrentKotaMadya.MODIFYBY = LoginInstance.UserCD;
                this.CurrentKotaMadya.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }

        /// <summary>
        /// Printing needs no prior selection or input.
        /// </summary>
        public override bool IsPrintValid()
        {
            return true;
        }

        #endregion

        #region report

        /// <summary>
        /// The report's stored procedure is called with an empty parameter set.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            this.ReportParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Address, city and postcode formula fields are added only when a company setting exists
        /// for the login company; user and company name are always added.
        /// </summary>
        protected override void PopulateFormulaFields()
        {           
            this.FormulaFields = new Dictionary<string, object>();
            this.FormulaFields.Add("strusrid", LoginInstance.UserCD);
            this.FormulaFields.Add("companynm", LoginInstance.CompanyNM);
            CompanySetting companySetting = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            if (companySetting != null)
            {
                this.FormulaFields.Add("address1", companySetting.ADDRESS1);
                this.FormulaFields.Add("address2", companySetting.ADDRESS2);

                this.FormulaFields.Add("City", companySetting.CITY);
                this.FormulaFields.Add("postcode", companySetting.POSTCODE);
            }            
        }

        /// <summary>
        /// Both Populate calls must run first, because ReportParameters is passed to the query. The
        /// result must hold at least three tables; they are renamed by position, so the procedure's
        /// table order has to match these names.
        /// </summary>
        public override System.Data.DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();
            var ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, @"Mig_RptOEM06", this.ReportParameters);
            ds.Tables[0].TableName = "OE001060";
            ds.Tables[1].TableName = "OE001050";
            ds.Tables[2].TableName = "OE000010";
            return ds;
        }

        #endregion

        #endregion
    }
}
