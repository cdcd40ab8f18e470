/*
 * Drives a print screen for a summary report: a PrintModelOEM083 holds the report's filter values,
 * kept in step with a plant, business-area and stock-point selection, and the class feeds the
 * report engine its parameters, formula fields and data set. AdjustDefaultControl seeds everything
 * from the logged-in profile and decides which selection inputs are editable. After that, an edit
 * to a code on MainObject runs MainObject_PropertyChanged, which looks the code up and moves the
 * matching Current* property. The Current* setters cascade down the hierarchy and write codes back
 * to MainObject with its change handler detached, so their own writes start no further lookup. At
 * print time IsPrintValid picks the report file and validates, then
 * GetLinkedReportNativeDataSource builds the inputs and fetches the data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;
using System.ComponentModel;

namespace NorreVex.ViewModel
{
    public class OEM083ViewModel : ViewModelBase
    {
        #region Constructors


        /// <summary>
        /// MainObject is not created here, so no Current* property may be set until
        /// AdjustDefaultControl has assigned it; each setter dereferences MainObject without a null
        /// check.
        /// </summary>
        public OEM083ViewModel()
        {
            GroupReport = GroupReport.CO;
            ReportFileName = "rpt_OE229000_Summary.rpt";
            ReportParameters = new Dictionary<string, object>();
            TCODEType = TCODEType.T;
        }

        #endregion

        #region Property

        /// <summary>
        /// Backing fields for the selection hierarchy; the public setters, not these fields, keep
        /// MainObject's codes in step.
        /// </summary>
        private PrintModelOEM083 mainObject;
        private Mig_SY101010_S_Result currentPlant;
        private Mig_SY102010_S_Result currentBusinessArea;
        private Mig_SY103010_S_Result currentStockPoint;

        public PrintModelOEM083 MainObject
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
        /// Setting a plant that differs from the current one replaces the business area with an
        /// empty record, and that setter in turn empties the stock point. So one plant change
        /// clears both lower levels. A null plant clears PLANTCD and COMPANYCD on MainObject.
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

                // The handler is detached while codes are written so these writes don't trigger
                // MainObject_PropertyChanged and a second lookup that would reassign this
                // property.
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
        /// A changed business area empties the stock point, which in turn runs
        /// AdjustDefaultInputState; only BACD is copied to MainObject.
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
        /// AdjustDefaultInputState runs before currentStockPoint is stored, so it copies the
        /// previous stock point's SALESPOINTCD. The write below then overwrites it with the new
        /// one, and the other codes are refreshed from the current plant and business area.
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

        #endregion

        #region Methods

        /// <summary>
        /// Resets the form to its print-only state: all record buttons off, inputs on, a fresh
        /// summary-type ("S") model stamped with the user and the profile's year, then the
        /// hierarchy seeded from the login.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Normal;
            ValidationMessage = "";
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            MainObject = new PrintModelOEM083();
            MainObject.TYPE = "S";
            MainObject.USER = LoginInstance.UserCD;
            MainObject.YEAR = Convert.ToString(LoginInstance.activeProfile.YEARCD);
            // AdjustHierarchy needs MainObject to exist already, because every Current* setter
            // writes into it.
            AdjustHierarchy();

            // The last setter in AdjustHierarchy has already reattached the handler; this
            // detach-then-add pair ends initialisation with the same handler attached.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Only clears the validation message; each state case does nothing else.
        /// </summary>
        public override void AdjustControl()
        {
            ValidationMessage = "";

            switch (State)
            {
                case StateForm.Normal:
                    break;
                case StateForm.New:
                    break;
                case StateForm.Edit:
                    break;
                case StateForm.Delete:
                    break;
                case StateForm.View:
                    break;
            }
        }

        /// <summary>
        /// Order matters: plant first, then business area, then stock point. Each setter resets the
        /// levels below it to empty records, so assigning the plant last would wipe the business
        /// area and stock point just taken from the login.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result PlantAdjust = new Mig_SY101010_S_Result();
            PlantAdjust.PLANTCD = LoginInstance.PlantCD;
            PlantAdjust.PLANTNM = LoginInstance.PlantNM;
            PlantAdjust.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = PlantAdjust;

            Mig_SY102010_S_Result BusinessAreaAdjust = new Mig_SY102010_S_Result();
            BusinessAreaAdjust.BACD = LoginInstance.BACD;
            BusinessAreaAdjust.BANM = LoginInstance.BANM;
            CurrentBusinessArea = BusinessAreaAdjust;

            Mig_SY103010_S_Result SalesPointAdjust = new Mig_SY103010_S_Result();
            SalesPointAdjust.PLANTCD = LoginInstance.PlantCD;
            SalesPointAdjust.SALESPOINTCD = LoginInstance.SalesPointCD;
            SalesPointAdjust.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentStockPoint = SalesPointAdjust;

            // Users who are neither head office nor branch get all four inputs locked; branch
            // users may change only the sales point; head office may change all. If isHO and
            // isCabang were both true, the branch rule applies, since isCabang is tested first.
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
                else //if HO (all process is allow)
                {
                    IsCompanyInputEnabled = true;
                    IsPlantInputEnabled = true;
                    IsBusinessAreaInputEnabled = true;
                    IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Only in Normal state, copies the company, plant, business area and sales point codes
        /// from the current selections into MainObject; a missing selection gives a null code. The
        /// handler is detached so these writes start no lookups.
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

        #region Lookup

        /// <summary>
        /// The Count/Filter pairs pass a raw where clause to the service: Count returns how many
        /// rows match, Filter returns the rows from RowStart to RowFinish. The handler below casts
        /// each Filter result to a list of the matching result type.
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

        #region Class Specific
        #endregion

        /// <summary>
        /// The report file is chosen before validation, so ReportFileName matches MainObject.TYPE
        /// even when the method returns false. A missing model or one that fails its own Validate
        /// blocks printing.
        /// </summary>
        public override bool IsPrintValid()
        {
            SetReportFile();
            if (MainObject != null)
            {
                MainObject.Validate();
                if (!MainObject.IsValid) { return false; }
            }
            else { return false; }

            return true;
        }

        /// <summary>
        /// Rebuilds the stored-procedure parameters from MainObject. A null BACD or SALESPOINTCD is
        /// sent as an empty string, while a null company, plant, period or year is passed through
        /// as null.
        /// </summary>
        protected override void PopulateReportParameters()
        {
            if (ReportParameters != null)
            {
                ReportParameters.Clear();
                ReportParameters.Add("COMPANYCD", MainObject.COMPANYCD); 
                ReportParameters.Add("PLANTCD", MainObject.PLANTCD);    
                ReportParameters.Add("BACD", MainObject.BACD == null ? "" :MainObject.BACD);    
                ReportParameters.Add("SALESPOINTCD", MainObject.SALESPOINTCD == null ? "" : MainObject.SALESPOINTCD);
                ReportParameters.Add("PERIOD", MainObject.PERIOD); 
                ReportParameters.Add("YEARCD", MainObject.YEAR);
            }
        }

        /// <summary>
        /// The Plant, BACD and SalesPoint captions come from the login profile, not from the
        /// selection on screen.
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields.Clear();
            FormulaFields.Add("FUser", LoginInstance.UserCD);
            FormulaFields.Add("FCompany", LoginInstance.CompanyNM);
            FormulaFields.Add("FAddress", LoginInstance.activeProfile.Address);
            FormulaFields.Add("Plant", LoginInstance.PlantCD + " - " + LoginInstance.PlantNM);
            FormulaFields.Add("BACD", LoginInstance.BACD + " - " + LoginInstance.BANM);
            FormulaFields.Add("SalesPoint", LoginInstance.SalesPointCD + " - " + LoginInstance.SalesPointNM);
            // Periods "1" to "12" map to month names; any other text, such as "03" or null, leaves
            // strPeriod empty. For PERIOD "3" StrPeriod is "March" plus a space and YEAR; for "03"
            // it is just a space and YEAR.
            string strPeriod = "";
            switch (MainObject.PERIOD)
            {
                case "1":
                    strPeriod = "January"; break;
                case "2":
                    strPeriod = "February"; break;
                case "3":
                    strPeriod = "March"; break;
                case "4":
                    strPeriod = "April"; break;
                case "5":
                    strPeriod = "May"; break;
                case "6":
                    strPeriod = "June"; break;
                case "7":
                    strPeriod = "July"; break;
                case "8":
                    strPeriod = "August"; break;
                case "9":
                    strPeriod = "September"; break;
                case "10":
                    strPeriod = "October"; break;
                case "11":
                    strPeriod = "November"; break;
                case "12":
                    strPeriod = "December"; break;
            }
            FormulaFields.Add("StrPeriod", strPeriod +" "+ MainObject.YEAR);
            FormulaFields.Add("Periode", MainObject.PERIOD);

            // Signature settings are fetched for the profile's company, the selected plant,
            // business area and sales point, and the report code "OEM083"; only the first row is
            // used.
            var sign = Common.service.MIG_FormulaReport(LoginInstance.activeProfile.CompanyCD, MainObject.PLANTCD, mainObject.BACD, mainObject.SALESPOINTCD, "OEM083").FirstOrDefault();
            if (sign != null)
            {
                // The mark, pic and dest values are trimmed, a null one as empty text; the two
                // header values are passed through untrimmed.
                FormulaFields.Add("Mark1", (sign.MARK1 ?? "").Trim());
                FormulaFields.Add("Mark2", (sign.MARK2 ?? "").Trim());
                FormulaFields.Add("Mark3", (sign.MARK3 ?? "").Trim());
                FormulaFields.Add("Mark4", (sign.MARK4 ?? "").Trim());
                FormulaFields.Add("Mark5", (sign.MARK5 ?? "").Trim());
                FormulaFields.Add("Pic1",  (sign.PIC1 ?? "").Trim());
                FormulaFields.Add("Pic2",  (sign.PIC2 ?? "").Trim());
                FormulaFields.Add("Pic3",  (sign.PIC3 ?? "").Trim());
                FormulaFields.Add("Pic4",  (sign.PIC4 ?? "").Trim());
                FormulaFields.Add("Pic5",  (sign.PIC5 ?? "").Trim());
                FormulaFields.Add("Dest1", (sign.DEST1 ?? "").Trim());
                FormulaFields.Add("Dest2", (sign.DEST2 ?? "").Trim());
                FormulaFields.Add("Dest3", (sign.DEST3 ?? "").Trim());
                FormulaFields.Add("Dest4", (sign.DEST4 ?? "").Trim());
                FormulaFields.Add("Dest5", (sign.DEST5 ?? "").Trim());
                FormulaFields.Add("Header1", sign.HEADER1);
                FormulaFields.Add("Header2", sign.HEADER2);
            }
            else 
            {
            }
        }

        /// <summary>
        /// Only the summary type produces data. The parameters must be filled before the call
        /// because ExecuteSQLLinkReport reads ReportParameters. The first two result tables are
        /// renamed so the report can bind them, so the procedure has to return at least two tables.
        /// Any other type returns null.
        /// </summary>
        public override DataSet GetLinkedReportNativeDataSource()
        {
            if (MainObject.TYPE == "S")
            {
                PopulateReportParameters();
                PopulateFormulaFields();

                DataSet ds = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RPTOEM083", ReportParameters);
                ds.Tables[0].TableName = "view_OEM083";
                ds.Tables[1].TableName = "OE229000";
                return ds;
            }
            else
                return null;
            
        }

        /// <summary>
        /// Doubles single quotes so a code can sit inside a quoted SQL literal; for example A'B
        /// becomes A''B. Null stays null, and string.Format then renders it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs when a code on MainObject is edited and resolves that code to a record from the
        /// lookup tables. The plant lookup is scoped by the login's company; the business area and
        /// stock point lookups are scoped by the selected plant and business area.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PrintModelOEM083 sen = (PrintModelOEM083)sender;
            string where = "";
            // The int 0 marks "no lookup ran": the property is not one of the three codes, or the
            // new code is null. Clearing a code therefore leaves the Current* selection unchanged.
            dynamic hasil = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (sen.PLANTCD != null)
                    {
                        where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSql(LoginInstance.CompanyCD), EscapeSql(sen.PLANTCD));
                        // Rows 0 to 1 are requested and only the first row is used.
                        hasil = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (sen.BACD != null)
                    {
                        where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSql(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSql(sen.BACD));
                        hasil = ((IList<Mig_SY102010_S_Result>)LookupBusinessAreaProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (sen.SALESPOINTCD != null)
                    {
                        where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSql(CurrentPlant == null ? null : CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant == null ? null : CurrentPlant.PLANTCD), EscapeSql(CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD), EscapeSql(sen.SALESPOINTCD));
                        hasil = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;
            }

            // A lookup that ran but found nothing yields null, which sets the message and then
            // still falls through below.
            if (hasil == null)
            {
                ValidationMessage = "Data Not Found";
            }

            // Any non-int result, the found record or null, is assigned to the matching selection;
            // dynamic lets one variable carry each of the three record types. A null result clears
            // that level's codes. A found record that differs from the current one empties the
            // levels beneath it through the setter cascade.
            if (!(hasil is int))
            {
                MainObject.RemoveEventHandlerPropertyChanged();

                switch (e.PropertyName)
                {
                    case "PLANTCD": CurrentPlant = hasil; break;
                    case "BACD": CurrentBusinessArea = hasil; break;
                    case "SALESPOINTCD": CurrentStockPoint = hasil; break;
                }

                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }

        }

        /// <summary>
        /// "S" selects the summary report file and "D" blanks the file name; any other type leaves
        /// the previous file name in place.
        /// </summary>
        private void SetReportFile()
        {
            switch (MainObject.TYPE)
            {
                case "S":
                    ReportFileName = "rpt_OE229000_Summary.rpt";
                    break;
                case "D":
                    ReportFileName = "";
                    break;
                default:
                    break; 
            }
        }
        #endregion
    }
}
