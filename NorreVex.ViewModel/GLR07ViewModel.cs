/*
 * Runs a report print screen: it holds a PrintModelGLR07 of filter values, keeps a plant,
 * business-area and stock-point selection chain in step with that model's codes, and turns the
 * model into stored-procedure parameters and report formula fields. Setting a new plant replaces
 * the business area, and a new business area replaces the stock point, so the chain cascades
 * downward. Each Current setter copies its codes into the model between
 * RemoveEventHandlerPropertyChanged and AddEventHandlerPropertyChanged. When a code on the model
 * changes, MainObject_PropertyChanged looks the code up through the service and assigns the record
 * it finds, or null, back to the matching Current property. AdjustDefaultControl must run before
 * any Current setter or SetReportFile, since they all dereference MainObject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class GLR07ViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until AdjustDefaultControl creates the model, and every Current setter writes
        /// through it.
        /// </summary>
        private PrintModelGLR07 mainObject = null;
        private Mig_SY101010_S_Result currentPlant = null;
        private Mig_SY102010_S_Result currentBusinessArea = null;
        private Mig_SY103010_S_Result currentStockPoint = null;

        public PrintModelGLR07 MainObject
        {
            get { return mainObject; }
            set
            {
                mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// Assigning a plant that differs from the current one first replaces CurrentBusinessArea
        /// with a newly constructed record. That setter in turn replaces CurrentStockPoint, so a
        /// plant change rewrites BACD and SALESPOINTCD on the model before PLANTCD is written.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                if (Utility.CheckIsEqual(currentPlant, value) == false)
                {
                    CurrentBusinessArea = new Mig_SY102010_S_Result();
                }

                currentPlant = value;
                // The codes are written only after this detach, and the handler is reattached
                // below, so copying them does not start another lookup. The reattach also runs
                // when the value is unchanged.
                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant clears both codes rather than leaving the previous plant's
                    // values on the model.
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return currentBusinessArea; }
            set
            {
                // This is the same cascade one level down: a changed business area makes
                // CurrentStockPoint a newly constructed record.
                if (Utility.CheckIsEqual(currentBusinessArea, value) == false)
                {
                    CurrentStockPoint = new Mig_SY103010_S_Result();
                }

                currentBusinessArea = value;
                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentBusinessArea != null)
                {
                    MainObject.BACD = currentBusinessArea.BACD;
                }
                else
                {
                    MainObject.BACD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentBusinessArea");
            }
        }

        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return currentStockPoint; }
            set
            {
                if (Utility.CheckIsEqual(currentStockPoint, value) == false)
                {
                    AdjustDefaultInputState(true);
                }

                currentStockPoint = value;
                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentStockPoint != null)
                {
                    MainObject.SALESPOINTCD = currentStockPoint.SALESPOINTCD;
                }
                else
                {
                    MainObject.SALESPOINTCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// Starts with the summary report file. ReportParameters is created here because
        /// PopulateReportParameters does nothing when it is null.
        /// </summary>
        public GLR07ViewModel()
        {
            this.GroupReport = GroupReport.OPERATIONAL_EXPENSES_REPORTS;
            this.ReportFileName = "rptGLR07_Sum.rpt";
            this.ReportParameters = new Dictionary<string, object>();
            this.TCODEType = TCODEType.TCODE03;
        }

        /// <summary>
        /// Resets the screen for a new print: it locks the record buttons, builds a fresh model
        /// whose dates default to the profile's open date and whose TYPE is "S", and then seeds the
        /// plant, business area and stock point from the login. The model must exist before
        /// SetReportFile and AdjustHierarchy, since both read or write it.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Normal;
            this.ValidationMessage = "";
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            MainObject = new PrintModelGLR07();
            MainObject.DATEFROM = LoginInstance.activeProfile.OpenDT;
            MainObject.DATETO = LoginInstance.activeProfile.OpenDT;
            MainObject.TYPE = "S";

            SetReportFile();
            AdjustHierarchy();
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Only clears the validation message; every state case is empty.
        /// </summary>
        public override void AdjustControl()
        {
            ValidationMessage = "";

            switch (State)
            {
                case StateForm.New:
                    break;
                case StateForm.Edit:
                    break;
                case StateForm.List:
                    break;
                case StateForm.Normal:
                    break;
                case StateForm.Print:
                    break;
            }
        }

        /// <summary>
        /// The order of these assignments matters. Each higher-level setter replaces the levels
        /// below it when its value changes, so setting the stock point before the plant would let
        /// the plant's cascade overwrite it.
        /// </summary>
        private void AdjustHierarchy()
        {
            CurrentPlant = new Mig_SY101010_S_Result() { PLANTCD = LoginInstance.PlantCD, PLANTNM = LoginInstance.PlantNM, COMPANYCD = LoginInstance.CompanyCD };
            CurrentBusinessArea = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            CurrentStockPoint = new Mig_SY103010_S_Result() { PLANTCD = LoginInstance.PlantCD, SALESPOINTCD = LoginInstance.SalesPointCD, SALESPOINTNM = LoginInstance.SalesPointNM };

            // A user who is neither isHO nor isCabang gets every input locked. A isCabang user may
            // change only the sales point, and an isHO user may change all four. When both flags
            // are set, the isCabang branch wins.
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
                    IsCompanyInputEnabled = false;
                    IsPlantInputEnabled = false;
                    IsBusinessAreaInputEnabled = false;
                    IsSalesPointInputEnabled = true;
                }
                else
                {
                    IsCompanyInputEnabled = true;
                    IsPlantInputEnabled = true;
                    IsBusinessAreaInputEnabled = true;
                    IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Acts only in Normal state. There it rebuilds all four codes on the model from the
        /// current selections, writing null for any level that is unselected.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.Normal)
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// Each lookup pair returns a row count or one page of rows for a raw filter string. The
        /// callers below build that string and request rows 0 to 1 to get a single match.
        /// </summary>
        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }

        public Object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupBusinessAreaProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }

        public Object LookupBusinessAreaProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupStockPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }

        public Object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Refreshes the report file first, so a TYPE changed since the last call picks the
        /// matching layout. A null or invalid model blocks printing.
        /// </summary>
        public override bool IsPrintValid()
        {
            SetReportFile();

            if (MainObject != null)
            {
                MainObject.Validate();
                if (!MainObject.IsValid) { return false; }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The parameters are cleared and rebuilt on every call. A null BACD or SALESPOINTCD is
        /// sent as an empty string, while COMPANYCD and PLANTCD are passed through unchanged. Dates
        /// go out as yyyy-MM-dd text; a null date converts to DateTime.MinValue's text. STATUS
        /// carries TYPE, which is "S" or "D".
        /// </summary>
        protected override void PopulateReportParameters()
        {
            if (ReportParameters != null)
            {
                ReportParameters.Clear();

                ReportParameters.Add("COMPANYCD", MainObject.COMPANYCD);
                ReportParameters.Add("PLANTCD", MainObject.PLANTCD);
                ReportParameters.Add("BACD", MainObject.BACD == null ? "" : MainObject.BACD);
                ReportParameters.Add("SALESPOINTCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                ReportParameters.Add("DATEFROM", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                ReportParameters.Add("DATETO", Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd"));
                ReportParameters.Add("STATUS", MainObject.TYPE);
            }
        }

        /// <summary>
        /// Fetches the letterhead and signature row for the active profile's company and the
        /// model's plant, business area and sales point, and keeps only the first row. The fallback
        /// branch adds to the collection without clearing it, so the Clear at the top is what stops
        /// stale fields carrying over from an earlier print.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();
            var firstMigFormulaReport = Common.service.MIG_FormulaReport(
                    LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, mainObject.SALESPOINTCD, "GLR07").FirstOrDefault();

            if (firstMigFormulaReport != null)
            {
                FormulaFields.Clear();
                FormulaFields.Add("User", LoginInstance.UserCD);

                FormulaFields.Add("CompanyNM", firstMigFormulaReport.COMPANYNM);
                FormulaFields.Add("Address1", firstMigFormulaReport.ADDRESS1);
                // A MARK, PIC or DEST column that comes back null is trimmed as empty text.
                FormulaFields.Add("Mark1", (firstMigFormulaReport.MARK1 ?? "").Trim());
                FormulaFields.Add("Mark2", (firstMigFormulaReport.MARK2 ?? "").Trim());
                FormulaFields.Add("Mark3", (firstMigFormulaReport.MARK3 ?? "").Trim());
                FormulaFields.Add("Mark4", (firstMigFormulaReport.MARK4 ?? "").Trim());
                FormulaFields.Add("Mark5", (firstMigFormulaReport.MARK5 ?? "").Trim());
                FormulaFields.Add("Pic1", (firstMigFormulaReport.PIC1 ?? "").Trim());
                FormulaFields.Add("Pic2", (firstMigFormulaReport.PIC2 ?? "").Trim());
                FormulaFields.Add("Pic3", (firstMigFormulaReport.PIC3 ?? "").Trim());
                FormulaFields.Add("Pic4", (firstMigFormulaReport.PIC4 ?? "").Trim());
                FormulaFields.Add("Pic5", (firstMigFormulaReport.PIC5 ?? "").Trim());
                FormulaFields.Add("Dest1", (firstMigFormulaReport.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (firstMigFormulaReport.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3", (firstMigFormulaReport.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4", (firstMigFormulaReport.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5", (firstMigFormulaReport.DEST5 ?? "").Trim());
                // Unlike the MARK, PIC and DEST columns, the headers are passed untrimmed and may
                // be null.
                FormulaFields.Add("Header1", firstMigFormulaReport.HEADER1);
                FormulaFields.Add("Header2", firstMigFormulaReport.HEADER2);
            }
            else
            {//Company Name
                FormulaFields.Add("CompanyNM", LoginInstance.CompanyNM);
                FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
                FormulaFields.Add("User", LoginInstance.UserCD);
            }
        }

        /// <summary>
        /// Parameters must be filled before the call, because ExecuteSQLReport reads
        /// ReportParameters directly. FormulaFields is filled at the same time for the report
        /// layout.
        /// </summary>
        public override DataTable GetReportNativeDataSource()
        {
            ValidationMessage = "";

            PopulateReportParameters();
            PopulateFormulaFields();

            return Common.service.ExecuteSQLReport(LoginInstance.isSettingChanged,"SPGLR07", ReportParameters);
        }

        /// <summary>
        /// Doubles single quotes so a code can sit inside a quoted SQL literal: for example, O'B
        /// becomes O''B. Null stays null, and string.Format renders null as empty text, so '{0}'
        /// becomes ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Handles a code typed into the model. For example, if PLANTCD becomes P1 and the login
        /// company is C1, the filter is CompanyCD = 'C1' and PLANTCD = 'P1'. A found record is
        /// assigned to CurrentPlant, whose setter writes the record's codes back onto the model
        /// and, if the plant differs, resets the lower levels.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = (PrintModelGLR07)sender;
            string CurrentWhere = string.Empty;
            // The int 0 acts as a sentinel meaning that no lookup ran, either because the property
            // is not one of the three codes or because its new value is null. In that case nothing
            // is reassigned.
            dynamic currentLookupData = 0;

            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (model.PLANTCD != null)
                    {
                        // The plant filter takes the company from the login rather than from
                        // CurrentPlant, unlike the two filters below.
                        CurrentWhere = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(model.PLANTCD));
                        currentLookupData = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, CurrentWhere, null)).FirstOrDefault();
                    }
                    break;

                case "BACD":
                    if (model.BACD != null)
                    {
                        // The business-area lookup is filtered by the selected plant's company and
                        // plant; with no plant selected it finds nothing.
                        CurrentWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')",
                                                        EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(model.BACD));
                        currentLookupData = ((IList<Mig_SY102010_S_Result>)LookupBusinessAreaProcessFilter(0, 1, CurrentWhere, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (model.SALESPOINTCD != null)
                    {
                        // The codes of CurrentPlant and CurrentBusinessArea form part of the
                        // filter; with either one unselected the lookup finds nothing.
                        CurrentWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')",
                                                        EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSqlValue(model.SALESPOINTCD));
                        currentLookupData = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, CurrentWhere, null)).FirstOrDefault();
                    }
                    break;
                default:
                    break;
            }

            // A lookup that ran but matched no row leaves null, which is reported here.
            if (currentLookupData == null)
            {
                this.ValidationMessage = "Data Not Found";
            }

            // This check is true for null as well as for a record. So an unmatched code sets the
            // Current property to null, and its setter then clears the code on the model.
            if (currentLookupData is int != true)
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        // currentLookupData is dynamic, so it is converted at run time. The cast
                        // in the matching case above guarantees it already has this property's
                        // type.
                        CurrentPlant = currentLookupData;
                        break;

                    case "BACD":
                        CurrentBusinessArea = currentLookupData;
                        break;

                    case "SALESPOINTCD":
                        CurrentStockPoint = currentLookupData;
                        break;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// A TYPE other than "S" or "D" keeps whatever report file was set before.
        /// </summary>
        private void SetReportFile()
        {
            switch (MainObject.TYPE)
            {
                case "S":
                    this.ReportFileName = "rptGLR07_Sum.rpt";
                    break;

                case "D":
                    this.ReportFileName = "rptGLR07_Dtl.rpt";
                    break;
            }
        }
    }
}
