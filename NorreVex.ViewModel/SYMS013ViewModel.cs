/*
 * Drives a screen that loads and edits one header record chosen by company, plant, business area
 * and sales point. The three selection properties cascade: a changed plant resets the business
 * area, a changed business area resets the sales point, and setting the sales point loads the
 * matching record through PopulateHeaderDetail. Codes typed into CurrentHeader reach
 * CurrentHeader_PropertyChanged, which looks each one up and feeds the row back into those same
 * properties. While the code itself writes header fields, the header's handler is detached so
 * those writes do not start new lookups. On submit in edit state, MappingHeader copies the
 * selection into CurrentHeader and converts it to Header, which is then validated and sent to the
 * service.
 */
using DAL.DomainObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class SYMS013ViewModel : ViewModelBase
    {
        /// <summary>
        /// The record bound to the form; its PLANTCD, BACD and SALESPOINTCD changes drive the
        /// lookups in CurrentHeader_PropertyChanged.
        /// </summary>
        private Mig_SYMS013_GetData_H_Result _CurrentHeader;
        /// <summary>
        /// The SY100020 form that is validated and sent to the service; MappingHeader rebuilds it
        /// from CurrentHeader on each submit.
        /// </summary>
        private SY100020 _Header;

        /// <summary>
        /// Selected hierarchy rows; once set, the setters keep them non-null by substituting empty
        /// instances for null.
        /// </summary>
        private Mig_SY101010_S_Result _CurrentPlant;
        private Mig_SY102010_S_Result _CurrentBA;
        private Mig_SY103010_S_Result _CurrentStockPoint;

        public Mig_SYMS013_GetData_H_Result CurrentHeader 
        {
            get
            {
                return this._CurrentHeader;
            }
            set
            {
                this._CurrentHeader = value;
                this.NotifyPropertyChanged("CurrentHeader");
            }
        }

        public SY100020 Header 
        {
            get
            {
                return this._Header;
            }
            set
            {
                this._Header = value;
                this.NotifyPropertyChanged("Header");
            }
        }

        public Mig_SY101010_S_Result CurrentPlant
        {
            get
            {
                return this._CurrentPlant;
            }
            set
            {
                // Cascade: when Utility.CheckIsEqual reports a different plant, the business area
                // is reset, which in turn resets the sales point.
                if(!Utility.CheckIsEqual(this._CurrentPlant, value))
                {
                    this.CurrentBA = new Mig_SY102010_S_Result();
                }
                this._CurrentPlant = value;

                // Detached so the PLANTCD and COMPANYCD writes below do not fire a fresh lookup
                // through CurrentHeader_PropertyChanged.
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if(this._CurrentPlant != null)
                {
                    this.CurrentHeader.PLANTCD = this._CurrentPlant.PLANTCD;
                    this.CurrentHeader.COMPANYCD = this._CurrentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant becomes an empty instance and clears the header codes, so later
                    // reads such as CurrentPlant.COMPANYCD do not throw.
                    this._CurrentPlant = new Mig_SY101010_S_Result();
                    this.CurrentHeader.PLANTCD = null;
                    this.CurrentHeader.COMPANYCD = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                this.NotifyPropertyChanged("CurrentPlant");
            }
        }

        public Mig_SY102010_S_Result CurrentBA
        {
            get
            {
                return this._CurrentBA;
            }
            set
            {
                // Same cascade one level down: a different business area resets the sales point.
                if (!Utility.CheckIsEqual(this._CurrentBA, value))
                {
                    this.CurrentStockPoint = new Mig_SY103010_S_Result();
                }
                this._CurrentBA = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (this._CurrentBA != null)
                {
                    this.CurrentHeader.BACD = this._CurrentBA.BACD;
                }
                else
                {
                    // As with the plant, null becomes an empty instance and BACD on the header is
                    // cleared.
                    this._CurrentBA = new Mig_SY102010_S_Result();
                    this.CurrentHeader.BACD = null;
                }
                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                this.NotifyPropertyChanged("CurrentBA");
            }
        }

        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get
            {
                return this._CurrentStockPoint;
            }
            set
            {
                // Null becomes an empty instance; PopulateHeaderDetail then loads a record only if
                // the resulting SALESPOINTCD is not null.
                this._CurrentStockPoint = value ?? new Mig_SY103010_S_Result();
                this.PopulateHeaderDetail();
                this.NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        public SYMS013ViewModel()
            : base()
        {
            this.TCODEType = TCODEType.Transaction;
            // Both headers exist before any selection setter runs, because those setters
            // dereference CurrentHeader.
            this.Header = new SY100020();
            this.CurrentHeader = new Mig_SYMS013_GetData_H_Result();
        }

        public override void AdjustDefaultControl()
        {
            this.ValidationMessage = "";
            this.State = StateForm.StateNone;

            this.IsGridEnable = false;
            
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;

            this.IsSaveEnabled = false;
            this.IsCancelEnabled = false;

            // The initial state allows only picking a record: lookups on, every action and input
            // off.
            this.IsLookUpMasterEnable = true;
            this.IsPrimaryInputControlEnabled = false;
            this.IsAllInputControlEnabled = false;
            this.IsPrintEnabled = false;

            // A fresh header clears the previous record; AdjustHierarchy then reseeds the
            // selection, which reloads the header for the login's sales point.
            this.CurrentHeader = new Mig_SYMS013_GetData_H_Result();

            this.AdjustHierarchy();
        }

        public override void AdjustControl()
        {
            this.ValidationMessage = "";

            // Only the edit state changes controls here; every other state leaves them as they
            // are.
            switch (this.State)
            {
                case StateForm.StateCreateNew:
                    break;

                case StateForm.StateUpdate:
                    break;

                case StateForm.StateEdit:
                    AdjustControlStateEdit();
                    break;

                case StateForm.StateNone:
                    break;
                case StateForm.StateCorrection:
                    break;
            }
        }

        private void AdjustControlStateEdit()
        {
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsCancelEnabled = false;

            // Save and Cancel end up enabled; the earlier false for Cancel is overridden here.
            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;

            this.IsLookUpMasterEnable = false;
            this.IsPrimaryInputControlEnabled = true;
            this.IsAllInputControlEnabled = true;

            // The hierarchy inputs are locked during edit so the keys of the record being edited
            // cannot change.
            this.IsCompanyInputEnabled = false;
            this.IsPlantInputEnabled = false;
            this.IsBusinessAreaInputEnabled = false;
            this.IsSalesPointInputEnabled = false;
        }

        #region AdjustHierarchy
        private void AdjustHierarchy()
        {
            // Seeds the selection from the login in plant, business area, sales point order so
            // each cascade reset happens before the next level is set; the last assignment
            // triggers the record load.
            this.CurrentPlant = new Mig_SY101010_S_Result() { PLANTCD = LoginInstance.PlantCD, PLANTNM = LoginInstance.PlantNM, COMPANYCD = LoginInstance.CompanyCD};
            this.CurrentBA = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            this.CurrentStockPoint = new Mig_SY103010_S_Result() { PLANTCD = LoginInstance.PlantCD, SALESPOINTCD = LoginInstance.SalesPointCD, SALESPOINTNM = LoginInstance.SalesPointNM};

            // Neither head office nor branch: every level is locked. Branch: only the sales point
            // may change. Head office without the branch flag: all levels may change. If both
            // flags are set, the branch rules win.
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
        #endregion

        #region lookupplant
        /// <summary>
        /// Each Count and Filter pair takes the same Where text, so the total for a filter and a
        /// row range from it (RowStart to RowFinish) can be fetched from the service separately.
        /// </summary>
        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region lookupba
        public int LookupBAProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }

        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region lookupstockpoint
        public int LookupStockPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }

        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        public override bool IsValidOnSubmit()
        {
            // Mapping must come first so Header reflects the current selection and audit fields
            // before validation.
            this.MappingHeader();

            this.Header.Validate();
            this.CurrentHeader.Validate();

            // The result depends only on Header.IsValid; CurrentHeader's errors supply the message
            // text, and only when IsBaseValid holds.
            if(!this.Header.IsValid)
            {
                if(this.IsBaseValid)
                {
                    this.ValidationMessage = this.CurrentHeader.GetErrors();
                }
                return false;
            }
            return true;
        }

        private void MappingHeader()
        {
            // Detached so these writes, including the key codes, do not trigger lookups.
            this.CurrentHeader.RemoveEventHandlerPropertyChanged();
            this.CurrentHeader.COMPANYCD = this.CurrentPlant.COMPANYCD;
            this.CurrentHeader.PLANTCD = this.CurrentPlant.PLANTCD;
            this.CurrentHeader.BACD = this.CurrentBA.BACD;
            this.CurrentHeader.SALESPOINTCD = CurrentStockPoint.SALESPOINTCD;
            this.CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            // MODIFYDT takes the active profile's OpenDT, not the clock time.
            this.CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

            // Header is replaced by a new conversion of CurrentHeader each time, so edits made
            // directly on Header are not kept.
            this.Header = Utility.GetConversionResult<SY100020>(this.CurrentHeader);
        }

        public override void ProcessOnSubmit()
        {
            this.ValidationMessage = "";

            switch (this.State)
            {
                case StateForm.StateCreateNew:
                    break;

                case StateForm.StateUpdate:
                    break;

                case StateForm.StateEdit:
                    ProcessEdit();
                    break;

                case StateForm.StateNone:
                    break;
                case StateForm.StateCorrection:
                    break;
            }
        }

        private void ProcessEdit()
        {
            if (this.IsValidOnSubmit())
            {
                // The service replies with a dictionary; a STATUS entry marks failure and its text
                // becomes the validation message, leaving the form in edit state.
                var RetVal = Common.service.SYMS013Edit(Header);

                if (RetVal.ContainsKey("STATUS"))
                {
                    this.ValidationMessage = RetVal["STATUS"];
                    return;
                }

                OnProgressManagerHidden();

                System.Windows.Forms.MessageBox.Show("Submit Success!!");
                // On success the form returns to its default state, which reloads the header for
                // the login's hierarchy.
                this.AdjustDefaultControl();
            }
        }

        /// <summary>
        /// Doubles single quotes for the SQL text built below, e.g. O'B becomes O''B; null stays
        /// null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        void CurrentHeader_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The sender is cast directly, so the handler expects to be attached only to
            // Mig_SYMS013_GetData_H_Result instances.
            Mig_SYMS013_GetData_H_Result changedHeader = (Mig_SYMS013_GetData_H_Result)sender;

            var where = "";
            object lookupResult = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    // A cleared code skips the lookup, leaving lookupResult at its boxed 0.
                    // Example: company C1 and plant P1 give CompanyCD = 'C1' and PLANTCD = 'P1'.
                    if (changedHeader.PLANTCD != null)
                    {
                        where = String.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSql(LoginInstance.CompanyCD), EscapeSql(changedHeader.PLANTCD));
                        // Asks for rows 0 to 1 and keeps the first, or null when none matches; the
                        // cast needs the service to return that list type.
                        lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    
                    break;
                case "BACD":

                    // The business area filter uses the selected plant's company, whereas the
                    // plant filter above uses the login's company.
                    if (changedHeader.BACD != null)
                    {
                        where = String.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')",
                                                            EscapeSql(this.CurrentPlant.COMPANYCD), EscapeSql(this.CurrentPlant.PLANTCD), EscapeSql(changedHeader.BACD));
                        lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (changedHeader.SALESPOINTCD != null)
                    {
                        where = String.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')",
                            EscapeSql(CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant.PLANTCD), EscapeSql(CurrentBA.BACD), EscapeSql(changedHeader.SALESPOINTCD));
                        lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, where, null)).FirstOrDefault();
                    }
                    break;


                default:
                    break;
            }

            // lookupResult starts as the boxed int 0 to mean no lookup ran, because the field was
            // cleared or is not one of the three codes; null means a lookup ran and found no row.
            if (lookupResult == null)
            {
                this.ValidationMessage = "Data Not Found";
            }

            // When a lookup ran, its row is written back through the selection setters. A null row
            // makes those setters store an empty instance, clear the matching header codes and
            // reset the lower levels.
            if (!(lookupResult is int))
            {
                // Detached so the header writes inside the setters do not recurse into this
                // handler.
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        this.CurrentPlant = (Mig_SY101010_S_Result)lookupResult;
                        break;

                    case "BACD":
                        this.CurrentBA = (Mig_SY102010_S_Result)lookupResult;
                        break;
                    case "SALESPOINTCD":
                        this.CurrentStockPoint = (Mig_SY103010_S_Result)lookupResult;
                        break;

                    default:
                        break;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
        }

        private void PopulateHeaderDetail()
        {
            // An empty sales point leaves the current header untouched.
            if(this.CurrentStockPoint.SALESPOINTCD != null)
            {
                // This replaces CurrentHeader with the loaded record, or with an empty one holding the
                // chosen codes when none exists. Handlers that were attached to the old instance do
                // not carry over.
                this.CurrentHeader = Common.service.Mig_SYMS013_GetData_H(
                                                                this.CurrentPlant.COMPANYCD,
                                                                this.CurrentPlant.PLANTCD,
                                                                this.CurrentBA.BACD,
                                                                CurrentStockPoint.SALESPOINTCD).FirstOrDefault();

                if (this.CurrentHeader != null)
                {
                    this.CurrentHeader.RemoveEventHandlerPropertyChanged();
                    this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                    // Edit is offered only when a stored record was found for the chosen
                    // hierarchy.
                    this.IsEditEnabled = true;
                }
                else
                {
                    // With no stored record, the header keeps the chosen codes so the form still
                    // shows the selection, and edit stays disabled.
                    this.CurrentHeader = new Mig_SYMS013_GetData_H_Result() { COMPANYCD = this.CurrentPlant.COMPANYCD, PLANTCD = this.CurrentPlant.PLANTCD, BACD = this.CurrentBA.BACD, SALESPOINTCD = CurrentStockPoint.SALESPOINTCD };
                    this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                    this.IsEditEnabled = false;
                }
                
            }
        }
    }
}
