/*
 * Drives a maintenance form for OE001070 records and their linked MIG_OE001060_S_Result selection,
 * moving between the StateForm values Default, New and Edit. AdjustControl switches on State to
 * reset the button and input flags and to create or stamp CurrentKecamatan. ProcessOnSubmit
 * switches on State to add, edit or delete through Common.service, and each success ends in
 * AdjustDefaultControl. In Default state a typed KCMCD is looked up by the record's
 * PropertyChanged handler, which loads the full record through SetKecamatan; in New state a typed
 * KOTACD loads the matching CurrentKotaMadya. Every place in this class that replaces
 * CurrentKecamatan attaches that handler to the new instance straight after, so lookups keep
 * working.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class OEM07ViewModel : ViewModelBase
    {
         #region Attribute

        /// <summary>
        /// Holds the record being shown or edited; it is replaced by a new instance rather than
        /// cleared.
        /// </summary>
        private OE001070 currentKecamatan;

        public OE001070 CurrentKecamatan
        {
            get { return currentKecamatan; }
            // In Default state, edit and delete are enabled only when both KCMCD and KCMNM are
            // filled, which marks a loaded record; an empty new instance disables them. A null
            // value leaves the flags alone but still notifies.
            set
            {
                currentKecamatan = value;
                if (currentKecamatan != null)
                {
                    if (State == StateForm.Default)
                    {
                        if (!string.IsNullOrEmpty(currentKecamatan.KCMCD) && !string.IsNullOrEmpty(currentKecamatan.KCMNM))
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
                }

                NotifyPropertyChanged("CurrentKecamatan");
            }
        }

        private MIG_OE001060_S_Result currentKotaMadya;

        public MIG_OE001060_S_Result CurrentKotaMadya
        {
            get { return currentKotaMadya; }
            set
            {
                currentKotaMadya = value;
                if (currentKotaMadya != null)
                {
                    // In any state other than Default the chosen KOTACD is copied into the record,
                    // so CurrentKecamatan must already be set; in Default state a record loaded by
                    // SetKecamatan is not rewritten.
                    if (State != StateForm.Default)
                    {
                        CurrentKecamatan.KOTACD = currentKotaMadya.KOTACD;
                    }
                }
                NotifyPropertyChanged("CurrentKotaMadya");
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// True only in Default state, where an existing record is looked up; New and Edit turn it
        /// off.
        /// </summary>
        private bool isPrimaryLookupControlEnabled;

        public bool IsPrimaryLookupControlEnabled
        {
            get { return isPrimaryLookupControlEnabled; }
            set
            {
                isPrimaryLookupControlEnabled = value;
                NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }

        /// <summary>
        /// True only in New state; Edit keeps the record's link fixed.
        /// </summary>
        private bool isKotaEnabled;

        public bool IsKotaEnabled
        {
            get { return isKotaEnabled; }
            set
            {
                isKotaEnabled = value;
                NotifyPropertyChanged("IsKotaEnabled");
            }
        }

        /// <summary>
        /// The four label texts are filled from the company setting in AdjustDefaultControl and
        /// stay null when no setting row is found.
        /// </summary>
        private string labelCode;

        public string LabelCode
        {
            get { return labelCode; }
            set
            {
                labelCode = value;
                NotifyPropertyChanged("LabelCode");
            }
        }

        private string labelName;

        public string LabelName
        {
            get { return labelName; }
            set
            {
                labelName = value;
                NotifyPropertyChanged("LabelName");
            }
        }

        private string labelKotamadya;

        public string LabelKotamadya
        {
            get { return labelKotamadya; }
            set
            {
                labelKotamadya = value;
                NotifyPropertyChanged("LabelKotamadya");
            }
        }

        private string labelDistance;

        public string LabelDistance
        {
            get { return labelDistance; }
            set
            {
                labelDistance = value;
                NotifyPropertyChanged("LabelDistance");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Fixes the report file and group; both dictionaries are rebuilt again by the Populate
        /// overrides before each report run.
        /// </summary>
        public OEM07ViewModel()
        {
            TCODEType = TCODEType.CD;
            ReportFileName = "rptOEM07.rpt";
            GroupReport = GroupReport.Mars;
            
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
        }

        #endregion

        #region Event

        /// <summary>
        /// Count and page calls for the record lookup; Where, OrderBy and the row bounds pass to
        /// the service unchanged.
        /// </summary>
        public int LookupKecamatanProcessCount(string Where)
        {
            return Common.service.MIG_OE001070_C(Where);
        }

        public object LookupKecamatanProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.MIG_OE001070_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        #region Event Lookup KOTA

        /// <summary>
        /// Same count and page pair for the MIG_OE001060_S_Result lookup.
        /// </summary>
        public int LookupKotaMadyaProcessCount(string Where)
        {
            return Common.service.MIG_OE001060_C(Where);
        }

        public object LookupKotaMadyaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.MIG_OE001060_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        #region Override

        public override void AdjustDefaultControl()
        {
            // State is set first so that assigning CurrentKotaMadya below does not copy KOTACD
            // into the record, and so the CurrentKecamatan setter disables edit and delete for the
            // empty instance.
            State = StateForm.Default;

            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = true;
            IsAllInputControlEnabled = false;
            IsKotaEnabled = false;

            CurrentKecamatan = new OE001070();
            CurrentKecamatan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentKecamatan_PropertyChanged);

            CurrentKotaMadya = new MIG_OE001060_S_Result();

            // Reads the first setting row for the login's company. For example, with TERRITORY3
            // "X" and TERRITORY2 "Y", the labels become "X Code", "X Name", "Y" and "KM (From Y)".
            Mig_OE000010_S_Result setting = Common.service.Mig_OE000010_S(0, 1, string.Format("COMPANYCD = '{0}'", LoginInstance.CompanyCD), null).FirstOrDefault();

            if (setting != null)
            {
                LabelCode = setting.TERRITORY3 + " Code";
                LabelName = setting.TERRITORY3 + " Name";
                LabelKotamadya = setting.TERRITORY2;
                LabelDistance = "KM (From " + setting.TERRITORY2 + ")";
            }
        }

        /// <summary>
        /// View and Delete leave the controls as they are; Default rebuilds everything, including a
        /// fresh empty record.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.New:
                    {
                        AdjustControlStateNew();
                        break;
                    }
                case StateForm.View:
                    break;
                case StateForm.Edit:
                    {
                        AdjustControlStateEdit();
                        break;
                    }
                case StateForm.Default:
                    {
                        AdjustDefaultControl();
                        break;
                    }
                case StateForm.Delete:
                    break;
            }
        }

        /// <summary>
        /// Starts a blank record with JARAK 0 and FLAG "N", stamped with the user and the clock; at
        /// submit MappingHeader overwrites these dates with the profile's OpenDT.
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
            IsKotaEnabled = true;

            CurrentKecamatan = new OE001070();
            CurrentKecamatan.JARAK = 0;
            CurrentKecamatan.CREATEBY = LoginInstance.UserCD;
            CurrentKecamatan.MODIFYBY = LoginInstance.UserCD;
            CurrentKecamatan.CREATEDT = DateTime.Now;
            CurrentKecamatan.MODIFYDT = DateTime.Now;
            CurrentKecamatan.FLAG = "N";

            CurrentKecamatan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentKecamatan_PropertyChanged);

            // Because State is already New here, this assignment runs the setter's copy of KOTACD
            // into the new record.
            CurrentKotaMadya = new MIG_OE001060_S_Result();
        }

        /// <summary>
        /// Keeps the loaded record and only restamps the modifier. Primary input is disabled so the
        /// key fields cannot change during an edit.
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
            IsKotaEnabled = false;

            CurrentKecamatan.MODIFYBY = LoginInstance.UserCD;
            CurrentKecamatan.MODIFYDT = DateTime.Now;
        }

        /// <summary>
        /// MappingHeader runs before Validate so that the audit fields are filled when validation
        /// checks them. It returns false for a null record or a failed validation, and the errors
        /// are shown only when IsBaseValid is true.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentKecamatan != null)
            {
                if ((State == StateForm.New) || (State == StateForm.Edit))
                {
                    MappingHeader();
                }

                CurrentKecamatan.Validate();

                if (!CurrentKecamatan.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = CurrentKecamatan.GetErrors();
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// View and Default submit nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (State)
            {
                case StateForm.New:
                    {
                        ProcessAdd();
                        break;
                    }
                case StateForm.View:
                    break;
                case StateForm.Edit:
                    {
                        ProcessEdit();
                        break;
                    }
                case StateForm.Default:
                    break;
                case StateForm.Delete:
                    {
                        ProcessDelete();
                        break;
                    }
            }
        }

        /// <summary>
        /// An empty or null message from the service means success. Otherwise the message is shown
        /// and State stays New, so the user can correct the input and submit again.
        /// </summary>
        private void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                string message = Common.service.OEM07Add(CurrentKecamatan);

                if (string.IsNullOrEmpty(message))
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else
                    ValidationMessage = message;
            }
        }

        /// <summary>
        /// Once validation passes, the saved message and the reset follow; no message is read back
        /// from the edit call here.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                Common.service.OEM07Edit(CurrentKecamatan);
                OnProgressManagerHidden();
                MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Delete skips validation. An empty message means success; otherwise the message is shown
        /// and the record stays loaded.
        /// </summary>
        private void ProcessDelete()
        {
            string message = Common.service.OEM07Delete(CurrentKecamatan);
            if (!string.IsNullOrEmpty(message))
                ValidationMessage = message;
            else
            {
                OnProgressManagerHidden();
                MessageBox.Show("Your data has been deleted");
                AdjustDefaultControl();
            }
        }

        private void CurrentKecamatan_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Works on the sender rather than on CurrentKecamatan, so a replaced instance that is
            // still subscribed acts on its own data.
            OE001070 kecamatan = (OE001070)sender;

            if (State == StateForm.Default)
            {
                if ((e.PropertyName == "KCMCD") && (!string.IsNullOrEmpty(kecamatan.KCMCD)))
                {
                    // Single quotes are doubled inside the filter, so A'B becomes 'A''B'. An
                    // unknown code shows a message and swaps in an empty record with the handler
                    // reattached.
                    string filter = string.Format("KCMCD = '{0}' ", kecamatan.KCMCD.Replace("'", "''"));
                    MIG_OE001070_S_Result result = Common.service.MIG_OE001070_S(null, null, filter, null).FirstOrDefault();

                    if (result != null)
                        SetKecamatan(result);
                    else
                    {
                        ValidationMessage = "Kecamatan not found!";
                        CurrentKecamatan = new OE001070();
                        CurrentKecamatan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentKecamatan_PropertyChanged);
                    }
                }
            }

            if (State == StateForm.New)
            {
                // KOTACD lookups only happen while a record is being created. A found row becomes
                // CurrentKotaMadya; an unknown code is cleared, and if that clearing raises the
                // event again, the empty check stops a second lookup.
                if ((e.PropertyName == "KOTACD") && (!string.IsNullOrEmpty(kecamatan.KOTACD)))
                {
                    string filter = string.Format("KOTACD = '{0}' ", kecamatan.KOTACD.Replace("'", "''"));
                    MIG_OE001060_S_Result result = Common.service.MIG_OE001060_S(0, 1, filter, null).FirstOrDefault();

                    if (result != null)
                    {
                        CurrentKotaMadya = result;
                    }
                    else
                    {
                        ValidationMessage = "Kotamadya not found!";
                        kecamatan.KOTACD = null;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the dynamic lookup row, then fetches the full header by KCMCD and KOTACD. When
        /// nothing comes back, the current record and selection stay as they were.
        /// </summary>
        public void SetKecamatan(dynamic kecamatan)
        {
            MIG_OE001070_S_Result source = Utility.GetConversionResult<MIG_OE001070_S_Result>(kecamatan);

            var item = Common.service.MIG_OEM07_GetData_H(source.KCMCD, source.KOTACD).FirstOrDefault();

            if (item != null)
            {
                CurrentKecamatan = Utility.GetConversionResult<OE001070>(item);
                CurrentKecamatan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CurrentKecamatan_PropertyChanged);

                // Builds a selection carrying only KOTACD and KOTANM for display. State is Default
                // here, so the setter does not write it back into the record.
                MIG_OE001060_S_Result kotaMadya = new MIG_OE001060_S_Result();
                kotaMadya.KOTACD = item.KOTACD;
                kotaMadya.KOTANM = item.KOTANM;

                CurrentKotaMadya = kotaMadya;
            }
        }

        /// <summary>
        /// RUSE is set to "N" only for new records. The dates come from the active profile's OpenDT
        /// rather than the clock, and Edit restamps only the modifier.
        /// </summary>
        private void MappingHeader()
        {
            if (State == StateForm.New)
            {
                CurrentKecamatan.RUSE = "N";
                CurrentKecamatan.CREATEBY = LoginInstance.UserCD;
                CurrentKecamatan.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentKecamatan.MODIFYBY = LoginInstance.UserCD;
                CurrentKecamatan.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
            else if (State == StateForm.Edit)
            {
                CurrentKecamatan.MODIFYBY = LoginInstance.UserCD;
                CurrentKecamatan.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }

        /// <summary>
        /// Printing is always allowed.
        /// </summary>
        public override bool IsPrintValid()
        {
            return true;
        }

        protected override void PopulateReportParameters()
        {
            // The report takes no parameters, but an empty dictionary is still passed to
            // ExecuteSQLLinkReport.
            ReportParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Fills the login user and company name first. The four address fields are added only when
        /// the company row exists; otherwise only the two login fields are present.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields = new Dictionary<string, object>();

            FormulaFields.Add("strusrid", LoginInstance.UserCD);
            FormulaFields.Add("companynm", LoginInstance.CompanyNM);

            CompanySetting company = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);

            if (company != null)
            {
                FormulaFields.Add("address1", company.ADDRESS1);
                FormulaFields.Add("address2", company.ADDRESS2);
                FormulaFields.Add("City", company.CITY);
                FormulaFields.Add("postcode", company.POSTCODE);
            }
        }

        /// <summary>
        /// Parameters and formulas are rebuilt before the query runs. The tables are named by
        /// position, so the report procedure must return at least four tables in this order; with
        /// fewer, the indexer throws.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();
            DataSet dataSource = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM07", ReportParameters);

            dataSource.Tables[0].TableName = "OE001060";
            dataSource.Tables[1].TableName = "OE001050";
            dataSource.Tables[2].TableName = "OE001070";
            dataSource.Tables[3].TableName = "OE000010";

            return dataSource;
        }

        #endregion Override
    }
}
