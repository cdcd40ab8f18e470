/*
 * Drives a report-print screen: the user picks plant, business area, sales point, a start date and
 * an optional document number, and the view model turns them into report parameters and formula
 * fields. Picks are held twice, as lookup rows in the Current* properties and as plain codes on
 * MainObject, and each setter copies the codes from one to the other. Code typed straight into
 * MainObject raises MainObject_PropertyChanged, which looks the code up through the paged lookup
 * methods and writes the row back to the matching Current* property. AdjustDefaultControl must run
 * first, because it creates MainObject, which every setter uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL.DomainObject;
using WPF.Common;
using System.ComponentModel;

namespace NorreVex.ViewModel
{
    public class GLR01CViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Holds the codes the report filters on; every Current* setter writes into it, so it must
        /// exist before any of them is set.
        /// </summary>
        private PrintModelGLR01C mainObject;
        private Mig_SY101010_S_Result currentPlant;
        private Mig_SY102010_S_Result currentBA;
        private Mig_SY103010_S_Result currentStockPoint;
        private Mig_OE201014_DOCNO_S_Result currentDocNoFrom;
        /// <summary>
        /// Starts as the current time, but AdjustDefaultControl replaces it with the profile's open
        /// date.
        /// </summary>
        private DateTime openDate = DateTime.Now;

        #endregion Fields

        #region Constructor
        public GLR01CViewModel()
        {
            // Fixes which report group and .rpt file this screen prints; the parameter dictionary
            // starts empty and is filled by PopulateReportParameters.
            GroupReport = GroupReport.IMPORTEXPORT;

            ReportParameters = new Dictionary<string, object>();

            ReportFileName = "rptGLR01C.rpt";
        }

        #endregion Constructor
        
        #region Properties

        public DateTime OpenDate
        {
            get { return openDate; }
            set
            {
                openDate = value;
                NotifyPropertyChanged("OpenDate");
            }
        }

        public PrintModelGLR01C MainObject
        {
            get { return mainObject; }
            set
            {
                mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                // A plant that Utility.CheckIsEqual reports as different resets the business area
                // to an empty row. That setter in turn resets the sales point, so one plant change
                // clears the whole chain below it. The reset runs before currentPlant is assigned,
                // so it still sees the old plant.
                if (!Utility.CheckIsEqual(currentPlant, value))
                    CurrentBA = new Mig_SY102010_S_Result();

                currentPlant = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                // A null value is never stored: it becomes an empty row and the codes on
                // MainObject are nulled. This keeps the getter non-null for PopulateFormulaFields.
                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    currentPlant = new Mig_SY101010_S_Result();
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }
                // MainObject_PropertyChanged is attached again after the code writes above, which
                // run between the remove and add calls.
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        public Mig_SY102010_S_Result CurrentBA
        {
            get { return currentBA; }
            set
            {
                // Works like the plant setter one level down: a changed business area resets the
                // sales point.
                if (!Utility.CheckIsEqual(currentBA, value))
                    CurrentStockPoint = new Mig_SY103010_S_Result();

                currentBA = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentBA != null)
                {
                    MainObject.BACD = currentBA.BACD;
                }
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
                // A changed sales point calls AdjustDefaultInputState, the end of the reset chain.
                // There, in the UNDEFINED state, codes are copied back to MainObject and the
                // document number is cleared.
                if (!Utility.CheckIsEqual(currentStockPoint, value))
                    AdjustDefaultInputState(true);

                currentStockPoint = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentStockPoint != null)
                {
                    MainObject.SALESPOINTCD = currentStockPoint.SALESPOINTCD;
                }
                else
                {
                    currentStockPoint = new Mig_SY103010_S_Result();
                    MainObject.SALESPOINTCD = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        public Mig_OE201014_DOCNO_S_Result CurrentDocNoFrom
        {
            get { return currentDocNoFrom; }
            set
            {
                currentDocNoFrom = value;

                MainObject.RemoveEventHandlerPropertyChanged();
                if (currentDocNoFrom != null)
                {
                    // When the row's DOCNO is null, MainObject.DOCNFROM keeps whatever value it
                    // had. Only a null row clears it.
                    if (currentDocNoFrom.DOCNO != null)
                    {
                        MainObject.DOCNFROM = currentDocNoFrom.DOCNO.ToString();
                    }
                }
                else
                {
                    currentDocNoFrom = new Mig_OE201014_DOCNO_S_Result();
                    MainObject.DOCNFROM = null;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);


                NotifyPropertyChanged("CurrentDocNoFrom");
            }
        }
        #endregion  Properties

        #region Additional Functions
        /// <summary>
        /// Each lookup comes as a pair: a Count that takes only a filter, and a Filter that returns
        /// rows RowStart to RowFinish as an object. The handler below calls Filter with 0 and 1 to
        /// fetch a single row.
        /// </summary>
        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupBAProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }

        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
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

        public int LookupDocNoProcessCount(string Where)
        {
            return Common.service.Mig_OE201014_DOCNO_C(Where);
        }

        public object LookupDocNoProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE201014_DOCNO_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and string.Format renders it as an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion Additional Functions

        #region Overriden Functions
        public override void AdjustDefaultControl()
        {
            // Fixes the order of the setup. Toolbar flags come first, then a fresh MainObject with
            // DATEFROM set to the open date, then the login hierarchy. CurrentDocNoFrom is set to
            // an empty row last, because the hierarchy setters may already have cleared it.
            OpenDate = LoginInstance.activeProfile.OpenDT;

            State = StateForm.UNDEFINED;
            IsNewEnabled = false;
            IsPrintEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsPostingEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            IsPrintDocumentViewModel = true;

            MainObject = new PrintModelGLR01C();
            MainObject.DATEFROM = OpenDate;
            AdjustHierarchy();
            CurrentDocNoFrom = new Mig_OE201014_DOCNO_S_Result();
            // The remove before the add presumably ensures MainObject_PropertyChanged ends up
            // attached once to the new MainObject after the setters above.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        public override void AdjustControl()
        {
            // Clears the message left by the last lookup. Every state branch below is empty, so
            // nothing else changes.
            ValidationMessage = "";

            switch (State)
            {
                case StateForm.NEW:
                    break;

                case StateForm.EDIT:
                    break;

                case StateForm.SAVED:
                    break;

                case StateForm.UNDEFINED:
                    break;

                case StateForm.POSTED:
                    break;
            }
        }

        private void AdjustHierarchy()
        {
            // Seeds plant, business area and sales point from the login session through the public
            // setters. Each assignment therefore also runs the reset chain and writes its code
            // into MainObject.
            Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            MainObject.COMPANYCD = plant.COMPANYCD;
            CurrentPlant = plant;

            Mig_SY102010_S_Result ba = new Mig_SY102010_S_Result();
            ba.BACD = LoginInstance.BACD;
            ba.BANM = LoginInstance.BANM;
            CurrentBA = ba;

            Mig_SY103010_S_Result sp = new Mig_SY103010_S_Result();
            sp.PLANTCD = LoginInstance.PlantCD;
            sp.SALESPOINTCD = LoginInstance.SalesPointCD;
            sp.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentStockPoint = sp;

            // A login that is neither head office nor branch gets all four hierarchy inputs
            // locked. A branch login may change only the sales point. The remaining case, head
            // office without branch, may change all four.
            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                IsCompanyInputEnabled = false;
                IsPlantInputEnabled = false;
                IsBusinessAreaInputEnabled = false;
                IsSalesPointInputEnabled = false;
            }
            else if (LoginInstance.isCabang)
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

        private void AdjustDefaultInputState(bool isHierarchy)
        {
            // Runs only while the form is UNDEFINED. It rewrites the four codes from the Current*
            // rows, or null where a row is missing, and clears the document number. A new
            // hierarchy therefore never keeps a document number picked under the old one.
            if (State == StateForm.UNDEFINED)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                CurrentDocNoFrom = null;
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }


        /// <summary>
        /// A missing MainObject counts as invalid. Otherwise validity is whatever
        /// MainObject.Validate leaves in IsValid.
        /// </summary>
        public override bool IsPrintValid()
        {
            if (MainObject != null)
            {
                MainObject.Validate();
                if (!MainObject.IsValid)
                    return false;
            }
            else return false;

            return true;
        }
        #endregion Overriden Functions

        #region Report Related

        protected override void PopulateFormulaFields()
        {
            // Each label pairs code and name with " - ", e.g. plant code P01 and name North give
            // "P01 - North". An empty row produces " - ".
            FormulaFields.Clear();

            FormulaFields.Add("StrUserID", LoginInstance.UserCD);
            FormulaFields.Add("CompanyName", LoginInstance.activeProfile.CompanyNM);
            FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
            FormulaFields.Add("Plant", CurrentPlant.PLANTCD + " - " + CurrentPlant.PLANTNM);
            FormulaFields.Add("SalesPointCD", CurrentStockPoint.SALESPOINTCD + " - " + CurrentStockPoint.SALESPOINTNM);
            FormulaFields.Add("BACD", CurrentBA.BACD + " - " + CurrentBA.BANM);
        }

        protected override void PopulateReportParameters()
        {
            // Null codes are sent as empty strings. DATEFROM is sent as yyyy-MM-dd. If DATEFROM is
            // null, Convert.ToDateTime yields DateTime.MinValue, which gives "0001-01-01".
            if (ReportParameters != null)
            {
                ReportParameters.Clear();

                ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
                ReportParameters.Add("PLANTCD", (MainObject.PLANTCD == null ? "" : MainObject.PLANTCD));
                ReportParameters.Add("BACD", (MainObject.BACD == null ? "" : MainObject.BACD));
                ReportParameters.Add("SALESPOINTCD", (MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD));


                ReportParameters.Add("DOCDTFROM", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                ReportParameters.Add("DOCNOFROM", string.IsNullOrEmpty(MainObject.DOCNFROM)?"":MainObject.DOCNFROM);
            }
        }

        public override DataSet GetLinkedReportNativeDataSource()
        {
            ValidationMessage = "";
            // Parameters and formula fields are rebuilt before the query, so the report always
            // uses the current inputs.
            PopulateReportParameters();
            PopulateFormulaFields();

            DataSet ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptGLR01C", ReportParameters);

            // Renaming the first two tables to AP001060 and OE201014 happens only when the query
            // returns at least two tables. With fewer, the data set is returned unchanged and no
            // document is flagged.
            if (ds != null && ds.Tables.Count > 1)
            
            {
                ds.Tables[0].TableName = "AP001060";
                ds.Tables[1].TableName = "OE201014";
                // When a document number was chosen, the matching OE201014 row gets the value "2"
                // in STPRINT. The filter uses the company, the hierarchy codes, the document
                // number and DATEFROM as DOCDATE; a null DATEFROM gives "0001-01-01".
                if (!string.IsNullOrEmpty(MainObject.DOCNFROM) )
                {
                    string where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' and DOCNO = '{4}' and DOCDATE ='{5}' )", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(MainObject.PLANTCD), EscapeSqlValue(MainObject.BACD), EscapeSqlValue(MainObject.SALESPOINTCD), EscapeSqlValue(MainObject.DOCNFROM), MainObject.DATEFROM.GetValueOrDefault().ToString("yyyy-MM-dd"));
                    Common.service.Mig_UpdateFlagingDocument("OE201014", "STPRINT", "2", where);
                }
            }
           
            return ds;
        }
        #endregion

        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PrintModelGLR01C inputObject = (PrintModelGLR01C)sender;

            string Where = "";

            Where = "";
            // The int 0 acts as a marker for no lookup attempted. It stays 0 for unhandled
            // properties and for null codes; otherwise it becomes the first row found, or null
            // when nothing matches.
            dynamic resultRow = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":

                    if (inputObject.PLANTCD != null)
                    {
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'"
                                                        , EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(inputObject.PLANTCD));
                        resultRow = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault<Mig_SY101010_S_Result>();
                    }
                    break;
                case "BACD":
                    if (inputObject.BACD != null)
                    {
                        // Business area and sales point lookups filter on the parent codes held by
                        // the Current* rows, not on MainObject. The document lookup filters on the
                        // MainObject codes.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')"
                                                        , EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(inputObject.BACD));
                        resultRow = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, Where, null)).FirstOrDefault<Mig_SY102010_S_Result>();
                    }
                    break;
                case "SALESPOINTCD":
                    if (inputObject.SALESPOINTCD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')"
                                                        , EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBA.BACD), EscapeSqlValue(inputObject.SALESPOINTCD));
                        resultRow = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault<Mig_SY103010_S_Result>();
                    }
                    break;

                case "DOCNFROM":
                    if (inputObject.DOCNFROM != null)
                    {
                        Where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' AND DOCNO='{4}')"
                                                        , EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(MainObject.PLANTCD), EscapeSqlValue(MainObject.BACD), EscapeSqlValue(MainObject.SALESPOINTCD), EscapeSqlValue(MainObject.DOCNFROM));
                        resultRow = ((IList<Mig_OE201014_DOCNO_S_Result>)LookupDocNoProcessFilter(0, 1, Where, null)).FirstOrDefault<Mig_OE201014_DOCNO_S_Result>();
                    }
                    break;

                default:
                    break;
            }

            // A null result means a code was entered but no row matched. The document number gets
            // its own message; every other property gets a generic one.
            if (resultRow == null)
            {
                if (e.PropertyName == "DOCNFROM")
                {
                    ValidationMessage = "Document Number not found";
                }
                else
                {
                    ValidationMessage = "Data Not Found";
                }
            }


            // Any real lookup result, null included, goes back to the Current* property. A null
            // plant, business area or sales point therefore passes through its setter, becomes an
            // empty row and has its code nulled. For a plant or business area that also clears the
            // levels below it.
            if (!(resultRow is int))
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        CurrentPlant = resultRow;
                        break;
                    case "BACD":
                        CurrentBA = resultRow;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = resultRow;
                        break;
                    case "DOCNFROM":
                        // The document row is written to the field directly, so its setter does
                        // not run. No change notice is raised and MainObject.DOCNFROM keeps the
                        // typed value even when the lookup found nothing.
                        currentDocNoFrom = resultRow;
                        break;
                    default:
                        break;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }
    }
}
