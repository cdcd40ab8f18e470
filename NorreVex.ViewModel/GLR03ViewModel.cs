/*
 * Drives the filter screen for the GLR03 report. It holds a PrintModelGLR03 of filter values and
 * keeps the selected plant, business area and sales point records in step with the codes on that
 * model. It then turns those filters into parameters for the SPGLR03 stored procedure and into
 * formula fields for the chosen report file. AdjustDefaultControl must run before any property
 * setter that touches MainObject, because it creates the model, seeds the hierarchy from the login
 * and attaches MainObject_PropertyChanged. That handler looks up each edited code through the
 * paged Lookup*Filter methods and writes the found record back. Person filters depend on
 * MainObject.TYPE: codes "1" to "6" pick one of six person tables, "7" fixes the value OFFICE, and
 * "ALL" leaves the person range empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using WPF.Common;
using System.ComponentModel;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// All state lives on the instance and is reached through inherited members such as
    /// GroupReport, ReportParameters, ReportFileName, FormulaFields, State, ValidationMessage and
    /// the Is*Enabled flags.
    /// </summary>
    public class GLR03ViewModel : ViewModelBase
    {
        /// <summary>
        /// Only sets the report identity and defaults. MainObject stays null until
        /// AdjustDefaultControl runs, so the hierarchy and document-number setters throw a
        /// NullReferenceException if used before then.
        /// </summary>
        public GLR03ViewModel()
        {
            GroupReport = GroupReport.GLR03;
            // An empty dictionary here lets PopulateReportParameters pass its null check and
            // refill the parameters on every print.
            ReportParameters = new Dictionary<string, object>();
            // Summary layout by default; SetReportFile later replaces it according to
            // MainObject.REPORTTYPE.
            ReportFileName = "rptGLR03_Sum.rpt";
        }

        /// <summary>
        /// Prepares a value for a quoted SQL literal by doubling each single quote, so O'NEIL
        /// becomes O''NEIL inside the quotes. A null value gives null, which string.Format renders
        /// as an empty string, so a missing code becomes ''.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #region Properties
        /// <summary>
        /// The setter only stores the model and notifies; it attaches no handler. The hierarchy
        /// setters re-attach MainObject_PropertyChanged once AdjustDefaultControl creates a new
        /// model and runs AdjustHierarchy.
        /// </summary>
        private PrintModelGLR03 mainObject;
        public PrintModelGLR03 MainObject
        {
            get { return mainObject; }
            set
            {
                mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// Starts true. AdjustDefaultControl leaves it false, and the TYPE handling sets it false
        /// for type "7" and true for any other type.
        /// </summary>
        private bool _IsDocType = true;
        public bool IsDocType
        {
            get { return _IsDocType; }
            set
            {
                _IsDocType = value;
                NotifyPropertyChanged("IsDocType");
            }
        }

        /// <summary>
        /// Holds the current clock time only until AdjustDefaultControl copies in the active
        /// profile's OpenDT.
        /// </summary>
        private DateTime openDate = DateTime.Now;
        public DateTime OpenDate
        {
            get { return openDate; }
            set
            {
                openDate = value;
                NotifyPropertyChanged("OpenDate");
            }
        }

        /// <summary>
        /// Selected plant. Setting it copies PLANTCD and COMPANYCD into MainObject and, when the
        /// plant differs, resets the business area and the sales point below it.
        /// </summary>
        private Mig_SY101010_S_Result currentPlant;
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                // A different plant clears the business area to an empty record, and CurrentBA's
                // own setter then clears the sales point. Lower levels therefore never keep codes
                // that belong to another plant.
                if (!Utility.CheckIsEqual(currentPlant, value))
                    this.CurrentBA = new Mig_SY102010_S_Result();
                currentPlant = value;
                // The handler is taken off while the codes are copied, so
                // MainObject_PropertyChanged does not look these codes up again. It is put back
                // before the change notification.
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    MainObject.PLANTCD = currentPlant.PLANTCD;
                    MainObject.COMPANYCD = currentPlant.COMPANYCD;
                }
                else
                {
                    // Null is replaced by an empty record so that bindings, and lookups that read
                    // CurrentPlant.COMPANYCD, never see null. The model's codes are cleared to
                    // match.
                    currentPlant = new Mig_SY101010_S_Result();
                    MainObject.PLANTCD = null;
                    MainObject.COMPANYCD = null;
                }
                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// Selected business area, one level below the plant; only its BACD is copied into
        /// MainObject.
        /// </summary>
        private Mig_SY102010_S_Result currentBA;
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return currentBA; }
            set
            {
                // Changing the business area resets the sales point to an empty record, continuing
                // the cascade that CurrentPlant starts.
                if (!Utility.CheckIsEqual(currentBA, value))
                    this.CurrentStockPoint = new Mig_SY103010_S_Result();
                currentBA = value;
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (currentBA != null)
                    MainObject.BACD = currentBA.BACD;
                else
                {
                    // As with the plant, null becomes an empty record and BACD is cleared, so
                    // CurrentBA.BACD can always be read in the handler's filters.
                    currentBA = new Mig_SY102010_S_Result();
                    MainObject.BACD = null;
                }
                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentBA");
            }
        }

        /// <summary>
        /// Selected sales point, the lowest level. Its SALESPOINTCD feeds the person filters for
        /// types "3" to "6" and the SalesPointCD report parameter.
        /// </summary>
        private Mig_SY103010_S_Result currentStockPoint;
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return currentStockPoint; }
            set
            {
                // A changed sales point triggers AdjustDefaultInputState, which only acts while
                // the form is in New state.
                if (!Utility.CheckIsEqual(currentStockPoint, value))
                    this.AdjustDefaultInputState();
                currentStockPoint = value;
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (currentStockPoint != null)
                    MainObject.SALESPOINTCD = currentStockPoint.SALESPOINTCD;
                else
                {
                    // Null becomes an empty record so CurrentStockPoint.SALESPOINTCD stays
                    // readable in the document-number filters.
                    currentStockPoint = new Mig_SY103010_S_Result();
                    MainObject.SALESPOINTCD = null;
                }
                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// The twelve person properties from here on share one pattern: assigning null stores a new
        /// empty record, so after the first set the getter never returns null and Populate can read
        /// codes such as MGRCD directly. These properties do not touch MainObject; Populate and the
        /// handler copy their codes into PERSONFROM and PERSONTO.
        /// </summary>
        private Mig_OE002030_S_Result currentManagerFrom;
        public Mig_OE002030_S_Result CurrentManagerFrom
        {
            get { return currentManagerFrom; }
            set
            {
                currentManagerFrom = value;
                if (currentManagerFrom == null)
                {
                    currentManagerFrom = new Mig_OE002030_S_Result();
                }
                NotifyPropertyChanged("CurrentManagerFrom");
            }
        }

        /// <summary>
        /// Upper end of the type "1" range. Populate and the handler set only PERSONTO from it and
        /// leave PERSONFROM unchanged.
        /// </summary>
        private Mig_OE002030_S_Result currentManagerTo;
        public Mig_OE002030_S_Result CurrentManagerTo
        {
            get { return currentManagerTo; }
            set
            {
                currentManagerTo = value;
                if (currentManagerTo == null)
                {
                    currentManagerTo = new Mig_OE002030_S_Result();
                }
                NotifyPropertyChanged("CurrentManagerTo");
            }
        }

        /// <summary>
        /// Supervisor records pair with TYPE "2" and the SPVCD column.
        /// </summary>
        private Mig_OE002020_S_Result currentSupervisorFrom;
        public Mig_OE002020_S_Result CurrentSupervisorFrom
        {
            get { return currentSupervisorFrom; }
            set
            {
                currentSupervisorFrom = value;
                if (currentSupervisorFrom == null)
                {
                    currentSupervisorFrom = new Mig_OE002020_S_Result();
                }
                NotifyPropertyChanged("CurrentSupervisorFrom");
            }
        }

        private Mig_OE002020_S_Result currentSupervisorTo;
        public Mig_OE002020_S_Result CurrentSupervisorTo
        {
            get { return currentSupervisorTo; }
            set
            {
                currentSupervisorTo = value;
                if (currentSupervisorTo == null)
                {
                    currentSupervisorTo = new Mig_OE002020_S_Result();
                }
                NotifyPropertyChanged("CurrentSupervisorTo");
            }
        }

        /// <summary>
        /// Salesman records pair with TYPE "3" and the SLSCD column, filtered by sales point as
        /// well.
        /// </summary>
        private Mig_OE002010_S_Result currentSalesmanFrom;
        public Mig_OE002010_S_Result CurrentSalesmanFrom
        {
            get { return currentSalesmanFrom; }
            set
            {
                currentSalesmanFrom = value;
                if (currentSalesmanFrom == null)
                {
                    currentSalesmanFrom = new Mig_OE002010_S_Result();
                }
                NotifyPropertyChanged("CurrentSalesmanFrom");
            }
        }

        private Mig_OE002010_S_Result currentSalesmanTo;
        public Mig_OE002010_S_Result CurrentSalesmanTo
        {
            get { return currentSalesmanTo; }
            set
            {
                currentSalesmanTo = value;
                if (currentSalesmanTo == null)
                {
                    currentSalesmanTo = new Mig_OE002010_S_Result();
                }
                NotifyPropertyChanged("CurrentSalesmanTo");
            }
        }

        /// <summary>
        /// Delivery records pair with TYPE "4" and the DLVMANCD column.
        /// </summary>
        private Mig_IN002040_S_Result currentDeliveryFrom;
        public Mig_IN002040_S_Result CurrentDeliveryFrom
        {
            get { return currentDeliveryFrom; }
            set
            {
                currentDeliveryFrom = value;
                if (currentDeliveryFrom == null)
                {
                    currentDeliveryFrom = new Mig_IN002040_S_Result();
                }
                NotifyPropertyChanged("CurrentDeliveryFrom");
            }
        }

        private Mig_IN002040_S_Result currentDeliveryTo;
        public Mig_IN002040_S_Result CurrentDeliveryTo
        {
            get { return currentDeliveryTo; }
            set
            {
                currentDeliveryTo = value;
                if (currentDeliveryTo == null)
                {
                    currentDeliveryTo = new Mig_IN002040_S_Result();
                }
                NotifyPropertyChanged("CurrentDeliveryTo");
            }
        }

        /// <summary>
        /// Driver records pair with TYPE "5" and the DRIVERCD column.
        /// </summary>
        private Mig_IN002030_S_Result currentDriverFrom;
        public Mig_IN002030_S_Result CurrentDriverFrom
        {
            get { return currentDriverFrom; }
            set
            {
                currentDriverFrom = value;
                if (currentDriverFrom == null)
                {
                    currentDriverFrom = new Mig_IN002030_S_Result();
                }
                NotifyPropertyChanged("CurrentDriverFrom");
            }
        }

        private Mig_IN002030_S_Result currentDriverTo;
        public Mig_IN002030_S_Result CurrentDriverTo
        {
            get { return currentDriverTo; }
            set
            {
                currentDriverTo = value;
                if (currentDriverTo == null)
                {
                    currentDriverTo = new Mig_IN002030_S_Result();
                }
                NotifyPropertyChanged("CurrentDriverTo");
            }
        }

        /// <summary>
        /// Helper records pair with TYPE "6" and the HELPERCD column.
        /// </summary>
        private Mig_IN002050_S_Result currentHelperFrom;
        public Mig_IN002050_S_Result CurrentHelperFrom
        {
            get { return currentHelperFrom; }
            set
            {
                currentHelperFrom = value;
                if (currentHelperFrom == null)
                {
                    currentHelperFrom = new Mig_IN002050_S_Result();
                }

                NotifyPropertyChanged("CurrentHelperFrom");
            }
        }

        private Mig_IN002050_S_Result currentHelperTo;
        public Mig_IN002050_S_Result CurrentHelperTo
        {
            get { return currentHelperTo; }
            set
            {
                currentHelperTo = value;
                if (currentHelperTo == null)
                {
                    currentHelperTo = new Mig_IN002050_S_Result();
                }

                NotifyPropertyChanged("CurrentHelperTo");
            }
        }

        /// <summary>
        /// Lower document number of the range. Choosing a record with a DOCNO also sets the upper
        /// end to the same record, so a single pick selects one document until CurrentDOCNOTo is
        /// changed.
        /// </summary>
        private Mig_OE201011_S_Result _CurrentDOCNOFrom;
        public Mig_OE201011_S_Result CurrentDOCNOFrom
        {
            get { return _CurrentDOCNOFrom; }
            set
            {
                _CurrentDOCNOFrom = value;
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentDOCNOFrom != null)
                {
                    // A non-null record whose DOCNO is null leaves MainObject.DOCNOFROM and the
                    // upper end untouched; only a null assignment clears DOCNOFROM.
                    if (_CurrentDOCNOFrom.DOCNO != null)
                    {
                        MainObject.DOCNOFROM = _CurrentDOCNOFrom.DOCNO;
                        // Going through the property rather than the field runs CurrentDOCNOTo's
                        // setter, which also copies DOCNO into MainObject.DOCNOTO.
                        CurrentDOCNOTo = _CurrentDOCNOFrom;
                    }
                }
                else
                {
                    _CurrentDOCNOFrom = new Mig_OE201011_S_Result();
                    MainObject.DOCNOFROM = null;
                }
                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentDOCNOFrom");
            }
        }

        /// <summary>
        /// Upper document number. It copies only a non-null DOCNO into MainObject.DOCNOTO, and a
        /// null assignment clears DOCNOTO, which PopulateReportParameters then sends as 999999.
        /// </summary>
        private Mig_OE201011_S_Result _CurrentDOCNOTo;
        public Mig_OE201011_S_Result CurrentDOCNOTo
        {
            get { return _CurrentDOCNOTo; }
            set
            {
                _CurrentDOCNOTo = value;
                this.MainObject.RemoveEventHandlerPropertyChanged();
                if (_CurrentDOCNOTo != null)
                {
                    if (_CurrentDOCNOTo.DOCNO != null)
                        MainObject.DOCNOTO = _CurrentDOCNOTo.DOCNO;
                }
                else
                {
                    _CurrentDOCNOTo = new Mig_OE201011_S_Result();
                    MainObject.DOCNOTO = null;
                }

                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
                NotifyPropertyChanged("CurrentDOCNOTo");
            }
        }
        #endregion

        #region undone dialog
        /// <summary>
        /// Each Lookup pair below is a count plus a row-window fetch over one table through
        /// Common.service, passing the caller's filter text and sort unchanged. The Filter methods
        /// return object, so callers cast the result to the matching IList of result rows.
        /// </summary>
        public int LookupPlantProcessCount(string where)
        {
            return Common.service.Mig_SY101010_C(where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupBAProcessCount(string where)
        {
            return Common.service.Mig_SY102010_C(where);
        }

        public object LookupBAProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupStockPointProcessCount(string where)
        {
            return Common.service.Mig_SY103010_C(where);
        }

        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, where, OrderBy);
        }

        /// <summary>
        /// Document lookups serve the DOCNOFROM and DOCNOTO branches of MainObject_PropertyChanged,
        /// which always ask for the 0 to 1 row window.
        /// </summary>
        public int LookupDOCNOProcessCount(string where)
        {
            return Common.service.Mig_OE201011_C(where);
        }

        public object LookupDOCNOProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_OE201011_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupManagerProcessCount(string where)
        {
            return Common.service.Mig_OE002030_C(where);
        }

        public object LookupManagerProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_OE002030_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupSupervisorProcessCount(string where)
        {
            return Common.service.Mig_OE002020_C(where);
        }

        public object LookupSupervisorProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_OE002020_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupSalesmanProcessCount(string where)
        {
            return Common.service.Mig_OE002010_C(where);
        }

        public object LookupSalesmanProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_OE002010_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupDeliveryManProcessCount(string where)
        {
            return Common.service.Mig_IN002040_C(where);
        }

        public object LookupDeliveryManProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_IN002040_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupDriverHelperProcessCount(string where)
        {
            return Common.service.Mig_IN002030_C(where);
        }

        public object LookupDriverHelperProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_IN002030_S(RowStart, RowFinish, where, OrderBy);
        }

        public int LookupHelperProcessCount(string where)
        {
            return Common.service.Mig_IN002050_C(where);
        }

        public object LookupHelperProcessFilter(int RowStart, int RowFinish, string where, string OrderBy)
        {
            return Common.service.Mig_IN002050_S(RowStart, RowFinish, where, OrderBy);
        }

        /// <summary>
        /// Counts person rows in the table that MainObject.TYPE selects. The filter is built from
        /// the model's company, plant and business area, plus the sales point for types "3" to "6".
        /// Only an empty Where enters the switch; a non-empty Where, or TYPE "7", "ALL" or any
        /// other value, leaves Result at 0.
        /// </summary>
        public int LookupCustomerProcessCount(string Where)
        {
            int Result = 0;
            if (string.IsNullOrEmpty(Where))
            {
                switch (MainObject.TYPE)
                {
                    case "1":
                        // Types "1" and "2" omit SALESPOINTCD, so managers and supervisors match
                        // across all sales points of the business area. With COMPANYCD C1, PLANTCD
                        // P1 and BACD B1, this yields: CompanyCD = 'C1' and PlantCD = 'P1' and
                        // BACD = 'B1'.
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD));
                        Result = Common.service.Mig_OE002030_C(Where);
                        break;
                    case "2":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD));
                        Result = Common.service.Mig_OE002020_C(Where);
                        break;
                    case "3":
                        // From type "3" on, the sales point is part of the key. A null
                        // SALESPOINTCD formats as SALESPOINTCD = ''.
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD),
                            SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_OE002010_C(Where);
                        break;
                    case "4":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD),
                            SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002040_C(Where);
                        break;
                    case "5":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                             SqlText(this.MainObject.COMPANYCD),
                             SqlText(this.MainObject.PLANTCD),
                             SqlText(this.MainObject.BACD),
                             SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002030_C(Where);
                        break;
                    case "6":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                             SqlText(this.MainObject.COMPANYCD),
                             SqlText(this.MainObject.PLANTCD),
                             SqlText(this.MainObject.BACD),
                             SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002050_C(Where);
                        break;
                    default:
                        break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Uses the same table choice and filters as LookupCustomerProcessCount and returns the
        /// requested row window. It returns null when Where is non-empty or TYPE has no matching
        /// case, so callers must handle a null result.
        /// </summary>
        public object LookupCustomerProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            object Result = null;
            if (string.IsNullOrEmpty(Where))
            {
                switch (MainObject.TYPE)
                {
                    case "1":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD));
                        Result = Common.service.Mig_OE002030_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    case "2":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD));
                        Result = Common.service.Mig_OE002020_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    case "3":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD),
                            SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_OE002010_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    case "4":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                            SqlText(this.MainObject.COMPANYCD),
                            SqlText(this.MainObject.PLANTCD),
                            SqlText(this.MainObject.BACD),
                            SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002040_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    case "5":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                             SqlText(this.MainObject.COMPANYCD),
                             SqlText(this.MainObject.PLANTCD),
                             SqlText(this.MainObject.BACD),
                             SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002030_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    case "6":
                        Where = string.Format(@"CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}'",
                             SqlText(this.MainObject.COMPANYCD),
                             SqlText(this.MainObject.PLANTCD),
                             SqlText(this.MainObject.BACD),
                             SqlText(this.MainObject.SALESPOINTCD));
                        Result = Common.service.Mig_IN002050_S(RowStart, RowFinish, Where, OrderBy);
                        break;
                    default:
                        break;
                }
            }
            return Result;
        } 
        #endregion

        #region init control and adjustment
        /// <summary>
        /// Resets the screen to its initial filters: Browse state, toolbar actions off, inputs on,
        /// and a fresh model with the profile's period dates and the summary layout. It then
        /// applies the login-based hierarchy, an empty document range and TYPE "ALL".
        /// </summary>
        public override void AdjustDefaultControl()
        {
            OpenDate = LoginInstance.activeProfile.OpenDT;

            State = StateForm.Browse;

            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;

            IsDocType = true;

            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            // IsDocType is left false here; the TYPE handling sets it again once a type is chosen.
            IsDocType = false;

            // The model must exist before AdjustHierarchy, because the hierarchy setters
            // dereference MainObject. On the first call, swapping these steps would throw a
            // NullReferenceException.
            this.MainObject = new PrintModelGLR03();
            MainObject.DATEFROM = LoginInstance.activeProfile.PERSTART;
            MainObject.DATETO = LoginInstance.activeProfile.PEREND;
            MainObject.REPORTTYPE = "S";
            // AdjustHierarchy works on the new model, so the setters' re-attach step also hooks
            // MainObject_PropertyChanged to it.
            AdjustHierarchy();

            // The report file follows the REPORTTYPE "S" just set, which gives the summary layout.
            this.SetReportFile();

            // Empty records reset both ends of the document range; each setter re-attaches the
            // handler after its own writes.
            this.CurrentDOCNOFrom = new Mig_OE201011_S_Result();
            this.CurrentDOCNOTo = new Mig_OE201011_S_Result();

            // TYPE is set with the handler off, so the TYPE branch of MainObject_PropertyChanged
            // does not run for this default and the person codes stay as they are.
            this.MainObject.RemoveEventHandlerPropertyChanged();
            this.MainObject.TYPE = "ALL";
            this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
        }

        /// <summary>
        /// Clears the validation message. Every state takes an empty branch, so no controls change
        /// here.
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
                case StateForm.View:
                    break;
                case StateForm.Browse:
                    break;
                case StateForm.Print:
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Seeds plant, business area and sales point from the logged-in session, then decides
        /// which of them the user may change.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            // Order matters. Setting CurrentPlant resets CurrentBA and CurrentStockPoint when the
            // plant changes, so the business area and sales point must be assigned after it, or
            // they would be replaced by empty records.
            CurrentPlant = plant;

            Mig_SY102010_S_Result businessArea = new Mig_SY102010_S_Result();
            businessArea.BACD = LoginInstance.BACD;
            businessArea.BANM = LoginInstance.BANM;
            CurrentBA = businessArea;

            Mig_SY103010_S_Result salesPoint = new Mig_SY103010_S_Result();
            salesPoint.PLANTCD = LoginInstance.PlantCD;
            salesPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            salesPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            // Each assignment copies its code into MainObject with the handler detached, so none
            // of these seeded codes is looked up again.
            CurrentStockPoint = salesPoint;

            // There are three access levels. A user who is neither isHO nor isCabang gets all four
            // inputs locked, an isCabang user may change only the sales point, and an isHO user
            // may change all four. If both flags are true, the isCabang rule applies because it is
            // tested first.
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
            else // Head Office
            {
                IsCompanyInputEnabled = true;
                IsPlantInputEnabled = true;
                IsBusinessAreaInputEnabled = true;
                IsSalesPointInputEnabled = true;
            }
        }

        /// <summary>
        /// In New state, copies the codes of the current plant, business area and sales point into
        /// MainObject with the handler detached. In any other state it does nothing, and
        /// AdjustDefaultControl puts the form in Browse.
        /// </summary>
        private void AdjustDefaultInputState()
        {
            if (State == StateForm.New)
            {
                this.MainObject.RemoveEventHandlerPropertyChanged();
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                this.MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// Picks the report file first, so the layout matches REPORTTYPE even when validation
        /// fails. Returns false when MainObject is null or when Validate leaves IsValid false;
        /// otherwise returns true.
        /// </summary>
        public override bool IsPrintValid()
        {
            this.SetReportFile();
            // --------- validation objectnya dilakukan di sini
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
        /// Fills the report's formula fields from the formula row for the model's plant, business
        /// area and sales point under the active profile's company code. It falls back to login
        /// values when no row exists.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();

            // FirstOrDefault keeps only the first matching row and gives null when there is none,
            // which selects the fallback branch below.
            MIG_FormulaReport_Result formula = Common.service.MIG_FormulaReport(LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, mainObject.SALESPOINTCD, "GLR03").FirstOrDefault();
            if (formula != null)
            {
                FormulaFields.Clear();
                FormulaFields.Add("User", LoginInstance.UserCD);
                FormulaFields.Add("CompanyNM", formula.COMPANYNM);
                FormulaFields.Add("Address1", formula.ADDRESS1);
                // Mark, Pic and Dest values have null turned into an empty string and are trimmed.
                // Header1, Header2, CompanyNM and Address1 are passed as stored, null included.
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
                FormulaFields.Add("Dest1", (formula.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (formula.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3", (formula.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4", (formula.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5", (formula.DEST5 ?? "").Trim());
                FormulaFields.Add("Header1", formula.HEADER1);
                FormulaFields.Add("Header2", formula.HEADER2);
            }
            else
            {
                // Without a formula row only three fields are set, so any Mark, Pic, Dest or
                // Header field is absent from FormulaFields.
                FormulaFields.Add("CompanyNM", LoginInstance.CompanyNM);
                FormulaFields.Add("Address1", LoginInstance.activeProfile.Address);
                FormulaFields.Add("User", LoginInstance.UserCD);
            }

        }

        /// <summary>
        /// Parameters and formula fields are refreshed first because the query and the report read
        /// them. SPGLR03 then runs with ReportParameters, and LoginInstance.isSettingChanged is
        /// passed to the service unchanged.
        /// </summary>
        public override DataTable GetReportNativeDataSource()
        {

            ValidationMessage = "";
            this.PopulateReportParameters();
            this.PopulateFormulaFields();
            return Common.service.ExecuteSQLReport(LoginInstance.isSettingChanged, "SPGLR03", this.ReportParameters);

        }

        #region Populate Report Parameters
        /// <summary>
        /// Rebuilds the stored procedure parameters from MainObject. Null codes become empty
        /// strings, dates are sent as yyyy-MM-dd text, and open ends of the document range become 0
        /// and 999999. For example, DOCNOFROM null and DOCNOTO 150 send Docno 0 and Docno1 150;
        /// with both null the range is 0 to 999999.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            if (this.ReportParameters != null)
            {
                this.ReportParameters.Clear();
                this.ReportParameters.Add("COMPANYCD", MainObject.COMPANYCD == null ? "" : MainObject.COMPANYCD);
                this.ReportParameters.Add("PlantCD", MainObject.PLANTCD == null ? "" : MainObject.PLANTCD);
                this.ReportParameters.Add("BACD", MainObject.BACD == null ? "" : MainObject.BACD);
                this.ReportParameters.Add("SalesPointCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                // Convert.ToDateTime turns a null value into DateTime.MinValue, so an empty date
                // is still sent, formatted from that minimum value.
                this.ReportParameters.Add("Docdate", Convert.ToDateTime(MainObject.DATEFROM).ToString("yyyy-MM-dd"));
                this.ReportParameters.Add("Docdate1", Convert.ToDateTime(MainObject.DATETO).ToString("yyyy-MM-dd"));
                // TYPE is passed as is, so "ALL", "7" or "1" to "6" reach the procedure. Empty
                // person codes are sent as empty strings.
                this.ReportParameters.Add("Personty", MainObject.TYPE);
                this.ReportParameters.Add("Docno", !MainObject.DOCNOFROM.HasValue ? (decimal?)0 : MainObject.DOCNOFROM);
                this.ReportParameters.Add("Docno1", !MainObject.DOCNOTO.HasValue ? (decimal?)999999 : MainObject.DOCNOTO);
                this.ReportParameters.Add("Person", string.IsNullOrEmpty(MainObject.PERSONFROM) ? "" : MainObject.PERSONFROM);
                this.ReportParameters.Add("Person1", string.IsNullOrEmpty(MainObject.PERSONTO) ? "" : MainObject.PERSONTO);

            }
        } 
        #endregion

        #endregion

        /// <summary>
        /// Reacts to edits on the filter model. It looks up the edited code, sets "Data Not Found"
        /// when nothing matches, and replaces the typed entry with the found record. returnValue
        /// starts as the int 0 and changes only when a lookup runs, so properties without a lookup
        /// skip the write-back block.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PrintModelGLR03 _mainObject = (PrintModelGLR03)sender;
            string sWhere = "";
            // Declared dynamic so each branch can hold a different result type, and the write-back
            // can assign it to typed properties with the conversion done at run time.
            dynamic returnValue = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    // The plant lookup uses the login's company code rather than the model's. It
                    // asks for the 0 to 1 row window, and FirstOrDefault gives the first row or
                    // null.
                    if (_mainObject.PLANTCD != null)
                    {
                        sWhere = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", SqlText(LoginInstance.CompanyCD), SqlText(_mainObject.PLANTCD));
                        returnValue = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, sWhere, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (_mainObject.BACD != null)
                    {
                        // Business area and sales point lookups take parent codes from
                        // CurrentPlant and CurrentBA. The setters keep those non-null once
                        // AdjustDefaultControl has run, so these dereferences hold.
                        sWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')",
                                    SqlText(this.CurrentPlant.COMPANYCD),
                                    SqlText(this.CurrentPlant.PLANTCD),
                                    SqlText(_mainObject.BACD));
                        returnValue = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, sWhere, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (_mainObject.SALESPOINTCD != null)
                    {
                        sWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')",
                                    SqlText(this.CurrentPlant.COMPANYCD),
                                    SqlText(this.CurrentPlant.PLANTCD),
                                    SqlText(this.CurrentBA.BACD),
                                    SqlText(_mainObject.SALESPOINTCD));
                        returnValue = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, sWhere, null)).FirstOrDefault();
                    }
                    break;
                case "DOCNOFROM":
                    if (_mainObject.DOCNOFROM != null)
                    {
                        // The decimal DOCNO is formatted straight into the quoted literal, so 1050
                        // becomes DOCNO = '1050'.
                        sWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and DOCNO = '{4}')",
                                    SqlText(this.CurrentPlant.COMPANYCD), SqlText(this.CurrentPlant.PLANTCD), SqlText(this.CurrentBA.BACD), SqlText(this.CurrentStockPoint.SALESPOINTCD),
                                    _mainObject.DOCNOFROM);
                        returnValue = ((IList<Mig_OE201011_S_Result>)LookupDOCNOProcessFilter(0, 1, sWhere, null)).FirstOrDefault();
                    }
                    break;
                case "DOCNOTO":
                    if (_mainObject.DOCNOTO != null)
                    {
                        sWhere = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}' and DOCNO = '{4}')",
                                    SqlText(this.CurrentPlant.COMPANYCD), SqlText(this.CurrentPlant.PLANTCD), SqlText(this.CurrentBA.BACD), SqlText(this.CurrentStockPoint.SALESPOINTCD),
                                    _mainObject.DOCNOTO);
                        returnValue = ((IList<Mig_OE201011_S_Result>)LookupDOCNOProcessFilter(0, 1, sWhere, null)).FirstOrDefault();
                    }
                    break;
                // Changing TYPE clears both person codes. Type "7" then fixes them to OFFICE and
                // turns IsDocType off, any other type turns IsDocType on, and "ALL" leaves the
                // codes empty. No lookup runs, so returnValue stays 0 and nothing is written back.
                case "TYPE":
                    _mainObject.PERSONFROM = "";
                    _mainObject.PERSONTO = "";
                    if (_mainObject.TYPE == "7")
                    {
                        IsDocType = false;
                        _mainObject.PERSONFROM = "OFFICE";
                        _mainObject.PERSONTO = "OFFICE";
                    }
                    else
                        IsDocType = true;
                    if (_mainObject.TYPE == "ALL")
                    {
                        _mainObject.PERSONFROM = "";
                        _mainObject.PERSONTO = "";
                    }
                    break;
                // A non-empty PERSONFROM is looked up in the table for the current TYPE, using the
                // model's own codes. Types "1" and "2" leave the sales point out of the filter, as
                // the Lookup methods do.
                case "PERSONFROM":
                    if (!string.IsNullOrEmpty(_mainObject.TYPE) && !string.IsNullOrEmpty(_mainObject.PERSONFROM))
                    {
                        switch (_mainObject.TYPE)
                        {
                            // For "ALL" and "7" no lookup runs: the person codes are reset to
                            // empty or OFFICE, and returnValue stays 0.
                            case "ALL":
                                _mainObject.PERSONFROM = "";
                                _mainObject.PERSONTO = "";
                                break;
                            case "1":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and MGRCD = '{3}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_OE002030_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "2":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SPVCD = '{3}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_OE002020_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "3":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and SLSCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_OE002010_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "4":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and DLVMANCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_IN002040_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "5":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and DRIVERCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_IN002030_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "6":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and HELPERCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONFROM));
                                returnValue = Common.service.Mig_IN002050_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "7":
                                IsDocType = false;
                                _mainObject.PERSONFROM = "OFFICE";
                                _mainObject.PERSONTO = "OFFICE";
                                break;
                        }
                    }
                    break;
                // Same lookups as the PERSONFROM branch, keyed on PERSONTO instead.
                case "PERSONTO":
                    if (!string.IsNullOrEmpty(_mainObject.TYPE) && !string.IsNullOrEmpty(_mainObject.PERSONTO))
                    {
                        switch (_mainObject.TYPE)
                        {
                            case "ALL":
                                _mainObject.PERSONFROM = "";
                                _mainObject.PERSONTO = "";
                                break;
                            case "1":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and MGRCD = '{3}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_OE002030_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "2":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SPVCD = '{3}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_OE002020_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "3":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and SLSCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_OE002010_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "4":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and DLVMANCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_IN002040_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "5":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and DRIVERCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_IN002030_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "6":
                                sWhere = string.Format("CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' AND SALESPOINTCD = '{3}' and HELPERCD = '{4}'",
                                         SqlText(_mainObject.COMPANYCD), SqlText(_mainObject.PLANTCD), SqlText(_mainObject.BACD), SqlText(_mainObject.SALESPOINTCD),
                                         SqlText(_mainObject.PERSONTO));
                                returnValue = Common.service.Mig_IN002050_S(0, 1, sWhere, null).FirstOrDefault();
                                break;
                            case "7":
                                IsDocType = false;
                                _mainObject.PERSONFROM = "OFFICE";
                                _mainObject.PERSONTO = "OFFICE";
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Null here means a lookup ran and matched nothing. The message is set, but the null
            // still flows into the write-back below, where the setters turn it into an empty
            // record.
            if (returnValue == null)
                ValidationMessage = "Data Not Found";
            // Any non-int value, null included, is a lookup result. The handler is detached so the
            // code written back below is not looked up again.
            if (!(returnValue is int))
            {
                _mainObject.RemoveEventHandlerPropertyChanged();
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        // The dynamic result is converted at run time to the property's type. A
                        // different plant cascades the resets down to business area and sales
                        // point.
                        CurrentPlant = returnValue;
                        break;
                    case "BACD":
                        CurrentBA = returnValue;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = returnValue;
                        break;
                    case "PERSONFROM":
                        switch (_mainObject.TYPE)
                        {
                            // A found FROM person copies its code back and also sets PERSONTO to
                            // it, so choosing a start person selects only that person until
                            // PERSONTO is edited. When nothing was found, the setter's empty
                            // record supplies the code instead.
                            case "1":
                                CurrentManagerFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentManagerFrom.MGRCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                            case "2":
                                CurrentSupervisorFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentSupervisorFrom.SPVCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                            case "3":
                                CurrentSalesmanFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentSalesmanFrom.SLSCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                            case "4":
                                CurrentDeliveryFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentDeliveryFrom.DLVMANCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                            case "5":
                                CurrentDriverFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentDriverFrom.DRIVERCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                            case "6":
                                CurrentHelperFrom = returnValue;
                                _mainObject.PERSONFROM = CurrentHelperFrom.HELPERCD;
                                _mainObject.PERSONTO = _mainObject.PERSONFROM;
                                break;
                        }
                        break;
                    case "PERSONTO":
                        switch (_mainObject.TYPE)
                        {
                            // The TO end updates only PERSONTO and leaves the start of the range
                            // unchanged.
                            case "1":
                                CurrentManagerTo = returnValue;
                                _mainObject.PERSONTO = CurrentManagerTo.MGRCD;
                                break;
                            case "2":
                                CurrentSupervisorTo = returnValue;
                                _mainObject.PERSONTO = CurrentSupervisorTo.SPVCD;
                                break;
                            case "3":
                                CurrentSalesmanTo = returnValue;
                                _mainObject.PERSONTO = CurrentSalesmanTo.SLSCD;
                                break;
                            case "4":
                                CurrentDeliveryTo = returnValue;
                                _mainObject.PERSONTO = CurrentDeliveryTo.DLVMANCD;
                                break;
                            case "5":
                                CurrentDriverTo = returnValue;
                                _mainObject.PERSONTO = CurrentDriverTo.DRIVERCD;
                                break;
                            case "6":
                                CurrentHelperTo = returnValue;
                                _mainObject.PERSONTO = CurrentHelperTo.HELPERCD;
                                break;
                        }
                        break;
                    case "DOCNOFROM":
                        // The upper document end follows the lower, as the CurrentDOCNOFrom setter
                        // also does.
                        CurrentDOCNOFrom = returnValue;
                        CurrentDOCNOTo = CurrentDOCNOFrom;
                        break;
                    case "DOCNOTO":
                        CurrentDOCNOTo = returnValue;
                        break;
                    default:
                        break;
                }
                _mainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// Maps REPORTTYPE "S" to the summary file and "D" to the detail file. Any other value
        /// keeps the current ReportFileName.
        /// </summary>
        private void SetReportFile()
        {
            switch (MainObject.REPORTTYPE)
            {
                case "S":
                    ReportFileName = "rptGLR03_Sum.rpt";
                    break;
                case "D":
                    ReportFileName = "rptGLR03_Dtl.rpt";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reapplies the fixed person values: for TYPE "7", OFFICE on both ends with IsDocType off;
        /// for "ALL", both ends empty. Other types are left unchanged, and IsDocType is never
        /// switched back on here.
        /// </summary>
        public void setStatus()
        {
            switch (MainObject.TYPE)
            {
                case "7":
                    IsDocType = false;
                    this.MainObject.PERSONFROM = "OFFICE";
                    this.MainObject.PERSONTO = "OFFICE";
                    break;
                case "ALL":
                    this.MainObject.PERSONFROM = "";
                    this.MainObject.PERSONTO = "";
                    break;
            }
        }

        /// <summary>
        /// Applies a chosen record to one end of the person range for the current TYPE. When tipe
        /// is 1 it sets the FROM end and copies that code to PERSONTO; any other tipe sets only the
        /// TO end. The handler is detached for the whole switch, so the chosen code is not looked
        /// up again; TYPE "7", "ALL" or unknown values change nothing.
        /// </summary>
        public void Populate(int tipe, dynamic selectedCustomer)
        {
            MainObject.RemoveEventHandlerPropertyChanged();
            switch (MainObject.TYPE)
            {
                case "1":
                    if (tipe == 1)
                    {
                        // selectedCustomer must convert at run time to the property's result type.
                        // A null value becomes an empty record through the setter, and that
                        // record's code is then written to the model.
                        CurrentManagerFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentManagerFrom.MGRCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentManagerTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentManagerTo.MGRCD;
                    }
                    break;
                case "2":
                    if (tipe == 1)
                    {
                        CurrentSupervisorFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentSupervisorFrom.SPVCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentSupervisorTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentSupervisorTo.SPVCD;
                    }
                    break;
                case "3":
                    if (tipe == 1)
                    {
                        CurrentSalesmanFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentSalesmanFrom.SLSCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentSalesmanTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentSalesmanTo.SLSCD;
                    }
                    break;
                case "4":
                    if (tipe == 1)
                    {
                        CurrentDeliveryFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentDeliveryFrom.DLVMANCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentDeliveryTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentDeliveryTo.DLVMANCD;
                    }
                    break;
                case "5":
                    if (tipe == 1)
                    {
                        CurrentDriverFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentDriverFrom.DRIVERCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentDriverTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentDriverTo.DRIVERCD;
                    }
                    break;
                case "6":
                    if (tipe == 1)
                    {
                        CurrentHelperFrom = selectedCustomer;
                        MainObject.PERSONFROM = CurrentHelperFrom.HELPERCD;
                        MainObject.PERSONTO = MainObject.PERSONFROM;
                    }
                    else
                    {
                        CurrentHelperTo = selectedCustomer;
                        MainObject.PERSONTO = CurrentHelperTo.HELPERCD;
                    }
                    break;
            }
            // Re-attaching here restores lookups for later edits the user makes to the model.
            MainObject.AddEventHandlerPropertyChanged(this.MainObject_PropertyChanged);
        }
    }
}
