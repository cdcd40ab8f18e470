/*
 * Drives a posting form in which the user picks company, plant, business area, sales point and a
 * document number range, and Posting passes them with the start date and user code to the SP_GLR06
 * service call. The Current* properties turn lookup rows into codes on MainObject.
 * MainObject_PropertyChanged goes the other way: when a code on MainObject changes, it fetches the
 * matching row and assigns it to the matching Current* property, which writes the found code back
 * or clears it. Each writer detaches that handler around its own writes so those writes don't
 * start new lookups. A changed plant resets the business area, a changed business area resets the
 * sales point, and a changed sales point clears the document range while the form is in the
 * invalid state. AdjustDefaultControl must run before any selection is set, because it creates
 * MainObject.
 */
using DAL.DomainObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class GLR06ViewModel : ViewModelBase
    {
        /// <summary>
        /// The model the form binds to and Posting reads. It is null until AdjustDefaultControl
        /// creates it, and every Current* setter dereferences it.
        /// </summary>
        private PostingModelGLR06 mainObject;
        /// <summary>
        /// Rows last chosen for each level. A setter given null stores an empty row instead, so
        /// after any set these hold a row rather than null.
        /// </summary>
        Mig_SY101010_S_Result currentPlant;
        Mig_SY102010_S_Result currentBA;
        Mig_SY103010_S_Result currentStockPoint;
        Mig_OE201014_DOCNO_S_Result currentDocNoFrom;
        Mig_OE201014_DOCNO_S_Result currentDocNoTo;
        /// <summary>
        /// Holds the clock time only until AdjustDefaultControl replaces it with the active
        /// profile's open date.
        /// </summary>
        private DateTime openDate = DateTime.Now;

        public GLR06ViewModel()
        {
            this.ReportParameters = new Dictionary<string, object>();

        }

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

        /// <summary>
        /// Setting a new model only raises the notification. MainObject_PropertyChanged is attached
        /// separately, in AdjustDefaultControl.
        /// </summary>
        public PostingModelGLR06 MainObject
        {
            get
            {
                return this.mainObject;
            }
            set
            {
                this.mainObject = value;
                NotifyPropertyChanged("MainObject");
            }
        }

        /// <summary>
        /// Copies the plant's PLANTCD and COMPANYCD onto MainObject. Null clears both codes and
        /// stores an empty row.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            set
            {
                // When CheckIsEqual reports a different plant, the business area is reset first,
                // and that reset in turn resets the sales point, so a lower level doesn't keep a
                // code from the old plant. This happens before currentPlant changes.
                if (!Utility.CheckIsEqual(currentPlant, value))
                    CurrentBA = new Mig_SY102010_S_Result();

                currentPlant = value;

                // The handler is taken off while the codes are written so these writes don't run
                // lookups in MainObject_PropertyChanged, and it is put back right after.
                MainObject.RemoveEventHandlerPropertyChanged();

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
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }

            get
            {
                return currentPlant;
            }
        }

        /// <summary>
        /// Mirrors the business area into MainObject.BACD, with the same null handling and handler
        /// detaching as CurrentPlant.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBA
        {
            set
            {
                // A different business area resets the sales point, and in the invalid state that
                // also clears the document range through AdjustDefaultInputState.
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

            get
            {
                return currentBA;
            }
        }

        /// <summary>
        /// Writes SALESPOINTCD onto MainObject. Null clears it and stores an empty row.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            set
            {
                // AdjustDefaultInputState runs before currentStockPoint is updated, so it copies
                // the old sales point code, which the lines below then overwrite with the new one.
                // Its lasting effect is clearing the document range.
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

            get
            {
                return currentStockPoint;
            }
        }

        /// <summary>
        /// Puts the start of the document range onto DOCNFROM and moves the range end to the same
        /// document.
        /// </summary>
        public Mig_OE201014_DOCNO_S_Result CurrentDocNoFrom
        {
            set
            {
                currentDocNoFrom = value;

                MainObject.RemoveEventHandlerPropertyChanged();

                // A row whose DOCNO is null leaves DOCNFROM untouched. Only a null row clears
                // it, as AdjustDefaultInputState and a failed lookup do.
                if (currentDocNoFrom != null)
                {
                    if (currentDocNoFrom.DOCNO != null)
                    {
                        MainObject.DOCNFROM = currentDocNoFrom.DOCNO.ToString();
                        // Passing the whole row makes the range a single document. For example,
                        // choosing 1005 as the start sets both DOCNFROM and DOCNOTO to "1005".
                        CurrentDocNoTo = currentDocNoFrom;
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

            get
            {
                return currentDocNoFrom;
            }
        }

        /// <summary>
        /// Puts the range end onto DOCNOTO. As with the start, a row whose DOCNO is null leaves the
        /// field as it is, and only a null row clears it.
        /// </summary>
        public Mig_OE201014_DOCNO_S_Result CurrentDocNoTo
        {
            set
            {
                currentDocNoTo = value;

                MainObject.RemoveEventHandlerPropertyChanged();

                if (currentDocNoTo != null)
                {
                    if (currentDocNoTo.DOCNO != null)
                        MainObject.DOCNOTO = currentDocNoTo.DOCNO.ToString();
                }
                else
                {
                    currentDocNoTo = new Mig_OE201014_DOCNO_S_Result();
                    MainObject.DOCNOTO = null;
                }
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);

                NotifyPropertyChanged("CurrentDocNoTo");
            }

            get
            {
                return currentDocNoTo;
            }
        }

        #region Lookup Function
        /// <summary>
        /// Each lookup pair passes straight to the service. The Count method gets the number for a
        /// filter, and the Filter method gets a page of rows as object, which
        /// MainObject_PropertyChanged casts to an IList of the matching row type.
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
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy); ;
        }
        
        public int LookupDocNoProcessCount(string Where)
        {
            return Common.service.Mig_OE201014_DOCNO_C(Where);
        }

        public object LookupDocNoProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE201014_DOCNO_S(RowStart, RowFinish, Where, OrderBy); ;
        }

        #endregion

        #region Callback from View / Button Click

        /// <summary>
        /// Resets the form to its starting state: the state is invalid, every toolbar action is off
        /// except Posting, all inputs are on, and a fresh MainObject is filled from the login.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            OpenDate = LoginInstance.activeProfile.OpenDT;
            this.State = StateForm.STATE_INVALID;
            IsNewEnabled = false;
            IsPrintEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsPostingEnabled = true;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            IsPrintDocumentViewModel = true;

            // MainObject has to exist before AdjustHierarchy, since the Current* setters write
            // into it.
            MainObject = new PostingModelGLR06();
            MainObject.DATEFROM = LoginInstance.activeProfile.OpenDT;
            AdjustHierarchy();

            // Replaces the rows kept from an earlier posting with empty ones.
            CurrentDocNoFrom = new Mig_OE201014_DOCNO_S_Result();
            CurrentDocNoTo = new Mig_OE201014_DOCNO_S_Result();

            // The handler is removed and attached again as the last step so that later user edits
            // on the new model run lookups.
            MainObject.RemoveEventHandlerPropertyChanged();
            MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
        }

        /// <summary>
        /// Clears ValidationMessage. Every state case is empty, so the state changes nothing else
        /// here.
        /// </summary>
        public override void AdjustControl()
        {
            ValidationMessage = "";
            switch (this.State)
            {
                case StateForm.STATE_NEW:
                    break;
                case StateForm.STATE_EDIT:
                    break;
                case StateForm.STATE_POSTING:
                    break;
                case StateForm.STATE_INVALID:
                    break;
                case StateForm.STATE_CANCEL:
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Modelling

        /// <summary>
        /// Fills plant, business area and sales point from the login and sets which of these inputs
        /// the user may change.
        /// </summary>
        void AdjustHierarchy()
        {
            Mig_SY101010_S_Result resultPlant = new Mig_SY101010_S_Result();
            resultPlant.PLANTCD = LoginInstance.PlantCD;
            resultPlant.PLANTNM = LoginInstance.PlantNM;
            resultPlant.COMPANYCD = LoginInstance.CompanyCD;
            MainObject.COMPANYCD = resultPlant.COMPANYCD;
            // The order plant, business area, sales point matters. Each setter resets the levels
            // below it when its value changes, so setting them in reverse would wipe the lower
            // levels again.
            CurrentPlant = resultPlant;

            Mig_SY102010_S_Result resultBA = new Mig_SY102010_S_Result();
            resultBA.BACD = LoginInstance.BACD;
            resultBA.BANM = LoginInstance.BANM;
            CurrentBA = resultBA;

            Mig_SY103010_S_Result resultStockPoint = new Mig_SY103010_S_Result();
            resultStockPoint.PLANTCD = LoginInstance.PlantCD;
            resultStockPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            resultStockPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentStockPoint = resultStockPoint;

            // There are three cases. With neither isHO nor isCabang set, all four inputs are
            // locked. With isCabang set, only the sales point can be changed. With only isHO set,
            // all four can be changed. When both flags are set, the isCabang case applies.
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
        /// Acts only in the invalid state. It copies the four codes again from the current
        /// selections and clears both document numbers, with the handler detached so none of these
        /// writes triggers a lookup.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.STATE_INVALID)
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                // A null selection gives a null code.
                MainObject.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                MainObject.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                MainObject.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                MainObject.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                // Assigning null makes each setter store an empty row and set DOCNFROM or DOCNOTO
                // to null.
                CurrentDocNoFrom = null;
                CurrentDocNoTo = null;
                MainObject.AddEventHandlerPropertyChanged(MainObject_PropertyChanged);
            }
        }

        /// <summary>
        /// Returns true only when MainObject exists and is valid after Validate runs. A missing
        /// model fails.
        /// </summary>
        public override bool IsValidOnSubmit()
        {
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
        /// Does nothing when validation fails. Otherwise it runs the posting, tells the user, and
        /// resets the form.
        /// </summary>
        public override void Posting()
        {
            if (IsValidOnSubmit())
            {

                // The document numbers are turned into decimals here: "1005" becomes 1005, a null
                // number becomes 0, and text that isn't a number throws FormatException before the
                // service is called.
                Common.service.SP_GLR06(MainObject.COMPANYCD, MainObject.PLANTCD,
                    MainObject.BACD, MainObject.SALESPOINTCD, Convert.ToDecimal(MainObject.DOCNFROM), Convert.ToDecimal(MainObject.DOCNOTO),
                    MainObject.DATEFROM, LoginInstance.UserCD.ToString());


                OnProgressManagerHidden();
                System.Windows.Forms.MessageBox.Show("Data has been posted");
                // Resetting afterwards creates a new MainObject, so the posted values aren't kept
                // for the next run.
                this.AdjustDefaultControl();
            }
        }
        #endregion

        #region Property Changed Event
        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal; for example,
        /// O'Hara becomes O''Hara. Null stays null, and string.Format writes it as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs when a code on MainObject changes. It looks up the row for the new code within the
        /// selected hierarchy and applies it through the matching Current* property, so the code on
        /// the model is either the found one or null.
        /// </summary>
        private void MainObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var inputObject = (PostingModelGLR06)sender;
            string where = "";
            where = "";

            // The int 0 marks that no lookup was made. It stays an int for other properties and
            // for null codes, and in that case nothing below is applied.
            dynamic lookupResult = 0;

            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (inputObject.PLANTCD != null)
                    {
                        where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD),
                            EscapeSqlValue(inputObject.PLANTCD));
                        // Asks for rows 0 to 1 and keeps the first one, or null when no row
                        // matches.
                        lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, where, null)).
                            FirstOrDefault();
                    }
                    break;

                case "BACD":
                    // This filter takes company and plant from CurrentPlant, while the plant
                    // lookup above uses the login's company.
                    if (inputObject.BACD != null)
                    {
                        where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(inputObject.BACD));
                        lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (inputObject.SALESPOINTCD != null)
                    {
                        where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBA.BACD), EscapeSqlValue(inputObject.SALESPOINTCD));
                        lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;
                case "DOCNFROM":
                    // The document lookups filter by the login's company and the codes already on
                    // MainObject, so a document is found only under the chosen plant, business
                    // area and sales point.
                    if (inputObject.DOCNFROM != null)
                    {
                        where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' AND DOCNO='{4}')", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(MainObject.PLANTCD),
                            EscapeSqlValue(MainObject.BACD), EscapeSqlValue(MainObject.SALESPOINTCD), EscapeSqlValue(MainObject.DOCNFROM));
                        lookupResult = ((IList<Mig_OE201014_DOCNO_S_Result>)LookupDocNoProcessFilter(0, 1, where, null)).
                            FirstOrDefault();
                    }
                    break;
                case "DOCNOTO":
                    if (inputObject.DOCNOTO != null)
                    {
                        where = string.Format("(COMPANYCD = '{0}' and PLANTCD = '{1}' and BACD = '{2}' and SALESPOINTCD = '{3}' AND DOCNO='{4}')", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(MainObject.PLANTCD),
                            EscapeSqlValue(MainObject.BACD), EscapeSqlValue(MainObject.SALESPOINTCD), EscapeSqlValue(MainObject.DOCNOTO));
                        lookupResult = ((IList<Mig_OE201014_DOCNO_S_Result>)LookupDocNoProcessFilter(0, 1, where, null)).
                            FirstOrDefault();
                    }
                    break;
            }
            // A null result means the lookup found no row. The message is set here, and the
            // selection below is still applied, which clears the code.
            if (lookupResult == null)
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


            // Example: the user types a plant code that doesn't exist. lookupResult is null, so
            // ValidationMessage becomes "Data Not Found", and CurrentPlant = null clears PLANTCD
            // and COMPANYCD and, if the plant differed, resets the business area and sales point.
            if (!(lookupResult is int))
            {
                MainObject.RemoveEventHandlerPropertyChanged();
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        // Assigning through dynamic picks the setter at run time, and each case
                        // above fetched the row type that its property takes.
                        CurrentPlant = lookupResult;
                        break;
                    case "BACD":
                        CurrentBA = lookupResult;
                        break;
                    case "SALESPOINTCD":
                        CurrentStockPoint = lookupResult;
                        break;
                    case "DOCNFROM":
                        // The setter writes the found number back onto DOCNFROM, or clears it when
                        // no document was found, so an unknown number is never posted. The range
                        // end is set to the same document, or cleared with it.
                        CurrentDocNoFrom = lookupResult;
                        CurrentDocNoTo = lookupResult;
                        break;
                    case "DOCNOTO":
                        // The range end is looked up on its own and isn't compared with the start
                        // here.
                        CurrentDocNoTo = lookupResult;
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
