/*
 * Drives a print screen that runs the OEED45 summary or detail report over a plant, business area,
 * sales point, date range and vehicle range. AdjustDefaultControl must run first, because it
 * creates the PrintModelOEED45 that every Current* setter writes into and then fills the
 * selections from the login. When a code changes on that model, MainObject_PropertyChanged looks
 * up the matching row and assigns it to a Current* property. That setter writes the codes back
 * with the handler detached, so the write does not start another lookup. At print time the model's
 * values become stored-procedure parameters and report formula fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;
using System.Data;
using System.ComponentModel;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// ReportParameters, FormulaFields, ReportFileName, State and the Is*Enabled flags come from
    /// ViewModelBase; this class fills them from MainObject and the login.
    /// </summary>
    public class OEED45ViewModel : WPF.Common.ViewModelBase
    {
        /// <summary>
        /// Holds the codes and dates the report runs on. It is null until AdjustDefaultControl, so
        /// setting any Current* property before then fails on its first MainObject call.
        /// </summary>
        private PrintModelOEED45 mainObject;

        /// <summary>
        /// The Current* fields hold the chosen lookup rows. Their setters replace a null value with
        /// an empty row object, so after any set they are not null.
        /// </summary>
        private Mig_SY101010_S_Result currentPlant;
        private Mig_SY102010_S_Result currentBA;
        private Mig_SY103010_S_Result currentStockPoint;
        private Mig_IN002020_S_Result currentVehicleFrom;
        private Mig_IN002020_S_Result currentVehicleTo;

        
        /// <summary>
        /// Overwritten from the active profile in AdjustDefaultControl.
        /// </summary>
        private DateTime openDate = DateTime.Now;

        private string Query = "";

        /// <summary>
        /// ReportParameters is created here because PopulateReportParameters only fills it when it
        /// is not null. The default file name matches the "S" report type that AdjustDefaultControl
        /// sets.
        /// </summary>
        public OEED45ViewModel()
        {
            GroupReport = GroupReport.Pdd;
            ReportParameters = new Dictionary<string, object>();
            
            ReportFileName = "rptOEED45Sum.rpt";
        }

        public PrintModelOEED45 MainObject
        {
            get { return mainObject; }
            set
            {
                mainObject = value;

                NotifyPropertyChanged("MainObject");
            }
        }
        public DateTime OpenDate
        {
            get { return openDate; }
            set
            {
                openDate = value;
                NotifyPropertyChanged("OpenDate");
            }
        }

        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                // When Utility.CheckIsEqual reports a different plant, CurrentBA is reset to an
                // empty row. That setter in turn resets CurrentStockPoint, so a plant change
                // clears both lower levels before the new plant is stored.
                if (!Utility.CheckIsEqual(currentPlant, value))
                {
                    CurrentBA = new Mig_SY102010_S_Result();
                }

                currentPlant = value;

                // The handler is detached while the codes are written, so these assignments do not
                // trigger MainObject_PropertyChanged, which would look the plant up again and call
                // this setter.
                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD; 
                }
                else
                {
                    // A null plant is stored as an empty row and clears both the plant and company
                    // codes on the model.
                    currentPlant = new Mig_SY101010_S_Result();
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return currentBA; }
            set
            {
                // Same cascade one level down: a changed business area resets the sales point to
                // an empty row, and the stock point setter then runs AdjustDefaultInputState.
                if (!Utility.CheckIsEqual(currentBA, value))
                    CurrentStockPoint = new Mig_SY103010_S_Result();

                currentBA = value;

                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentBA != null)
                    MainObject.BACD = currentBA.BACD;
                else
                {
                    currentBA = new Mig_SY102010_S_Result();
                    MainObject.BACD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentBA");
            }
        }
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return currentStockPoint; }
            set
            {
                // AdjustDefaultInputState runs before the assignment below. In the New state it
                // therefore copies the old sales point code, and the lines after it then overwrite
                // SALESPOINTCD with the new one or null.
                if (!Utility.CheckIsEqual(currentStockPoint, value))
                    AdjustDefaultInputState();

                currentStockPoint = value;
                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentStockPoint != null)
                    MainObject.SALESPOINTCD = currentStockPoint.SALESPOINTCD;
                else
                {
                    currentStockPoint = new Mig_SY103010_S_Result();
                    MainObject.SALESPOINTCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentStockPoint");
            }
        }
        public Mig_IN002020_S_Result CurrentVehicleFrom
        {
            get { return currentVehicleFrom; }
            set
            {
                currentVehicleFrom = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentVehicleFrom != null)
                {
                    MainObject.VEHICLEFROM = currentVehicleFrom.VEHINO;
                    // Picking a start vehicle when no end vehicle is set fills the end with the
                    // same code, so the range covers that one vehicle. An end vehicle that is
                    // already set is kept.
                    if (MainObject.VEHICLETO == null)
                    {
                        MainObject.VEHICLETO = MainObject.VEHICLEFROM;
                    }
                }
                else
                {
                    // A null selection leaves MainObject.VEHICLEFROM unchanged; only the stored
                    // row is replaced.
                    currentVehicleFrom = new Mig_IN002020_S_Result();
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentVehicleFrom");
            }
        }
        public Mig_IN002020_S_Result CurrentVehicleTo
        {
            get { return currentVehicleTo; }
            set
            {
                currentVehicleTo = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentVehicleTo != null)
                {
                    MainObject.VEHICLETO = currentVehicleTo.VEHINO;
                }
                else
                {
                    // As with the start vehicle, a null end selection keeps the model's VEHICLETO.
                    currentVehicleTo = new Mig_IN002020_S_Result();
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentVehicleTo");
            }
        }

        #region hierarchy

        /// <summary>
        /// Each lookup has a count method and a page method that pass the filter text and row
        /// bounds straight to the service. MainObject_PropertyChanged uses the page methods with
        /// rows 0 to 1 to fetch a single match.
        /// </summary>
        public int LookupPlantProcessCount(string where)
        {
            return DAL.DomainObject.Common.service.Mig_SY101010_C(where);
        }
        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY101010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupBAProcessCount(string where)
        {
            return DAL.DomainObject.Common.service.Mig_SY102010_C(where);
        }
        public object LookupBAProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY102010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupStockPointProcessCount(string where)
        {
            return DAL.DomainObject.Common.service.Mig_SY103010_C(where);
        }
        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY103010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupVehicleProcessCount(string where)
        {
            return DAL.DomainObject.Common.service.Mig_IN002020_C(where);
        }
        public object LookupVehicleProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_IN002020_S(RowStart, RowFinish, where, OrderBy);
        }

        #endregion

        /// <summary>
        /// Resets the screen: toolbar actions are turned off while inputs stay enabled. Order
        /// matters here. MainObject must exist before AdjustHierarchy runs the Current* setters,
        /// and REPORTTYPE must be set before SetReportFile reads it.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            OpenDate = LoginInstance.activeProfile.OpenDT;
            State = StateForm.Default;

            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            
            MainObject = new PrintModelOEED45();
            // Both ends of the date range start on the profile's open date, so a default run
            // covers one day.
            MainObject.DATEFROM = OpenDate;
            MainObject.DATETO = OpenDate;
            MainObject.REPORTTYPE = "S";

            AdjustHierarchy();
            SetReportFile();

            // The vehicle selections start as empty rows, and the setters copy their VEHINO into
            // the model.
            CurrentVehicleFrom = new Mig_IN002020_S_Result();
            CurrentVehicleTo = new Mig_IN002020_S_Result();

            // Leaves MainObject_PropertyChanged attached once the defaults are written, so later
            // edits to the model trigger lookups.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Clears ValidationMessage; no state has any further handling.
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
                case StateForm.Detail:
                    break;
                case StateForm.Default:
                    break;
                case StateForm.Delete:
                    break;
            }
        }

        /// <summary>
        /// Fills the hierarchy from the login and sets which levels may be edited. A login that is
        /// neither isHO nor isCabang gets all four inputs locked. An isCabang login may change only
        /// the sales point, even if isHO is also true. An isHO-only login may change all four.
        /// </summary>
        private void AdjustHierarchy()
        {
            // The three assignments must run top-down. The plant setter resets the business area
            // and the business area setter resets the stock point, so in any other order a later
            // assignment would clear an earlier one.
            CurrentPlant = new Mig_SY101010_S_Result() { PLANTCD = LoginInstance.PlantCD, PLANTNM = LoginInstance.PlantNM, COMPANYCD = LoginInstance.CompanyCD };
            CurrentBA = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            CurrentStockPoint = new Mig_SY103010_S_Result() { PLANTCD = LoginInstance.PlantCD, SALESPOINTCD = LoginInstance.SalesPointCD, SALESPOINTNM = LoginInstance.SalesPointNM };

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
        /// Only in the New state does it copy the four hierarchy codes from the current selections
        /// into the model, with the handler detached so that no lookups run.
        /// </summary>
        private void AdjustDefaultInputState()
        {
            if (State == StateForm.New)
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                // COMPANYCD is filled from CurrentPlant.COMPANYCD here, as the plant setter does.
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// The report file name is refreshed first, so it follows REPORTTYPE even when validation
        /// fails. A missing model, or one whose Validate leaves IsValid false, blocks printing.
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
        /// The header comes from the first formula row for the active profile's company, the
        /// model's plant, business area and sales point, and the report code "OEED45". When no row
        /// exists, only the company name, address and user are filled, from the login. The two
        /// vehicle codes are added in both cases.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();

            var formula = DAL.DomainObject.Common.service.MIG_FormulaReport(LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, MainObject.SALESPOINTCD, "OEED45").FirstOrDefault();

            if (formula != null)
            {
                FormulaFields.Clear();

                FormulaFields.Add("User", LoginInstance.UserCD);

                FormulaFields.Add("CompanyNM", formula.COMPANYNM);
                FormulaFields.Add("Address1", formula.ADDRESS1);
                // A null field in the row is trimmed as empty text, so the header also builds when
                // the row leaves some of them unset.
                FormulaFields.Add("Mark1", (formula.MARK1 ?? "").Trim());
                FormulaFields.Add("Mark2", (formula.MARK2 ?? "").Trim());
                FormulaFields.Add("Mark3", (formula.MARK3 ?? "").Trim());
                FormulaFields.Add("Mark4", (formula.MARK4 ?? "").Trim());
                FormulaFields.Add("Mark5", (formula.MARK5 ?? "").Trim());
                FormulaFields.Add("Pic1", (formula.PIC1 ?? "").Trim());
                FormulaFields.Add("Pic2", (formula.PIC2 ?? "").Trim());
                FormulaFields.Add("Pic3", (formula.PIC3 ?? "").Trim());
                FormulaFields.Add("Pic4", (formula.PIC4 ?? "").Trim());
                FormulaFields.Add("Pic5", (formula.PIC5 ?? "").Trim());
                FormulaFields.Add("Dest1",(formula.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (formula.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3",(formula.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4",(formula.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5",(formula.DEST5 ?? "").Trim());
                // The header lines are passed as returned, without the null-to-empty trimming used
                // for the marks, pics and destinations.
                FormulaFields.Add("Header1", formula.HEADER1);
                FormulaFields.Add("Header2", formula.HEADER2);
            }
            else
            {
                FormulaFields.Add("CompanyNM", LoginInstance.CompanyNM);
                FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
                FormulaFields.Add("User", LoginInstance.UserCD);
            }

            FormulaFields.Add("Vehichle1", MainObject.VEHICLEFROM);
            FormulaFields.Add("Vehichle2", MainObject.VEHICLETO);
        }
        /// <summary>
        /// Parameters and formula fields are rebuilt from MainObject on each call before the stored
        /// procedure runs, so the data reflects the model's current values. SP_OEED45Summary is
        /// called for both report types; only the report file differs.
        /// </summary>
        public override DataTable GetReportNativeDataSource()
        {
            ValidationMessage = "";
            PopulateReportParameters();
            PopulateFormulaFields();

            return DAL.DomainObject.Common.service.ExecuteSQLReport(LoginInstance.isSettingChanged, "SP_OEED45Summary", ReportParameters);
        }

        /// <summary>
        /// A null code is sent as an empty string, and a null end vehicle as "ZZZZZZ". Dates are
        /// sent as yyyy-MM-dd text, and a null date object becomes DateTime.MinValue under
        /// Convert.ToDateTime, giving 0001-01-01.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            if (ReportParameters != null)
            {
                ReportParameters.Clear();
                ReportParameters.Add("COMPANYCD", MainObject.COMPANYCD == null ? "" : MainObject.COMPANYCD);
                ReportParameters.Add("PlantCD", MainObject.PLANTCD == null ? "" : MainObject.PLANTCD);
                ReportParameters.Add("BACD", MainObject.BACD == null ? "" : MainObject.BACD);
                ReportParameters.Add("SalesPointCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                ReportParameters.Add("Date1", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                ReportParameters.Add("Date2", Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd"));
                ReportParameters.Add("Vehino1", MainObject.VEHICLEFROM == null ? "" : MainObject.VEHICLEFROM);
                ReportParameters.Add("Vehino2", MainObject.VEHICLETO == null ? "ZZZZZZ" : MainObject.VEHICLETO);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in the filter text;
        /// for example, ab'c becomes ab''c. Null stays null, and string.Format writes it as empty
        /// text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs when a property of MainObject changes. For the five code properties it builds a
        /// filter, fetches the first matching row and, if one is found, hands it to the matching
        /// Current* setter. That setter writes the codes back with this handler detached. Any other
        /// property name leaves the query empty and does nothing.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            var model = (PrintModelOEED45)sender;
            var query = "";
            dynamic lookupResult = null;


            switch (e.PropertyName)
            {
                case "PLANTCD":

                    // Only null skips the lookup here, so an empty plant code still runs a query,
                    // unlike the vehicle cases.
                    if (model.PLANTCD != null)
                    {
                        // The company comes from the login, not from CurrentPlant, so a plant is
                        // only found within the logged-in company.
                        query = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(model.PLANTCD));

                        lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, query, null)).FirstOrDefault();
                    }

                    break;
                case "BACD":
                    if (model.BACD != null)
                    {
                        // The business area is looked up under the currently selected plant, not
                        // the model's PLANTCD. These can differ when a typed plant code found no
                        // row and CurrentPlant kept its old value.
                        query = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')"
                                                , EscapeSqlValue(CurrentPlant.COMPANYCD)
                                                , EscapeSqlValue(CurrentPlant.PLANTCD)
                                                , EscapeSqlValue(model.BACD));

                        lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, query, null)).FirstOrDefault();
                    }

                    break;
                case "SALESPOINTCD":
                    if (model.SALESPOINTCD != null)
                    {
                        query = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')"
                                              , EscapeSqlValue(CurrentPlant.COMPANYCD)
                                              , EscapeSqlValue(CurrentPlant.PLANTCD)
                                              , EscapeSqlValue(CurrentBA.BACD)
                                              , EscapeSqlValue(model.SALESPOINTCD));

                        lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, query, null)).FirstOrDefault();
                    }

                    break;
                case "VEHICLEFROM":
                    // An empty vehicle code skips the lookup and leaves query empty, so no "not
                    // found" message appears below.
                    if (!string.IsNullOrEmpty(model.VEHICLEFROM))
                    {
                        // The vehicle filter uses the model's plant, business area and sales point
                        // codes, so it matches only vehicles under the hierarchy as entered; the
                        // code is compared against VEHICLCD.
                        query = "COMPANYCD = '{0}' " +
                                "AND PLANTCD = '{1}' " +
                                "AND BACD = '{2}' " +
                                "AND SALESPOINTCD = '{3}' " +
                                "AND VEHICLCD = '{4}' ";

                        query = string.Format(query, EscapeSqlValue(LoginInstance.CompanyCD),
                                                      EscapeSqlValue(MainObject.PLANTCD),
                                                      EscapeSqlValue(MainObject.BACD),
                                                      EscapeSqlValue(MainObject.SALESPOINTCD),
                                                      EscapeSqlValue(model.VEHICLEFROM));

                        lookupResult = ((IList<Mig_IN002020_S_Result>)LookupVehicleProcessFilter(0, 1, query, null)).FirstOrDefault();
                    }

                    break;
                case "VEHICLETO":
                    if (!string.IsNullOrEmpty(model.VEHICLETO))
                    {
                        query = "COMPANYCD = '{0}' " +
                                "AND PLANTCD = '{1}' " +
                                "AND BACD = '{2}' " +
                                "AND SALESPOINTCD = '{3}' " +
                                "AND VEHICLCD = '{4}' ";

                        query = string.Format(query, EscapeSqlValue(LoginInstance.CompanyCD),
                                                      EscapeSqlValue(MainObject.PLANTCD),
                                                      EscapeSqlValue(MainObject.BACD),
                                                      EscapeSqlValue(MainObject.SALESPOINTCD),
                                                      EscapeSqlValue(model.VEHICLETO));

                        lookupResult = ((IList<Mig_IN002020_S_Result>)LookupVehicleProcessFilter(0, 1, query, null)).FirstOrDefault();
                    }

                    break;

            }

            // Only a vehicle code that was looked up reports a miss. A plant, business area or
            // sales point code that finds no row leaves the Current* selection as it was, with no
            // message.
            if (lookupResult == null
                && query != ""
                &&
                (
                    e.PropertyName == "VEHICLEFROM"
                    ||
                    e.PropertyName == "VEHICLETO"
                ))
            {
                // The message stays set until AdjustControl or GetReportNativeDataSource clears
                // it.
                ValidationMessage = "Vehicle not found!";
            }

            // lookupResult is dynamic, so the assignment below binds at run time. Each case fetched the row
            // type its setter expects, so the branches must stay paired with the lookups above.
            if (lookupResult != null)
            {
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        CurrentPlant = lookupResult;
                        break;
                    case "BACD":
                        CurrentBA = lookupResult;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = lookupResult;
                        break;
                    case "VEHICLEFROM":
                        CurrentVehicleFrom = lookupResult;
                        break;
                    case "VEHICLETO":
                        CurrentVehicleTo = lookupResult;
                        break;

                }
            }
        }

        /// <summary>
        /// Maps REPORTTYPE "S" to the summary file and "D" to the detail file. It reads
        /// MainObject.REPORTTYPE, so MainObject must already exist when it is called.
        /// </summary>
        private void SetReportFile()
        {
            // Any other REPORTTYPE keeps the previous file name.
            switch(MainObject.REPORTTYPE)
            {
                case "S":
                    ReportFileName = "rptOEED45Sum.rpt";
                    break;
                case "D":
                    ReportFileName = "rptOEED45Det.rpt";
                    break;
            }
        }
    }
}
