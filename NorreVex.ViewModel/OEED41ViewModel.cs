/*
 * Drives a print screen for a delivery expense report. It keeps a PrintModelOEED41 of filter
 * values (company, plant, business area, sales point, date range and report type) and turns it
 * into report parameters, formula fields and a dataset. Plant, business area and sales point form
 * a chain in which changing one level resets the levels below it, and each setter copies its codes
 * into MainObject while the model's change handler is detached. When a code is typed into
 * MainObject, MainObject_PropertyChanged looks it up through the service and assigns the matching
 * row, or null, back to the chain. AdjustDefaultControl must run before any hierarchy setter,
 * since the setters dereference MainObject and the constructor leaves it unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;
using WPF.Common;
using System.Data;
using System.ComponentModel;

namespace NorreVex.ViewModel
{
    public class OEED41ViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Also read directly as mainObject in PopulateFormulaFields; both names reach the same
        /// instance.
        /// </summary>
        private PrintModelOEED41 mainObject;
        public PrintModelOEED41 MainObject
        {
            get { return mainObject; }
            // Replacing the model does not attach MainObject_PropertyChanged to the new instance;
            // AdjustDefaultControl attaches it after creating one.
            set
            {
                mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }
        
        #region hierarchy properties

        private Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                // The check compares against the field's old value, so the business area is reset
                // only when Utility.CheckIsEqual reports a different plant. The reset cascades,
                // because the new empty business area in turn resets the stock point.
                if (!Utility.CheckIsEqual(currentPlant, value))
                {
                    CurrentBusinessArea = new Mig_SY102010_S_Result();
                }
                currentPlant = value;

                // The handler is detached while codes are written, otherwise each write would run
                // MainObject_PropertyChanged, whose lookup would assign CurrentPlant again from
                // inside this setter.
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant, as a failed lookup assigns, clears both codes in the model.
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        private Mig_SY102010_S_Result currentBusinessArea;
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return currentBusinessArea; }
            set
            {
                // A change resets the stock point to a new empty row, which in turn rewrites the
                // model's codes through AdjustDefaultInputState.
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

        private Mig_SY103010_S_Result currentStockPoint;
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return currentStockPoint; }
            set
            {
                if (!Utility.CheckIsEqual(currentStockPoint, value))
                {
                    // This runs before currentStockPoint is updated, so in Default state it
                    // rewrites the model codes from the chain with the old stock point code. The
                    // lines below then overwrite SALESPOINTCD with the new value.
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
        #endregion
        #endregion

        /// <summary>
        /// Starts with the report file for TYPE "1", the type AdjustDefaultControl later sets;
        /// MainObject stays unset here.
        /// </summary>
        public OEED41ViewModel()
        {
            GroupReport = GroupReport.RP_DELIVERY_EXPENSES;
            ReportFileName = "rptOEED41_Vehicle_Brand.rpt";
            ReportParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Resets the screen to its Default state. Only the input controls are enabled, and a fresh
        /// model gets the active profile's period as its date range and TYPE "1". The hierarchy is
        /// then seeded from the login.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Default;
            ValidationMessage = "";

            #region configuration of edit button and delete button
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            #endregion

            #region configuration of editable control
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            #endregion

            MainObject = new PrintModelOEED41();
            MainObject.DATEFROM = LoginInstance.activeProfile.PERSTART;
            MainObject.DATETO = LoginInstance.activeProfile.PEREND;
            MainObject.TYPE = "1";
            SetReportFile();

            AdjustHierarchy();

            // The handler is detached and attached again after all seeding writes, so later edits
            // to the model's codes trigger lookups.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Only clears ValidationMessage; no state changes any control here.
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
                case StateForm.Delete:
                    break;
                case StateForm.Default:
                    break;
                case StateForm.Filter:
                    break;
            }
        }

        /// <summary>
        /// Seeds the three selections from the login in the order plant, business area, stock
        /// point. Each assignment can reset the levels below it, so assigning the plant last could
        /// wipe the lower selections just set.
        /// </summary>
        private void AdjustHierarchy()
        {

            CurrentPlant = new Mig_SY101010_S_Result
            {
                PLANTCD = LoginInstance.PlantCD,
                PLANTNM = LoginInstance.PlantNM,
                COMPANYCD = LoginInstance.CompanyCD
            };
            CurrentBusinessArea = new Mig_SY102010_S_Result
            {
                BACD = LoginInstance.BACD,
                BANM = LoginInstance.BANM
            };
            CurrentStockPoint = new Mig_SY103010_S_Result
            {
                PLANTCD = LoginInstance.PlantCD,
                SALESPOINTCD = LoginInstance.SalesPointCD,
                SALESPOINTNM = LoginInstance.SalesPointNM
            };

            // The login decides which inputs the user may change. With neither isHO nor isCabang
            // set, all four are locked. With isCabang set, only the sales point is open, and this
            // also applies when both flags are set. Otherwise all four are open.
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
        /// In Default state only, copies the codes of the current chain into the model with the
        /// handler detached, writing null for any level that is null. In any other state the model
        /// is left as it is.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.Default)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        #region Lookup
        /// <summary>
        /// Each Count method returns the service's row count for a filter, and each Filter method
        /// passes the paging range, filter and order to the service. MainObject_PropertyChanged
        /// calls the Filter methods with 0 and 1 and casts the object result to an IList of the row
        /// type.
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
        #endregion


        /// <summary>
        /// SetReportFile runs first, so the file name follows the current TYPE even when validation
        /// fails. A missing model, or one that fails its own Validate, blocks printing.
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
            else
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The dictionary is cleared before filling because Dictionary.Add throws on a key already
        /// present, and this method runs on every data fetch. COMPANYCD and PLANTCD are passed as
        /// they are, even when null, while a null BACD or SALESPOINTCD becomes empty text. Both
        /// dates are sent as yyyy-MM-dd text.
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
                ReportParameters.Add("DOCDATE", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                ReportParameters.Add("DOCDATE1", Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Builds the report's header texts from the service's formula row for the active profile's
        /// company and the model's plant, business area and sales point under report code "OEED41".
        /// Only the first row returned is used.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();
            var head = Common.service.MIG_FormulaReport(LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, mainObject.SALESPOINTCD, "OEED41").FirstOrDefault();

            if (head != null)
            {
                FormulaFields.Clear();
                FormulaFields.Add("User", LoginInstance.UserCD);
                FormulaFields.Add("CompanyNM", head.COMPANYNM);
                FormulaFields.Add("Address1", head.ADDRESS1);
                // The MARK, PIC and DEST values are trimmed; a null one is passed as empty text
                // when a head row exists.
                FormulaFields.Add("Mark1", (head.MARK1 ?? "").Trim());
                FormulaFields.Add("Mark2", (head.MARK2 ?? "").Trim());
                FormulaFields.Add("Mark3", (head.MARK3 ?? "").Trim());
                FormulaFields.Add("Mark4", (head.MARK4 ?? "").Trim());
                FormulaFields.Add("Mark5", (head.MARK5 ?? "").Trim());
                FormulaFields.Add("Pic1", (head.PIC1 ?? "").Trim());
                FormulaFields.Add("Pic2", (head.PIC2 ?? "").Trim());
                FormulaFields.Add("Pic3", (head.PIC3 ?? "").Trim());
                FormulaFields.Add("Pic4", (head.PIC4 ?? "").Trim());
                FormulaFields.Add("Pic5", (head.PIC5 ?? "").Trim());
                FormulaFields.Add("Dest1", (head.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (head.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3", (head.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4", (head.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5", (head.DEST5 ?? "").Trim());
                FormulaFields.Add("Header1", head.HEADER1);
                FormulaFields.Add("Header2", head.HEADER2);
            }
            else
            {
                // Without a formula row, only the company name, address and user are set, taken
                // from the login and the active profile.
                FormulaFields.Add("CompanyNM", LoginInstance.CompanyNM);
                FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
                FormulaFields.Add("User", LoginInstance.UserCD);
            }
        }

        /// <summary>
        /// The order matters here. The file name, parameters and formula fields are refreshed from
        /// the model before the query runs, because the query reads ReportParameters. TYPE "1" and
        /// "2" share one stored query and table name, and any other TYPE, including "3", uses the
        /// second pair.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            SetReportFile();
            PopulateReportParameters();
            PopulateFormulaFields();
            if (MainObject.TYPE == "1" || MainObject.TYPE == "2")
            {
                var reportData = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEED41_Expense1", ReportParameters);
                // Only the first table is renamed, so the result must hold at least one table or
                // this indexer throws.
                reportData.Tables[0].TableName = "VIEW_RPT_DELIVERY_EXPENSE1";
                return reportData;
            }
            else
            {
                var reportData = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEED41_Expense2", ReportParameters);
                reportData.Tables[0].TableName = "VIEW_RPT_DELIVERY_EXPENSE2";
                return reportData;
            }
        }

        /// <summary>
        /// Runs when a model property changes. For PLANTCD, BACD or SALESPOINTCD with a non-null
        /// code, it fetches the first matching row and assigns it to the matching Current property.
        /// That property then writes the codes back and resets the lower levels.
        /// </summary>
        void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PrintModelOEED41 model = (PrintModelOEED41)sender;
            string Where = "";
            // Result starts as the int 0 as a marker. It stays an int when some other property
            // changed or the new code is null, and then nothing below runs. A lookup replaces it
            // with either a row or null.
            dynamic Result = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (model.PLANTCD != null)
                    {
                        // Each value passes through EscapeSqlValue because it is placed inside
                        // quoted text in the filter.
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(model.PLANTCD));
                        Result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (model.BACD != null)
                    {
                        // If an earlier plant lookup failed and set CurrentPlant to null, the
                        // filter has no plant and the code is not found.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(model.BACD));
                        Result = ((IList<Mig_SY102010_S_Result>)LookupBusinessAreaProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (model.SALESPOINTCD != null)
                    {
                        // The filter is built from the current plant and business area, so a sales
                        // point is only found under the selected hierarchy. A null
                        // CurrentBusinessArea finds nothing.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSqlValue(model.SALESPOINTCD));
                        Result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
            }
        
            // A non-null code that matches no row leaves Result null. The message is set here, and
            // below the Current property is set to null, which clears the typed code in the model.
            if (Result == null)
            {
                ValidationMessage = "Data Not Found";
            }

            // null is int is false, so both a found row and a failed lookup reach the assignment.
            if (!(Result is int))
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
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted literal, so A'B becomes
        /// A''B. A null stays null, and string.Format then inserts empty text, giving ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Maps TYPE "1", "2" and "3" to their report files; any other value leaves ReportFileName
        /// as it was.
        /// </summary>
        private void SetReportFile()
        {
            switch (MainObject.TYPE)
            {
                case "1":
                    ReportFileName = "rptOEED41_Vehicle_Brand.rpt";
                    break;
                case "2":
                    ReportFileName = "rptOEED41_Brand.rpt";
                    break;
                case "3":
                    ReportFileName = "rptOEED41_Kelurahan.rpt";
                    break;
            }
        }
    }
}
