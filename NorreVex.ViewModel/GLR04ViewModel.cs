/*
 * Backs a report screen that prints the GLR04 report (rptGLR04.rpt, stored procedure sp_GLR04) for
 * a company, plant, business area, sales point and document-number range. Selections flow both
 * ways. Setting a Current* record copies its codes into the PrintModelGLR04 in MainObject. Typing
 * a code into MainObject raises MainObject_PropertyChanged, which looks the code up through
 * Common.service and writes the found record, or null, back to the matching Current* property. A
 * changed plant resets the business area, which resets the sales point, which in the DEFAULT state
 * clears the document range. AdjustDefaultControl must run before any selection is made, because
 * every setter writes into MainObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL.DomainObject;
using WPF.Common;
using System.ComponentModel;
using WPF.Common.MessageView;

namespace NorreVex.ViewModel
{
    public class GLR04ViewModel : ViewModelBase
    {
        #region === PRIVATE VARIABLES ===

        /// <summary>
        /// Print criteria bound to the form; the property setters below and the handler both read
        /// and write it.
        /// </summary>
        private PrintModelGLR04 mainObject;
        /// <summary>
        /// Selected plant record; its PLANTCD and COMPANYCD are mirrored into MainObject.
        /// </summary>
        private Mig_SY101010_S_Result currentPlant;
        private Mig_SY102010_S_Result currentBusinessArea;
        private Mig_SY103010_S_Result currentStockPoint;
        /// <summary>
        /// Records chosen as the lower and upper document numbers of the printed range.
        /// </summary>
        private Mig_OE201011_S_Result _CurrentDOCNOFrom, _CurrentDOCNOTo;

        #endregion === PRIVATE VARIABLES ===

        #region === PROPERTIES ===

        public PrintModelGLR04 MainObject
        {
            get
            {
                return mainObject;
            }
            set
            {
                mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// The change check runs before currentPlant is assigned, so the cascade into
        /// CurrentBusinessArea, CurrentStockPoint and AdjustDefaultInputState still sees the
        /// previous plant. The writes to MainObject after it are what finally stick. A null plant
        /// clears both codes.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get
            {
                return currentPlant;
            }
            set
            {
                if (!Utility.CheckIsEqual(currentPlant, value))
                {
                    CurrentBusinessArea = new Mig_SY102010_S_Result();
                }

                currentPlant = value;
                // The MainObject writes are wrapped in this Remove/Add pair so they are made with
                // MainObject_PropertyChanged taken off and then put back.
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// When Utility.CheckIsEqual reports a change, the sales point is replaced by an empty
        /// record first; that setter may in turn reset the document range. Only BACD is copied into
        /// MainObject.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get
            {
                return currentBusinessArea;
            }
            set
            {

                if (!Utility.CheckIsEqual(currentBusinessArea, value))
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

        /// <summary>
        /// A changed sales point calls AdjustDefaultInputState, which in the DEFAULT state clears
        /// both document bounds. SALESPOINTCD is then written from the new record, or null.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get
            {
                return currentStockPoint;
            }
            set
            {
                if (!Utility.CheckIsEqual(currentStockPoint, value))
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
        /// A record with a DOCNO sets DOCNOFROM and also becomes CurrentDOCNOTo, so picking 1050
        /// gives the range 1050 to 1050 until the upper bound is changed. A non-null record without
        /// DOCNO leaves MainObject untouched. Null is replaced by an empty record, so the getter
        /// does not return null after a null set, and DOCNOFROM is cleared.
        /// </summary>
        public Mig_OE201011_S_Result CurrentDOCNOFrom
        {
            get
            {
                return _CurrentDOCNOFrom;
            }
            set
            {
                _CurrentDOCNOFrom = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentDOCNOFrom != null)
                {
                    if (_CurrentDOCNOFrom.DOCNO != null)
                    {
                        MainObject.DOCNOFROM = _CurrentDOCNOFrom.DOCNO ?? default(decimal);
                        CurrentDOCNOTo = _CurrentDOCNOFrom;
                    }
                }
                else
                {
                    _CurrentDOCNOFrom = new Mig_OE201011_S_Result();
                    MainObject.DOCNOFROM = default(decimal?);
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentDOCNOFrom");
            }
        }

        /// <summary>
        /// Same rules as CurrentDOCNOFrom, except nothing is copied onward. An empty record (DOCNO
        /// null) leaves the current DOCNOTO value as it was.
        /// </summary>
        public Mig_OE201011_S_Result CurrentDOCNOTo
        {
            get
            {
                return _CurrentDOCNOTo;
            }
            set
            {
                _CurrentDOCNOTo = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentDOCNOTo != null)
                {
                    if (_CurrentDOCNOTo.DOCNO != null)
                    {
                        MainObject.DOCNOTO = _CurrentDOCNOTo.DOCNO ?? default(decimal);
                    }
                }
                else
                {
                    _CurrentDOCNOTo = new Mig_OE201011_S_Result();
                    MainObject.DOCNOTO = default(decimal?);
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentDOCNOTo");
            }
        }

        #endregion === PROPERTIES ===

        #region === CONSTRUCTORS ===
        /// <summary>
        /// A non-null ReportParameters is required because PopulateReportParameters does nothing
        /// when it is null.
        /// </summary>
        public GLR04ViewModel()
        {
            GroupReport = GroupReport.OperationalExpense;
            ReportFileName = "rptGLR04.rpt";
            ReportParameters = new Dictionary<string, object>();
        }

        #endregion === CONSTRUCTORS ===

        #region === METHODS ===

        /// <summary>
        /// Resets the form for a fresh print. State is set to DEFAULT first so that the hierarchy
        /// cascade triggered by AdjustHierarchy clears the document range. MainObject must be
        /// created before AdjustHierarchy, because every Current* setter writes into it.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.DEFAULT;
            ValidationMessage = "";

            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            MainObject = new PrintModelGLR04();
            // The document date starts at the active profile's open date.
            MainObject.DOCDATE = LoginInstance.activeProfile.OpenDT;

            AdjustHierarchy();
            // Empty records have DOCNO null, so these two calls leave DOCNOFROM and DOCNOTO unset
            // and do not copy one bound onto the other.
            CurrentDOCNOFrom = new Mig_OE201011_S_Result();
            CurrentDOCNOTo = new Mig_OE201011_S_Result();

            // Re-attaches the change handler once all defaults have been written.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Every state branch is empty, so the only effect is clearing ValidationMessage.
        /// </summary>
        public override void AdjustControl()
        {
            ValidationMessage = "";
            switch (State)
            {
                case StateForm.NEW:
                    break;
                case StateForm.EDIT:
                    break;
                case StateForm.DISPLAY:
                    break;
                case StateForm.DEFAULT:
                    break;
                case StateForm.DELETE:
                    break;
            }
        }


        /// <summary>
        /// Seeds plant, business area and sales point from the logged-in user. It then sets which
        /// of these inputs may be edited. With neither flag set, all four are locked. With
        /// isCabang, only the sales point is editable, and this branch wins even if isHO is also
        /// true. With isHO alone, all four are editable.
        /// </summary>
        private void AdjustHierarchy()
        {
            var PlantObject = new Mig_SY101010_S_Result();
            PlantObject.PLANTCD = LoginInstance.PlantCD;
            PlantObject.PLANTNM = LoginInstance.PlantNM;
            PlantObject.COMPANYCD = LoginInstance.CompanyCD;

            // Each assignment runs the cascading setters, so plant must be set before business
            // area and business area before sales point; otherwise the later resets would
            // overwrite the earlier values.
            CurrentPlant = PlantObject;

            var BusinessAreaObject = new Mig_SY102010_S_Result();
            BusinessAreaObject.BACD = LoginInstance.BACD;
            BusinessAreaObject.BANM = LoginInstance.BANM;

            CurrentBusinessArea = BusinessAreaObject;

            var StockpointObject = new Mig_SY103010_S_Result();
            StockpointObject.PLANTCD = LoginInstance.PlantCD;
            StockpointObject.SALESPOINTCD = LoginInstance.SalesPointCD;
            StockpointObject.SALESPOINTNM = LoginInstance.SalesPointNM;

            CurrentStockPoint = StockpointObject;


            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                this.IsCompanyInputEnabled = false;
                this.IsPlantInputEnabled = false;
                this.IsBusinessAreaInputEnabled = false;
                this.IsSalesPointInputEnabled = false;

            }
            else
            {
                if (LoginInstance.isCabang) // cabang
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
        /// Acts only in the DEFAULT state. It rewrites the four hierarchy codes from the current
        /// selections, then clears both document bounds. Clearing goes through the null branches of
        /// those setters, which install empty records and set the bounds to null. The isHierarchy
        /// argument is not read.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.DEFAULT)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                CurrentDOCNOFrom = null;
                CurrentDOCNOTo = null;
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }


        /// <summary>
        /// The lookup methods come in Count/Filter pairs and pass the Where text, row bounds and
        /// ordering straight to the matching Common.service call. The Filter results are cast by
        /// callers to lists of the matching *_S_Result type.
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


        public int LookupDOCNOProcessCount(string Where)
        {
            return Common.service.Mig_OE201011_C(Where);
        }

        public object LookupDOCNOProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE201011_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Doubles each single quote so a value such as AB'C becomes AB''C inside a quoted literal.
        /// Null stays null, which string.Format renders as an empty string, giving ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region === PRINT ===
        /// <summary>
        /// Fails when MainObject is null or when its own Validate leaves IsValid false; otherwise
        /// printing may proceed.
        /// </summary>
        public override bool IsPrintValid()
        {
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

        protected override void PopulateReportParameters()
        {
            // Clear comes first because Dictionary.Add throws on a key that is already present
            // from an earlier print.
            if (ReportParameters != null)
            {
                ReportParameters.Clear();
                ReportParameters.Add("CompanyCD", MainObject.COMPANYCD);
                ReportParameters.Add("PlantCD", MainObject.PLANTCD);
                // Missing business area and sales point codes are sent as empty strings rather
                // than null.
                ReportParameters.Add("BACD", MainObject.BACD == null ? "" : MainObject.BACD);
                ReportParameters.Add("SalesPointCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                // An unset bound is replaced so that the range stays open on that side. For
                // example, From=1200 with To unset sends DocNo1=1200 and DocNo2=9999999.
                ReportParameters.Add("DocNo1", !MainObject.DOCNOFROM.HasValue ? 0 : MainObject.DOCNOFROM);
                ReportParameters.Add("DocNo2", !MainObject.DOCNOTO.HasValue ? 9999999 : MainObject.DOCNOTO);
                // The date goes to the query as text in yyyy-MM-dd form.
                ReportParameters.Add("DocDate", Convert.ToDateTime(MainObject.DOCDATE).ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Fetches header text for report code GLR04 using the active profile's company code, plus
        /// the plant, business area and sales point from MainObject, and keeps the first row. Mark,
        /// Pic and Dest values become trimmed strings with null turned into "". Header1, Header2,
        /// CompanyNM and Address1 pass through unchanged.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();
            MIG_FormulaReport_Result HeaderInfo = Common.service.MIG_FormulaReport(LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, mainObject.SALESPOINTCD, "GLR04").FirstOrDefault();
            if (HeaderInfo != null)
            {
                FormulaFields.Clear();
                FormulaFields.Add("User", LoginInstance.UserCD);
                FormulaFields.Add("CompanyNM", HeaderInfo.COMPANYNM);
                FormulaFields.Add("Address1", HeaderInfo.ADDRESS1);
                FormulaFields.Add("Mark1", (HeaderInfo.MARK1 ?? "").Trim());
                FormulaFields.Add("Mark2", (HeaderInfo.MARK2 ?? "").Trim());
                FormulaFields.Add("Mark3", (HeaderInfo.MARK3 ?? "").Trim());
                FormulaFields.Add("Mark4", (HeaderInfo.MARK4 ?? "").Trim());
                FormulaFields.Add("Mark5", (HeaderInfo.MARK5 ?? "").Trim());
                FormulaFields.Add("Pic1", (HeaderInfo.PIC1 ?? "").Trim());
                FormulaFields.Add("Pic2", (HeaderInfo.PIC2 ?? "").Trim());
                FormulaFields.Add("Pic3", (HeaderInfo.PIC3 ?? "").Trim());
                FormulaFields.Add("Pic4", (HeaderInfo.PIC4 ?? "").Trim());
                FormulaFields.Add("Pic5", (HeaderInfo.PIC5 ?? "").Trim());
                FormulaFields.Add("Dest1", (HeaderInfo.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (HeaderInfo.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3", (HeaderInfo.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4", (HeaderInfo.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5", (HeaderInfo.DEST5 ?? "").Trim());
                FormulaFields.Add("Header1", HeaderInfo.HEADER1);
                FormulaFields.Add("Header2", HeaderInfo.HEADER2);
            }
            else
            {
                FormulaFields.Add("CompanyNM", LoginInstance.CompanyNM);
                FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
                FormulaFields.Add("User", LoginInstance.UserCD);
            }

        }

        /// <summary>
        /// Parameters must be filled before the query runs, since the same ReportParameters
        /// dictionary is passed to sp_GLR04 along with the login's isSettingChanged flag.
        /// </summary>
        public override DataTable GetReportNativeDataSource()
        {
            ValidationMessage = "";
            PopulateReportParameters();
            PopulateFormulaFields();
            return Common.service.ExecuteSQLReport(LoginInstance.isSettingChanged,"sp_GLR04", ReportParameters);
        }

        #endregion === PRINT ===
        
        #endregion === METHODS ===

        #region === EVENT HANDLER ===

        /// <summary>
        /// Validates a code typed into MainObject by looking it up with a Where clause built from
        /// the current hierarchy. For example, PLANTCD "P1" under company "C1" gives CompanyCD =
        /// 'C1' and PLANTCD = 'P1'. The lookup asks for rows 0 to 1 and keeps the first record.
        /// That record, or null when nothing matches, is then assigned to the matching Current*
        /// property, whose setter rewrites MainObject.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PrintModelGLR04 model = (PrintModelGLR04)sender;
            string Where = "";
            // Result starts as the int 0 to mark that no lookup was made. This covers a property
            // outside the switch or a code set to null; the later "is int" test then skips the
            // write-back.
            dynamic Result = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (model.PLANTCD != null)
                    {
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(model.PLANTCD));
                        Result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (model.BACD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(model.BACD));
                        Result = ((IList<Mig_SY102010_S_Result>)LookupBusinessAreaProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (model.SALESPOINTCD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSqlValue(model.SALESPOINTCD));
                        Result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "DOCNOFROM":
                    if (model.DOCNOFROM != null)
                    {
                        // The document number is formatted directly without EscapeSqlValue, so
                        // 1050 becomes DOCNO = '1050'.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and DOCNO = '{4}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSqlValue(CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD), model.DOCNOFROM);
                        Result = ((IList<Mig_OE201011_S_Result>)LookupDOCNOProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "DOCNOTO":
                    if (model.DOCNOTO != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and DOCNO = '{4}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSqlValue(CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD), model.DOCNOTO);
                        Result = ((IList<Mig_OE201011_S_Result>)LookupDOCNOProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                default:
                    break;
            }
            // A lookup that returns null sets the message but still falls through to the
            // write-back. The Current* property then becomes null, and its setter clears the code
            // or bound.
            if (Result == null)
            {
                ValidationMessage = "Data Not Found";
            }
            // A null result also passes this test, because null is not an int, so a failed lookup
            // clears the selection.
            if (Result is int == false)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        CurrentPlant = (Mig_SY101010_S_Result)Result;
                        break;
                    case "BACD":
                        CurrentBusinessArea = (Mig_SY102010_S_Result)Result;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = (Mig_SY103010_S_Result)Result;
                        break;
                    case "DOCNOFROM":
                        // When no record is found, CurrentDOCNOFrom becomes an empty record and
                        // the next line copies that empty record to CurrentDOCNOTo. This leaves
                        // DOCNOTO unchanged. A found record is copied to both bounds, as the
                        // setter already does.
                        CurrentDOCNOFrom = (Mig_OE201011_S_Result)Result;
                        CurrentDOCNOTo = CurrentDOCNOFrom;
                        break;
                    case "DOCNOTO":
                        CurrentDOCNOTo = (Mig_OE201011_S_Result)Result;
                        break;
                    default:
                        break;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }
        #endregion === EVENT HANDLER ===
    }
}
