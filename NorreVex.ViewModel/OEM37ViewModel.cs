/*
 * Drives a report print screen: a PrintModelOEM37 holds the print criteria, and the view model
 * keeps a plant → business area → stock point hierarchy, plus from/to ranges for groups and
 * customers, in step with those criteria. AdjustDefaultControl must run first, because it creates
 * MainObject and every Current* setter writes into it. When a code in MainObject changes,
 * MainObject_PropertyChanged looks the code up through the service and passes the record it finds
 * back through the matching Current* setter. At print time IsPrintValid checks the criteria.
 * GetLinkedReportNativeDataSource then fills the report parameters and formula fields before it
 * runs the query. REPORTTYPE picks the report file, the query and the table names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class OEM37ViewModel : ViewModelBase
    {
        /// <summary>
        /// The print criteria object. All Current* setters dereference it, so it must be assigned
        /// (AdjustDefaultControl does this) before any of them is set.
        /// </summary>
        private PrintModelOEM37 _MainObject;
        /// <summary>
        /// Selected records behind the hierarchy and range pickers. After a set through their
        /// properties they are never null: a null value is replaced by a new empty instance.
        /// </summary>
        private Mig_SY101010_S_Result _CurrentPlant;
        private Mig_SY102010_S_Result _CurrentBusinessArea;
        private Mig_SY103010_S_Result _CurrentStockPoint;
        private Mig_SY109060DistinctGroupID_S_Result currentGroupFrom;
        private Mig_SY109060DistinctGroupID_S_Result currentGroupTo;
        private Mig_OE003010_S_Result currentCustomerFrom;
        private Mig_OE003010_S_Result currentCustomerTo;

        /// <summary>
        /// Switched by SetReportFile: false for REPORTTYPE "1" and true for "2", so the customer
        /// range is only editable for the second report type.
        /// </summary>
        private bool _isCustomerEnabled;
        public bool IsCustomerEnabled
        {
            get { return _isCustomerEnabled; }
            set
            {
                _isCustomerEnabled = value;
                NotifyPropertyChanged("IsCustomerEnabled");
            }
        }

        public PrintModelOEM37 MainObject
        {
            get { return _MainObject; }
            set
            {
                _MainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// Setting a plant that Utility.CheckIsEqual reports as different first resets
        /// CurrentBusinessArea to an empty record. That reset cascades into CurrentStockPoint, so a
        /// new plant clears the lower levels. A null plant becomes an empty record, and PLANTCD and
        /// COMPANYCD are both cleared in MainObject.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return _CurrentPlant; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentPlant, value)) CurrentBusinessArea = new Mig_SY102010_S_Result();
                this._CurrentPlant = value;
                // The code writes are bracketed by removing the handler and adding
                // MainObject_PropertyChanged back, so copying codes into MainObject is done with
                // the handler detached and does not trigger another lookup.
                MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentPlant != null)
                {
                    MainObject.PLANTCD = _CurrentPlant.PLANTCD;
                    MainObject.COMPANYCD = _CurrentPlant.COMPANYCD;
                }
                else
                {
                    this._CurrentPlant = new Mig_SY101010_S_Result();
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// Same pattern one level down: a different business area resets CurrentStockPoint to an
        /// empty record, then BACD is copied into MainObject, or cleared when the value is null.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return _CurrentBusinessArea; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentBusinessArea, value)) CurrentStockPoint = new Mig_SY103010_S_Result();
                this._CurrentBusinessArea = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentBusinessArea != null)
                    MainObject.BACD = _CurrentBusinessArea.BACD;
                else
                {
                    this._CurrentBusinessArea = new Mig_SY102010_S_Result();
                    MainObject.BACD = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentBusinessArea");
            }
        }

        /// <summary>
        /// A different stock point first calls AdjustDefaultInputState. That call runs before the
        /// new value is stored, so it copies the previous sales point code. The SALESPOINTCD write
        /// that follows then replaces it.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return _CurrentStockPoint; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentStockPoint, value)) AdjustDefaultInputState(true);
                this._CurrentStockPoint = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentStockPoint != null) MainObject.SALESPOINTCD = _CurrentStockPoint.SALESPOINTCD;
                else
                {
                    this._CurrentStockPoint = new Mig_SY103010_S_Result();
                    MainObject.SALESPOINTCD = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// A group with a non-empty GROUP_ID also becomes CurrentGroupTo, so picking only a start
        /// group yields a one-group range. A null or empty-ID group clears SURVEYFROM but leaves
        /// CurrentGroupTo as it was.
        /// </summary>
        public Mig_SY109060DistinctGroupID_S_Result CurrentGroupFrom
        {
            get { return currentGroupFrom; }
            set
            {
                currentGroupFrom = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentGroupFrom != null && !string.IsNullOrEmpty(currentGroupFrom.GROUP_ID))
                {
                    MainObject.SURVEYFROM = currentGroupFrom.GROUP_ID;
                    CurrentGroupTo = currentGroupFrom;
                }
                else
                {
                    currentGroupFrom = new Mig_SY109060DistinctGroupID_S_Result();
                    MainObject.SURVEYFROM = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentGroupFrom");
            }
        }

        /// <summary>
        /// Copies GROUP_ID into SURVEYTO. A null group or one with an empty GROUP_ID becomes an
        /// empty record and clears SURVEYTO.
        /// </summary>
        public Mig_SY109060DistinctGroupID_S_Result CurrentGroupTo
        {
            get { return currentGroupTo; }
            set
            {
                currentGroupTo = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentGroupTo != null && !string.IsNullOrEmpty(currentGroupTo.GROUP_ID))
                {
                    MainObject.SURVEYTO = currentGroupTo.GROUP_ID;
                }
                else
                {
                    currentGroupTo = new Mig_SY109060DistinctGroupID_S_Result();
                    MainObject.SURVEYTO = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentGroupTo");
            }
        }

        /// <summary>
        /// Any non-null customer is also pushed into CurrentCustomerTo, narrowing the range to that
        /// single customer until an end customer is chosen. CUSTCD is stored in MainObject as its
        /// string form.
        /// </summary>
        public Mig_OE003010_S_Result CurrentCustomerFrom
        {
            get { return currentCustomerFrom; }
            set
            {
                currentCustomerFrom = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentCustomerFrom != null)
                {
                    MainObject.CUSTOMERFROM = currentCustomerFrom.CUSTCD.ToString();
                    CurrentCustomerTo = currentCustomerFrom;
                }
                else
                {
                    currentCustomerFrom = new Mig_OE003010_S_Result();
                    MainObject.CUSTOMERFROM = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentCustomerFrom");
            }
        }

        /// <summary>
        /// Sets the end of the customer range. A null value becomes an empty record and clears
        /// CUSTOMERTO.
        /// </summary>
        public Mig_OE003010_S_Result CurrentCustomerTo
        {
            get { return currentCustomerTo; }
            set
            {
                currentCustomerTo = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentCustomerTo != null)
                {
                    MainObject.CUSTOMERTO = currentCustomerTo.CUSTCD.ToString();
                }
                else
                {
                    currentCustomerTo = new Mig_OE003010_S_Result();
                    MainObject.CUSTOMERTO = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentCustomerTo");
            }
        }
        

        /// <summary>
        /// Report parameters and formula fields start as empty dictionaries, so the Populate
        /// methods can clear and refill them. The file name set here is replaced by SetReportFile
        /// once AdjustDefaultControl selects REPORTTYPE "1".
        /// </summary>
        public OEM37ViewModel() : base()
        {
            this.GroupReport = GroupReport.OtherReport;

            this.ReportParameters = new Dictionary<string, object>();
            this.FormulaFields = new Dictionary<string, object>();
            this.ReportFileName = "RptOEM37.rpt";
        }

        #region ControlAdjustment
        /// <summary>
        /// Resets the screen to its default state: editing buttons are off, input controls are on,
        /// and a fresh MainObject gets both dates set to the profile's OpenDT and REPORTTYPE "1".
        /// SetReportFile needs MainObject to exist, and AdjustHierarchy then pushes the login's
        /// plant, business area and sales point through the setters. The closing remove-then-add
        /// leaves the handler attached to the new MainObject.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            this.State = StateForm.DefaultOption;
            base.ValidationMessage = "";
            base.IsNewEnabled = false;
            base.IsEditEnabled = false;
            base.IsDeleteEnabled = false;
            base.IsSaveEnabled = false;
            base.IsCancelEnabled = false;
            base.IsPrimaryInputControlEnabled = true;
            base.IsAllInputControlEnabled = true;
            MainObject = new PrintModelOEM37();
            MainObject.DATEFROM = LoginInstance.activeProfile.OpenDT;
            MainObject.DATETO = LoginInstance.activeProfile.OpenDT;
            MainObject.REPORTTYPE = "1";
            SetReportFile();
            AdjustHierarchy();
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Only clears ValidationMessage. Each listed state leaves the controls as they are.
        /// </summary>
        public override void AdjustControl()
        {
            base.ValidationMessage = "";

            switch (this.State)
            {
                case StateForm.NewOption:
                    break;
                case StateForm.EditOption:
                    break;
                case StateForm.DeleteOption:
                    break;
                case StateForm.DefaultOption:
                    break;
                case StateForm.AfterSaveOption:
                    break;
            }
        }

        /// <summary>
        /// The order matters: setting the plant resets business area and stock point, and setting
        /// the business area resets the stock point. Setting them top-down keeps the login values
        /// instead of wiping them. Users who are neither isHO nor isCabang get all four inputs
        /// locked. isCabang users, even if isHO is also set, can change only the sales point.
        /// Remaining isHO users can change all four.
        /// </summary>
        private void AdjustHierarchy()
        {
            CurrentPlant = new Mig_SY101010_S_Result() { PLANTCD = LoginInstance.PlantCD, PLANTNM = LoginInstance.PlantNM, COMPANYCD = LoginInstance.CompanyCD };
            CurrentBusinessArea = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            CurrentStockPoint = new Mig_SY103010_S_Result() { PLANTCD = LoginInstance.PlantCD, SALESPOINTCD = LoginInstance.SalesPointCD, SALESPOINTNM = LoginInstance.SalesPointNM };

            if (!LoginInstance.isHO && !LoginInstance.isCabang)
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
        /// Acts only in DefaultOption. It re-copies the company, plant, business area and sales
        /// point codes from the current hierarchy records into MainObject, with the handler
        /// detached, writing null where a record is null.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (this.State == StateForm.DefaultOption)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }
        #endregion

        #region Lookup
        /// <summary>
        /// Each Count/Filter pair serves a paged lookup on one service table. Count returns the
        /// number of rows matching the Where text. Filter returns rows RowStart to RowFinish in
        /// OrderBy order. MainObject_PropertyChanged calls Filter with 0 and 1 to fetch a single
        /// match.
        /// </summary>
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

        public int LookupStockPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }

        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupCustomerProcessCount(string Where)
        {
            return Common.service.Mig_OE003010_C(Where);
        }

        public object LookupCustomerProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE003010_S(RowStart, RowFinish, Where, OrderBy);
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
        /// SetReportFile runs first so the report file and customer flag match the current
        /// REPORTTYPE even if it was changed with the handler detached. A null MainObject, or one
        /// whose Validate leaves IsValid false, blocks printing.
        /// </summary>
        public override bool IsPrintValid()
        {
            SetReportFile();
            if (MainObject != null)
            {
                MainObject.Validate();
                if (!MainObject.IsValid)
                {
                    return false;
                }
            }
            else return false;
            return true;
        }

        /// <summary>
        /// REPORTTYPE "1" selects the summary file and disables the customer range. "2" selects the
        /// detail file and enables it. Any other value leaves both the file name and the flag
        /// unchanged.
        /// </summary>
        private void SetReportFile()
        {
            switch (MainObject.REPORTTYPE)
            {
                case "1":
                    ReportFileName = "RptOEM37_Summary.rpt";
                    IsCustomerEnabled = false;
                    break;
                case "2":
                    ReportFileName = "RptOEM37.rpt";
                    IsCustomerEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Clear comes first because Dictionary.Add throws on a duplicate key, and this runs on
        /// every print. COMPANYCD comes from the login, not from MainObject. Null hierarchy codes
        /// are sent as empty strings. Dates are formatted as yyyy-MM-dd text. Customer bounds are
        /// only added for REPORTTYPE "2", so the summary query receives no customer parameters.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            if (this.ReportParameters != null)
            {
                this.ReportParameters.Clear();
                ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
                ReportParameters.Add("PLANTCD", MainObject.PLANTCD == null ? "" : MainObject.PLANTCD);
                ReportParameters.Add("BACD", MainObject.BACD == null ? "" : MainObject.BACD);
                ReportParameters.Add("SALESPOINTCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                ReportParameters.Add("STARTDT", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                ReportParameters.Add("ENDDT", Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd"));
                ReportParameters.Add("GROUP_ID1", string.IsNullOrEmpty(MainObject.SURVEYFROM) ? "0" : MainObject.SURVEYFROM); //Min
                ReportParameters.Add("GROUP_ID2", string.IsNullOrEmpty(MainObject.SURVEYTO) ? "99999" : MainObject.SURVEYTO);//Max
                if (MainObject.REPORTTYPE == "2")
                {
                    // Empty customer codes fall back to six-character bounds, so leaving both
                    // blank covers every customer code inside those bounds.
                    ReportParameters.Add("CustomerFrom", string.IsNullOrEmpty(MainObject.CUSTOMERFROM) ? "000000" : MainObject.CUSTOMERFROM); //Min
                    ReportParameters.Add("CustomerTo", string.IsNullOrEmpty(MainObject.CUSTOMERTO) ? "999999" : MainObject.CUSTOMERTO);//Max
                }
            }
        }

        /// <summary>
        /// Asks the service for a customer total using the same group fallbacks as the report
        /// parameters. It stores the total in MainObject.TOTCUS and exposes it, with the user code,
        /// as formula fields. Unlike the report parameters, the company code here comes from
        /// MainObject.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            this.FormulaFields.Clear();

            // Each date goes through yyyy-MM-dd text and back to DateTime, which drops any time of
            // day. For example, a value at 14:30 becomes midnight of the same day.
            MainObject.TOTCUS = (decimal)Common.service.Mig_TotalCustomerRptOEM37(
                MainObject.COMPANYCD,
                MainObject.PLANTCD,
                MainObject.BACD,
                MainObject.SALESPOINTCD,
                Convert.ToDateTime(Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd")),
                Convert.ToDateTime(Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd")),
                string.IsNullOrEmpty(MainObject.SURVEYFROM) ? "0" : MainObject.SURVEYFROM,
                string.IsNullOrEmpty(MainObject.SURVEYTO) ? "99999" : MainObject.SURVEYTO);

            FormulaFields.Add("User", LoginInstance.UserCD);
            FormulaFields.Add("CustSurv", MainObject.TOTCUS);
        }

        /// <summary>
        /// The parameters are filled first, because the linked-report query reads them.
        /// </summary>
        public override System.Data.DataSet GetLinkedReportNativeDataSource()
        {
            PopulateReportParameters();
            PopulateFormulaFields();

            // REPORTTYPE "1" expects one result table, renamed positionally. Every other type
            // takes the else path, which expects at least three tables, renamed in order.
            if (MainObject.REPORTTYPE == "1")
            {
                var ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_tmpOEM37", this.ReportParameters);
                ds.Tables[0].TableName = "tmpOEM37";
                return ds;
            }
            else
            { // REPORTTYPE = '2'
                var ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM37", this.ReportParameters);
                ds.Tables[0].TableName = "OE003010";
                ds.Tables[1].TableName = "SY109060";
                ds.Tables[2].TableName = "SY109061";
                return ds;
            }
        }

        /// <summary>
        /// Only REPORTTYPE "2" supplies a subreport source: the SY100010 rows for the login company
        /// under the key "Logo". Other types return null.
        /// </summary>
        public override Dictionary<string, object> GetSubReportNativeDataSource()
        {
            if (MainObject.REPORTTYPE == "2")
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                var objLogo = Common.service.GetAllSpesificTable(LoginInstance.isSettingChanged, "SY100010", "*", string.Format("CompanyCD = '{0}'", LoginInstance.CompanyCD));
                param.Add("Logo", objLogo);
                return param;
            }
            return null;
        }

        /// <summary>
        /// Doubles every single quote so a typed code stays inside the quoted literal of the Where
        /// text, for example O'K becomes O''K. Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region PROPERTY CHANGED EVENTHANDLER
        /// <summary>
        /// Reacts to a changed criteria code by looking it up and routing the record back through
        /// the matching Current* setter.
        /// </summary>
        void MainObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            string Where = "";
            // Result starts as the int 0 and only changes when a lookup runs. Checking for int
            // later tells "no lookup happened" apart from a lookup that found something or
            // nothing. This is the case for REPORTTYPE, unlisted properties and empty codes.
            dynamic Result = 0;
            PrintModelOEM37 objModel = (PrintModelOEM37)sender;

            switch (e.PropertyName)
            {

                case "PLANTCD":
                    // An empty code skips the lookup, so clearing the field leaves CurrentPlant
                    // untouched. The same holds for every case below.
                    if (!string.IsNullOrEmpty(objModel.PLANTCD))
                    {
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", LoginInstance.CompanyCD, EscapeSqlValue(objModel.PLANTCD));
                        Result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (!string.IsNullOrEmpty(objModel.BACD))
                    {
                        // Lower levels filter by the currently selected parent records, so a
                        // business area is only found under the selected plant, and a stock point
                        // only under the selected plant and business area.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, EscapeSqlValue(objModel.BACD));
                        Result = ((IList<Mig_SY102010_S_Result>)LookupBusinessAreaProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (!string.IsNullOrEmpty(objModel.SALESPOINTCD))
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBusinessArea.BACD, EscapeSqlValue(objModel.SALESPOINTCD));
                        Result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    } break;
                case "SURVEYFROM":
                    if (!string.IsNullOrEmpty(objModel.SURVEYFROM))
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and GROUP_ID='{4}')", CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBusinessArea.BACD, CurrentStockPoint.SALESPOINTCD, EscapeSqlValue(objModel.SURVEYFROM));
                        Result = ((IList<Mig_SY109060DistinctGroupID_S_Result>)LookupGroupProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "SURVEYTO":
                    if (!string.IsNullOrEmpty(objModel.SURVEYTO))
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and GROUP_ID='{4}')", CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBusinessArea.BACD, CurrentStockPoint.SALESPOINTCD, EscapeSqlValue(objModel.SURVEYTO));
                        Result = ((IList<Mig_SY109060DistinctGroupID_S_Result>)LookupGroupProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "CUSTOMERFROM":                  
                    if (!string.IsNullOrEmpty(objModel.CUSTOMERFROM))
                    {
                        // Customer lookups take the company from the login but the plant, business
                        // area and sales point from the current selections. The typed code is
                        // matched against CUSTCD.
                        Where = string.Format("COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' AND CUSTCD = '{4}' ",
                                              LoginInstance.CompanyCD, CurrentPlant.PLANTCD, CurrentBusinessArea.BACD, CurrentStockPoint.SALESPOINTCD, EscapeSqlValue(objModel.CUSTOMERFROM));
                        Result = ((IList<Mig_OE003010_S_Result>)LookupCustomerProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "CUSTOMERTO":                
                    if (!string.IsNullOrEmpty(objModel.CUSTOMERTO))
                    {
                        Where = string.Format("COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' AND CUSTCD = '{4}' ",
                                             LoginInstance.CompanyCD, CurrentPlant.PLANTCD, CurrentBusinessArea.BACD, CurrentStockPoint.SALESPOINTCD, EscapeSqlValue(objModel.CUSTOMERTO));
                        Result = ((IList<Mig_OE003010_S_Result>)LookupCustomerProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "REPORTTYPE":
                    SetReportFile();
                    break;
                default:
                    break;
            }

            // FirstOrDefault yields null when no row matched. Besides showing the message, the
            // null is still passed to the setter below, which swaps in an empty record and clears
            // the code. For example, an unknown PLANTCD clears both PLANTCD and COMPANYCD and
            // resets the business area and stock point.
            if (Result == null) ValidationMessage = "Data Not Found";

            // The handler is detached while the setters run, so the codes they copy back do not
            // start a new lookup. Result is dynamic, so each assignment is bound at run time to
            // the setter's record type.
            if (!(Result is int))
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        CurrentPlant = Result;
                        break;
                    case "BACD":
                        CurrentBusinessArea = Result;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = Result;
                        break;
                    case "CUSTOMERFROM":
                        // CurrentCustomerFrom already copies a non-null value into
                        // CurrentCustomerTo. The extra assignment also reapplies it when the
                        // lookup returned null, clearing the end customer as well.
                        CurrentCustomerFrom = Result;
                        CurrentCustomerTo = CurrentCustomerFrom;
                        break;
                    case "CUSTOMERTO":
                        CurrentCustomerTo = Result;
                        break;
                    case "SURVEYFROM":
                        // For a group found with a non-empty GROUP_ID, CurrentGroupFrom already
                        // sets CurrentGroupTo. The extra assignment hands the end group the start
                        // group's record. When nothing was found, that is the empty record, so
                        // SURVEYTO is cleared as well.
                        CurrentGroupFrom = Result;
                        CurrentGroupTo = CurrentGroupFrom;
                        break;
                    case "SURVEYTO":
                        CurrentGroupTo = Result;
                        break;
                    default:
                        break;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }
        #endregion
    }
}
