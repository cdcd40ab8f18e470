/*
 * Drives a print-only screen for the RptGLR02C report. It keeps a PrintModelGLR02C holding the
 * filter codes (plant, business area, sales point, document number range, date and type) in step
 * with the lookup selections held in the Current* properties. Choosing a lookup item writes its
 * code into MainObject. Typing a code into MainObject triggers MainObject_PropertyChanged, which
 * looks the code up through the shared service and assigns the matching Current* item back, and
 * each side detaches the property-changed handler while it writes. A change higher in the plant,
 * business area, sales point chain resets the levels below it and can clear the document range.
 * AdjustDefaultControl must run before any Current* setter, because it creates MainObject and all
 * five setters dereference it; printing then fills the report parameters, fetches the report data
 * and flags the printed documents.
 */
using DAL.DomainObject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WPF.Common;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// Print view model whose only enabled action is Print; its state is MainObject plus the five
    /// Current* selections that mirror its code fields.
    /// </summary>
    public class GLR02CViewModel : ViewModelBase
    {
        #region Properties

        #region MainObject

        /// <summary>
        /// Report criteria read by PopulateReportParameters and by the print flag filter;
        /// AdjustDefaultControl replaces it with a new instance, so the handler is attached to it
        /// again there.
        /// </summary>
        private DAL.DomainObject.PrintModelGLR02C mainObject;

        #endregion MainObject

        #region CurrentModel

        /// <summary>
        /// Selected plant; its COMPANYCD and PLANTCD also scope the BACD and SALESPOINTCD lookups
        /// in MainObject_PropertyChanged.
        /// </summary>
        private DAL.DomainObject.Mig_SY101010_S_Result currentPlant;

        /// <summary>
        /// Selected business area; its BACD scopes the sales point lookup.
        /// </summary>
        private DAL.DomainObject.Mig_SY102010_S_Result currentBA;

        private DAL.DomainObject.Mig_SY103010_S_Result currentStockPoint;

        /// <summary>
        /// Start of the document range; picking a start also sets the end to the same document.
        /// </summary>
        private DAL.DomainObject.Mig_OE201014_DOCNO_S_Result currentDocNoFrom;

        private DAL.DomainObject.Mig_OE201014_DOCNO_S_Result currentDocNoTo;





        #endregion CurrentModel

        /// <summary>
        /// Holds the current machine time until AdjustDefaultControl replaces it with the profile's
        /// open date.
        /// </summary>
        private DateTime openDate = DateTime.Now;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The parameter dictionary is created here because PopulateReportParameters does nothing
        /// when it is null.
        /// </summary>
        public GLR02CViewModel()
        {
            this.GroupReport = GroupReport.CashManagement;
            this.ReportParameters = new Dictionary<string, object>();
            this.ReportFileName = "RptGLR02C.rpt";
        }

        /// <summary>
        /// Raises a change notification for bound views; the setter does not copy the value into
        /// MainObject.
        /// </summary>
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


        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// MainObject
        /// </summary>
        /// 
        public DAL.DomainObject.PrintModelGLR02C MainObject
        {
            get
            {
                return mainObject;
            }

            set
            {
                this.mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// CurrentPlant
        /// </summary>
        public DAL.DomainObject.Mig_SY101010_S_Result CurrentPlant
        {
            get
            {
                return this.currentPlant;
            }
            set
            {
                // A different plant invalidates the business area, so CurrentBA is reset to an
                // empty item, and that reset can cascade to the sales point and the document
                // range; assigning an equal plant keeps the lower levels.
                if (!Utility.CheckIsEqual(this.currentPlant, value))
                    CurrentBA = new DAL.DomainObject.Mig_SY102010_S_Result();

                this.currentPlant = value;

                // Codes are written with the handler detached so MainObject_PropertyChanged does
                // not look up the value that was just chosen; it is reattached below.
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (this.currentPlant != null)
                {
                    this.MainObject.PLANTCD = this.currentPlant.PLANTCD;
                    this.MainObject.COMPANYCD = this.currentPlant.COMPANYCD;
                }
                else
                {
                    // Null is not stored: it becomes an empty item, so the lookup filters and
                    // PopulateFormulaFields can dereference it, while the codes in MainObject are
                    // cleared.
                    this.currentPlant = new DAL.DomainObject.Mig_SY101010_S_Result();
                    this.MainObject.PLANTCD = null;
                    this.MainObject.COMPANYCD = null;
                }

                this.MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// CurrentBA
        /// </summary>
        public DAL.DomainObject.Mig_SY102010_S_Result CurrentBA
        {
            get
            {
                return this.currentBA;
            }
            set
            {
                // A different business area resets the sales point, whose setter then clears the
                // document range through AdjustDefaultInputState.
                if (!Utility.CheckIsEqual(this.currentBA, value))
                    CurrentStockPoint = new DAL.DomainObject.Mig_SY103010_S_Result();

                this.currentBA = value;

                this.MainObject.RemoveEventHandlerPropertyChanged();

                if (this.currentBA != null)
                {
                    this.MainObject.BACD = this.currentBA.BACD;
                }
                else
                {
                    this.currentBA = new DAL.DomainObject.Mig_SY102010_S_Result();
                    this.MainObject.BACD = null;
                }

                this.MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));

                NotifyPropertyChanged("CurrentBA");
            }
        }

        /// <summary>
        /// CurrentStockPoint
        /// </summary>
        public DAL.DomainObject.Mig_SY103010_S_Result CurrentStockPoint
        {
            get
            {
                return this.currentStockPoint;
            }
            set
            {
                // This runs before currentStockPoint changes, so AdjustDefaultInputState first
                // copies the old SALESPOINTCD, which the lines below then overwrite with the new
                // one; the document range is cleared only in the Normal state.
                if (!Utility.CheckIsEqual(this.currentStockPoint, value))
                    AdjustDefaultInputState(true);

                this.currentStockPoint = value;

                this.MainObject.RemoveEventHandlerPropertyChanged();

                if (this.currentStockPoint != null)
                {
                    this.MainObject.SALESPOINTCD = this.currentStockPoint.SALESPOINTCD;
                }
                else
                {
                    this.currentStockPoint = new DAL.DomainObject.Mig_SY103010_S_Result();
                    this.MainObject.SALESPOINTCD = null;
                }

                this.MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));

                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// CurrentDocNoFrom
        /// </summary>
        public DAL.DomainObject.Mig_OE201014_DOCNO_S_Result CurrentDocNoFrom
        {
            get
            {
                return this.currentDocNoFrom;
            }
            set
            {
                this.currentDocNoFrom = value;

                MainObject.RemoveEventHandlerPropertyChanged();

                if (this.currentDocNoFrom != null)
                {
                    // A non-null object with a null DOCNO leaves DOCNFROM and the range end
                    // unchanged. Only a null value clears it, as AdjustDefaultInputState does.
                    if (this.currentDocNoFrom.DOCNO != null)
                    {
                        MainObject.DOCNFROM = this.currentDocNoFrom.DOCNO.ToString();
                        // A single pick gives a one-document range, e.g. choosing document A sets
                        // both DOCNFROM and DOCNOTO to A; the end can be changed afterwards.
                        CurrentDocNoTo = this.currentDocNoFrom;
                    }
                }
                else
                {
                    // DOCNFROM is cleared, so PopulateReportParameters falls back to its lowest
                    // bound.
                    currentDocNoFrom = new DAL.DomainObject.Mig_OE201014_DOCNO_S_Result();
                    MainObject.DOCNFROM = null;
                }

                MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));

                NotifyPropertyChanged("CurrentDocNoFrom");
            }
        }

        /// <summary>
        /// CurrentDocNoTo
        /// </summary>
        public DAL.DomainObject.Mig_OE201014_DOCNO_S_Result CurrentDocNoTo
        {
            get
            {
                return this.currentDocNoTo;
            }
            set
            {
                this.currentDocNoTo = value;

                MainObject.RemoveEventHandlerPropertyChanged();

                if (this.currentDocNoTo != null)
                {
                    // A non-null item whose DOCNO is null leaves DOCNOTO as it was.
                    if (this.currentDocNoTo.DOCNO != null)
                        MainObject.DOCNOTO = this.currentDocNoTo.DOCNO.ToString();
                }
                else
                {
                    // DOCNOTO is cleared, so PopulateReportParameters falls back to its highest
                    // bound.
                    currentDocNoTo = new DAL.DomainObject.Mig_OE201014_DOCNO_S_Result();
                    MainObject.DOCNOTO = null;
                }

                MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));

                NotifyPropertyChanged("CurrentDocNoTo");
            }
        }

        /// <summary>
        /// LookupPlantProcessCount
        /// </summary>
        public int LookupPlantProcessCount(string Where)
        {
            // Passes Where to the shared service as SQL filter text and returns the number of
            // matching plants; the filters built in this class put values through EscapeSql first.
            return DAL.DomainObject.Common.service.Mig_SY101010_C(Where);
        }

        /// <summary>
        /// LookupPlantProcessFilter
        /// </summary>
        ///
        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            // Returns the service result as object; MainObject_PropertyChanged casts it to IList
            // of Mig_SY101010_S_Result, asks for rows 0 to 1 and takes the first.
            return DAL.DomainObject.Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// LookupBAProcessCount
        /// </summary>
        public int LookupBAProcessCount(string Where)
        {
            // Business area row count for Where.
            return DAL.DomainObject.Common.service.Mig_SY102010_C(Where);
        }

        /// <summary>
        /// LookupBAProcessFilter
        /// </summary>
        ///
        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            // Business area rows, cast by callers to IList of Mig_SY102010_S_Result.
            return DAL.DomainObject.Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// LookupStockPointProcessCount
        /// </summary>
        public int LookupStockPointProcessCount(string Where)
        {
            // Sales point row count for Where.
            return DAL.DomainObject.Common.service.Mig_SY103010_C(Where);
        }

        /// <summary>
        /// LookupStockPointProcessFilter
        /// </summary>
        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            // Sales point rows, cast by callers to IList of Mig_SY103010_S_Result.
            return DAL.DomainObject.Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// LookupDocNoProcessCount
        /// </summary>
        public int LookupDocNoProcessCount(string Where)
        {
            // Document number row count for Where.
            return DAL.DomainObject.Common.service.Mig_OE201014_DOCNO_C(Where);
        }

        /// <summary>
        /// LookupDocNoProcessFilter
        /// </summary>
        public object LookupDocNoProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            // Document number rows, used for both ends of the range.
            return DAL.DomainObject.Common.service.Mig_OE201014_DOCNO_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// AdjustDefaultControl
        /// </summary>
        public override void AdjustDefaultControl()
        {
            // Resets the screen; the steps below depend on this order.
            OpenDate = LoginInstance.activeProfile.OpenDT;

            // State must be Normal before AdjustHierarchy runs, so that a sales point change
            // inside it reaches AdjustDefaultInputState, which does nothing in other states.
            this.State = StateForm.Normal;

            this.IsNewEnabled = false;
            this.IsPrintEnabled = true;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = false;
            this.IsPostingEnabled = false;
            this.IsCancelEnabled = false;

            this.IsPrimaryInputControlEnabled = true;
            this.IsAllInputControlEnabled = true;

            this.IsPrintDocumentViewModel = true;

            // The new MainObject must exist before AdjustHierarchy because every Current* setter
            // writes into it. DATEFROM defaults to the open date, and DOCTYPE defaults to "1",
            // which makes the flag filter add a TYPE condition.
            this.MainObject = new PrintModelGLR02C();
            MainObject.DATEFROM = LoginInstance.activeProfile.OpenDT;
            MainObject.USERID = LoginInstance.UserCD;
            MainObject.DOCTYPE = "1";

            // Sets plant, business area and sales point from the login in that order; in any other
            // order a parent's reset would wipe a child that was already set.
            AdjustHierarchy();

            // The setters clear DOCNFROM and DOCNOTO only for null, so these empty items change
            // those fields only when their DOCNO is set.
            CurrentDocNoFrom = new Mig_OE201014_DOCNO_S_Result();
            CurrentDocNoTo = new Mig_OE201014_DOCNO_S_Result();

            // The setters above detach and reattach the handler many times; this final pair leaves
            // it attached to the new MainObject.
            this.MainObject.RemoveEventHandlerPropertyChanged();
            this.MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));
        }


        /// <summary>
        /// AdjustControl
        /// </summary>
        public override void AdjustControl()
        {
            // Only clears the validation message; none of the states adds anything.
            ValidationMessage = "";

            switch (State)
            {
                case StateForm.Add:
                    break;
                case StateForm.Edit:
                    break;
                case StateForm.View:
                    break;
                case StateForm.Normal:
                    break;
                case StateForm.PrintAttended:
                    break;
            }
        }

        /// <summary>
        /// AdjustHierarchy
        /// </summary>
        private void AdjustHierarchy()
        {
            // The plant item is built from the login values rather than fetched, so its name is
            // whatever LoginInstance holds.
            DAL.DomainObject.Mig_SY101010_S_Result resultPlant = new DAL.DomainObject.Mig_SY101010_S_Result();
            resultPlant.PLANTCD = LoginInstance.PlantCD;
            resultPlant.PLANTNM = LoginInstance.PlantNM;
            resultPlant.COMPANYCD = LoginInstance.CompanyCD;
            MainObject.COMPANYCD = resultPlant.COMPANYCD;
            CurrentPlant = resultPlant;

            DAL.DomainObject.Mig_SY102010_S_Result resultBA = new DAL.DomainObject.Mig_SY102010_S_Result();
            resultBA.BACD = LoginInstance.BACD;
            resultBA.BANM = LoginInstance.BANM;
            CurrentBA = resultBA;

            DAL.DomainObject.Mig_SY103010_S_Result resultSalesPoint = new DAL.DomainObject.Mig_SY103010_S_Result();
            resultSalesPoint.PLANTCD = LoginInstance.PlantCD;
            resultSalesPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            resultSalesPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentStockPoint = resultSalesPoint;

            // Neither isHO nor isCabang locks all four hierarchy inputs; isCabang unlocks only the
            // sales point; isHO without isCabang unlocks all four.
            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                this.IsCompanyInputEnabled = false;
                this.IsPlantInputEnabled = false;
                this.IsBusinessAreaInputEnabled = false;
                this.IsSalesPointInputEnabled = false;
            }
            else
            {
                if (LoginInstance.isCabang)
                {
                    this.IsCompanyInputEnabled = false;
                    this.IsPlantInputEnabled = false;
                    this.IsBusinessAreaInputEnabled = false;
                    this.IsSalesPointInputEnabled = true;
                }
                else
                {
                    this.IsCompanyInputEnabled = true;
                    this.IsPlantInputEnabled = true;
                    this.IsBusinessAreaInputEnabled = true;
                    this.IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// AdjustDefaultInputState
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            // Outside the Normal state a hierarchy change leaves the codes and the document range
            // as they are.
            if (State == StateForm.Normal)
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                // Copies the codes from the Current* items with the handler detached so no lookup
                // runs; a null item gives a null code.
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;

                // Null makes both setters store empty items and clear DOCNFROM and DOCNOTO, so a
                // new hierarchy does not keep a range chosen under another one.
                CurrentDocNoFrom = null;
                CurrentDocNoTo = null;

                MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));
            }
        }

        /// <summary>
        /// EscapeSql
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, e.g. A'B
            // becomes A''B; null passes through, and string.Format renders it as an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        #region PrintOnly Function

        /// <summary>
        /// IsPrintValid
        /// </summary>
        public override bool IsPrintValid()
        {
            // Printing is refused when MainObject is missing or when its own Validate leaves
            // IsValid false.
            if (mainObject != null)
            {
                this.MainObject.Validate();

                if (!this.MainObject.IsValid)
                {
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
        /// PopulateFormulaFields
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            // Cleared first so each print starts from an empty set of fields.
            this.FormulaFields.Clear();
            this.FormulaFields.Add("StrUserID", LoginInstance.UserCD);
            this.FormulaFields.Add("CompanyName", LoginInstance.activeProfile.CompanyNM);
            this.FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
            // Each label joins code and name with " - "; a null part becomes empty text, e.g. code
            // P1 with no name gives "P1 - ". After AdjustDefaultControl the Current* items are
            // non-null, because their setters replace null with empty items.
            this.FormulaFields.Add("Plant", this.CurrentPlant.PLANTCD + " - " + this.CurrentPlant.PLANTNM);
            this.FormulaFields.Add("SalesPointCD", this.CurrentStockPoint.SALESPOINTCD + " - " + this.CurrentStockPoint.SALESPOINTNM);
            this.FormulaFields.Add("BACD", this.CurrentBA.BACD + " - " + this.CurrentBA.BANM);
        }

        /// <summary>
        /// PopulateReportParameters
        /// </summary>
        protected override void PopulateReportParameters()
        {
            // Null codes go out as empty strings.
            if (this.ReportParameters != null)
            {
                this.ReportParameters.Clear();
                // COMPANYCD comes from the login, not from MainObject.
                this.ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
                this.ReportParameters.Add("PLANTCD", this.MainObject.PLANTCD == null ? "" : this.MainObject.PLANTCD);
                this.ReportParameters.Add("BACD", this.MainObject.BACD == null ? "" : this.MainObject.BACD); ;
                this.ReportParameters.Add("SALESPOINTCD", this.MainObject.SALESPOINTCD == null ? "" : this.MainObject.SALESPOINTCD);
                this.ReportParameters.Add("DOCTYPE", this.MainObject.DOCTYPE == null ? "" : this.MainObject.DOCTYPE);
                // A null DATEFROM becomes the default DateTime value; the yyyy-MM-dd text is
                // reused by the flag filter as DOCDATE.
                this.ReportParameters.Add("DOCDTFROM", this.MainObject.DATEFROM.GetValueOrDefault().ToString("yyyy-MM-dd"));
                // With no range chosen, the bounds fall back to these two literal strings, which
                // the flag filter also reuses.
                this.ReportParameters.Add("DOCNOFROM", this.MainObject.DOCNFROM == null ? "000000000" : this.MainObject.DOCNFROM);
                this.ReportParameters.Add("DOCNOTO", this.MainObject.DOCNOTO == null ? "999999999" : this.MainObject.DOCNOTO);
                this.ReportParameters.Add("USERID", this.MainObject.USERID == null ? "" : this.MainObject.USERID);
            }
        }

        /// <summary>
        /// GetLinkedReportNativeDataSource
        /// </summary>
        ///
        public override DataSet GetLinkedReportNativeDataSource()
        {
            // Cleared so a message left by an earlier lookup is not shown with this report.
            this.ValidationMessage = "";
            PopulateReportParameters();
            PopulateFormulaFields();
            // The report procedure reads the parameters filled in just above, so
            // PopulateReportParameters must run before this call.
            DataSet dsResult = DAL.DomainObject.Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptGLR02C", this.ReportParameters);

            // The documents in the printed range are flagged STPRINT = 1 when the data is fetched,
            // before the report is shown. The filter reuses the same DOCNOFROM, DOCNOTO and
            // DOCDTFROM parameters that were sent to the report, so the flagged rows follow the
            // report's range and date. A missing DataSet, or one with fewer than three tables, is
            // returned as it is and flags nothing.
            if (dsResult != null && dsResult.Tables.Count > 2)
            {
                // The report reads the first three result tables under these names, in this order.
                dsResult.Tables[0].TableName = "AP001060";
                dsResult.Tables[1].TableName = "AP001060_1";
                dsResult.Tables[2].TableName = "OE201014";

                string where;
                // DOCTYPE "0" builds the filter without a TYPE condition, so documents of every
                // type in the range are flagged; any other value, such as the default "1", adds
                // TYPE equal to DOCTYPE.
                if (MainObject.DOCTYPE == "0")
                {
                    where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}'  and DOCNO BETWEEN '{4}' and '{5}' AND DOCDATE='{6}')",
                    EscapeSql(LoginInstance.CompanyCD), EscapeSql(MainObject.PLANTCD), EscapeSql(mainObject.BACD), EscapeSql(mainObject.SALESPOINTCD),
                    EscapeSql(ReportParameters["DOCNOFROM"] as string), EscapeSql(ReportParameters["DOCNOTO"] as string), EscapeSql(ReportParameters["DOCDTFROM"] as string));
                    DAL.DomainObject.Common.service.Mig_UpdateFlagingDocument("OE201014", "STPRINT", "1", where);
                }
                else
                {
                    where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' and TYPE = '{4}' and DOCNO BETWEEN '{5}' and '{6}' AND DOCDATE='{7}')",
                    EscapeSql(LoginInstance.CompanyCD), EscapeSql(MainObject.PLANTCD), EscapeSql(mainObject.BACD), EscapeSql(mainObject.SALESPOINTCD), EscapeSql(mainObject.DOCTYPE),
                    EscapeSql(ReportParameters["DOCNOFROM"] as string), EscapeSql(ReportParameters["DOCNOTO"] as string), EscapeSql(ReportParameters["DOCDTFROM"] as string));
                    DAL.DomainObject.Common.service.Mig_UpdateFlagingDocument("OE201014", "STPRINT", "1", where);
                }

            }

            // The DataSet is returned even when it had fewer than three tables and no flagging
            // ran.
            return dsResult;
        }

        #endregion PrintOnly Function

        #region Events

        /// <summary>
        /// Runs when a field of MainObject changes. result starts as the int 0, which marks that no
        /// lookup ran, either for an unhandled property or a null code; a lookup replaces it with
        /// the first matching row or with null.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DAL.DomainObject.PrintModelGLR02C data = (DAL.DomainObject.PrintModelGLR02C)sender;
            string filter = "";

            filter = "";
            dynamic result = 0;


            switch (e.PropertyName)
            {
                #region PLANTCD

                case "PLANTCD":

                    // The plant lookup is scoped by the login company, not by CurrentPlant.
                    if (data.PLANTCD != null)
                    {
                        filter = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSql(LoginInstance.CompanyCD), EscapeSql(data.PLANTCD));
                        result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, filter, null)).FirstOrDefault();
                    }

                    break;

                #endregion PLANTCD

                case "BACD":
                    #region BACD

                    if (data.BACD != null)
                    {
                        // The business area lookup is scoped by CurrentPlant, which the setters
                        // keep non-null once AdjustDefaultControl has run.
                        filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSql(CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant.PLANTCD), EscapeSql(data.BACD));
                        result = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, filter, null)).FirstOrDefault();
                    }
                    break;
                #endregion BACD

                case "SALESPOINTCD":
                    #region SALESPOINTCD

                    if (data.SALESPOINTCD != null)
                    {
                        // Also scoped by CurrentBA, so the sales point must belong to the selected
                        // plant and business area.
                        filter = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSql(CurrentPlant.COMPANYCD),
                            EscapeSql(CurrentPlant.PLANTCD), EscapeSql(CurrentBA.BACD), EscapeSql(data.SALESPOINTCD));
                        result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, filter, null)).FirstOrDefault();
                    }
                    break;
                #endregion SALESPOINTCD

                case "DOCNFROM":
                    #region DOCNFROM

                    if (data.DOCNFROM != null)
                    {
                        // Checks that the typed start exists under the current company, plant,
                        // business area and sales point; date and type are not part of this check.
                        filter = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' AND DOCNO='{4}')",
                            EscapeSql(LoginInstance.CompanyCD), EscapeSql(MainObject.PLANTCD), EscapeSql(MainObject.BACD), EscapeSql(MainObject.SALESPOINTCD), EscapeSql(MainObject.DOCNFROM));
                        result = ((IList<Mig_OE201014_DOCNO_S_Result>)LookupDocNoProcessFilter(0, 1, filter, null)).FirstOrDefault();
                    }
                    break;
                #endregion DOCNFROM

                case "DOCNOTO":
                    #region DOCNOTO

                    if (data.DOCNOTO != null)
                    {
                        filter = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' AND DOCNO='{4}')",
                            EscapeSql(LoginInstance.CompanyCD), EscapeSql(MainObject.PLANTCD), EscapeSql(MainObject.BACD), EscapeSql(MainObject.SALESPOINTCD), EscapeSql(MainObject.DOCNOTO));
                        result = ((IList<Mig_OE201014_DOCNO_S_Result>)LookupDocNoProcessFilter(0, 1, filter, null)).FirstOrDefault();
                    }
                    break;
                    #endregion DOCNOTO
            }
            // A null here means a lookup ran and found nothing; the message depends on which field
            // was typed.
            if (result == null)
            {
                if (e.PropertyName == "DOCNFROM" || e.PropertyName == "DOCNOTO")
                {
                    ValidationMessage = "Document Number not found";
                }
                else
                {
                    ValidationMessage = "Data Not Found";
                }
            }

            if (!(result is int))
            {
                // The handler is detached while Current* is assigned, because those setters write
                // codes back into MainObject. Each setter also reattaches the handler itself, so
                // the handler is live again before this method re-adds it once more at
                // the end.
                MainObject.RemoveEventHandlerPropertyChanged();

                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        // Going through the setter copies the codes back and runs the reset
                        // cascade; a null result makes the setter store an empty item and set the
                        // typed code back to null.
                        CurrentPlant = result;
                        break;
                    case "BACD":
                        CurrentBA = result;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = result;
                        break;
                    case "DOCNFROM":
                        // The start is stored in the field directly, skipping its setter, and the
                        // same item goes to CurrentDocNoTo so the end follows the typed start.
                        // When the lookup failed both are null, CurrentDocNoTo clears DOCNOTO, and
                        // DOCNFROM keeps the typed text.
                        currentDocNoFrom = result;
                        CurrentDocNoTo = currentDocNoFrom;
                        break;
                    case "DOCNOTO":
                        // A found end writes its DOCNO text to DOCNOTO; a missing one clears
                        // DOCNOTO.
                        CurrentDocNoTo = result;
                        break;
                }
                MainObject.AddEventHandlerPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(MainObject_PropertyChanged));
            }
        }

        #endregion Events


        #endregion Public Methods

    }
}
