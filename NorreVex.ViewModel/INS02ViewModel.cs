/*
 * Loads one record keyed by company, plant, business area, sales point and transaction type, lets
 * the user edit it, and sends it back through the service's INS02Edit call. The selected plant,
 * business area and sales point objects are copied into code fields on CurrentHeader. A code typed
 * into CurrentHeader is looked up by CurrentHeader_PropertyChanged and turned back into the
 * matching selection. Choosing a transaction type fetches the record for those five codes into
 * CurrentHeader; on submit, CurrentHeader is copied into Header, validated and sent. Writes made
 * by code to CurrentHeader are wrapped in detach and reattach calls for that handler, and only the
 * Edit state has control or submit behavior here.
 */
namespace NorreVex.ViewModel
{
    using DAL.DomainObject;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using WPF.Common;

    /// <summary>
    /// Holds two copies of the record: CurrentHeader, which is bound to the inputs, and Header, the
    /// converted object that is validated and submitted.
    /// </summary>
    public class INS02ViewModel : ViewModelBase
    {
        /// <summary>
        /// Record shown in the form. AdjustDefaultControl and each transaction type load replace it
        /// as a whole rather than editing it field by field.
        /// </summary>
        private Mig_INS02_GetData_Result _CurrentHeader;
        /// <summary>
        /// Submission copy that MappingHeader rebuilds from CurrentHeader at each validation, so
        /// anything set on it directly is overwritten at the next submit.
        /// </summary>
        private IN109020 _Header;
        /// <summary>
        /// Selected hierarchy levels. A change at one level resets the level below (plant clears
        /// business area, which clears sales point), and each setter writes its codes into
        /// CurrentHeader.
        /// </summary>
        private Mig_SY101010_S_Result _CurrentPlant;
        private Mig_SY102010_S_Result _CurrentBA;
        private Mig_SY103010_S_Result _CurrentStockPoint;
        /// <summary>
        /// Transaction type; every assignment to its property reloads the record.
        /// </summary>
        private Mig_IN109020_S_Result _CurrentTransactionType;
        /// <summary>
        /// Site selection; its SITECD is copied into CurrentHeader.
        /// </summary>
        private Mig_IN000060_S_Result _CurrentDefSiteCode;
        /// <summary>
        /// The four account selections each feed one account code on CurrentHeader: the debit ones
        /// feed ACTCDDB1 and ACTCDDB2, and the Kredit ones feed ACTCDCR1 and ACTCDCR2.
        /// </summary>
        private Mig_GL001020_S_Result _CurrentLookDebit1;
        private Mig_GL001020_S_Result _CurrentLookDebit2;
        private Mig_GL001020_S_Result _CurrentLookKredit1;
        private Mig_GL001020_S_Result _CurrentLookKredit2;
        /// <summary>
        /// Follows CurrentHeader.WRITETOGL and is true only for the exact string "Y", so "y", "N"
        /// and null all give false.
        /// </summary>
        private bool _IsWrittenEnabled;

        /// <summary>
        /// The hierarchy, site and account selections stay null until AdjustDefaultControl runs.
        /// MappingHeader and the lookup handler read them, so they expect that reset to have run
        /// first.
        /// </summary>
        public INS02ViewModel()
        {
            this.TCODEType = TCODEType.SALES;
            this.Header = new IN109020();
            this.CurrentHeader = new Mig_INS02_GetData_Result();
        }

        /// <summary>
        /// Returns the form to its idle state. Every action is turned off except the master lookup,
        /// CurrentHeader becomes a fresh record, the hierarchy is refilled from the login, and the
        /// site and account selections are emptied. ProcessEdit also calls it after a successful
        /// submit.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            this.ValidationMessage = "";
            this.State = StateForm.Nothing;

            this.IsGridEnable = false;
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsSaveEnabled = false;
            this.IsCancelEnabled = false;
            this.IsLookUpMasterEnable = true;
            this.IsPrimaryInputControlEnabled = false;
            this.IsAllInputControlEnabled = false;
            this.IsPrintEnabled = false;

            // CurrentHeader is replaced before AdjustHierarchy so that the hierarchy setters write
            // their codes into the new record rather than the previous one.
            this.CurrentHeader = new Mig_INS02_GetData_Result();
            this.AdjustHierarchy();
            this.CurrentDefSiteCode = new Mig_IN000060_S_Result();
            this.CurrentLookDebit1 = new Mig_GL001020_S_Result();
            this.CurrentLookDebit2 = new Mig_GL001020_S_Result();
            this.CurrentLookKredit1 = new Mig_GL001020_S_Result();
            this.CurrentLookKredit2 = new Mig_GL001020_S_Result();
            this.IsWrittenEnabled = false;
        }

        /// <summary>
        /// Only the Edit state changes any control; the other states return with just the
        /// validation message cleared.
        /// </summary>
        public override void AdjustControl()
        {
            this.ValidationMessage = "";

            switch (this.State)
            {
                case StateForm.None:
                    break;
                case StateForm.Add:
                    break;
                case StateForm.Edit:
                    this.AdjustControlStateEdit();
                    break;
                case StateForm.Nothing:
                    break;
                case StateForm.Delete:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlocks the record's inputs for editing while the four hierarchy inputs and the master
        /// lookup stay locked, so the loaded record's keys are not editable. Save and Cancel end up
        /// enabled.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            this.IsNewEnabled = false;
            this.IsEditEnabled = false;
            this.IsDeleteEnabled = false;
            this.IsCancelEnabled = false;

            this.IsSaveEnabled = true;
            this.IsCancelEnabled = true;
            this.IsLookUpMasterEnable = false;
            this.IsPrimaryInputControlEnabled = true;
            this.IsAllInputControlEnabled = true;
            this.IsCompanyInputEnabled = false;
            this.IsPlantInputEnabled = false;
            this.IsBusinessAreaInputEnabled = false;
            this.IsSalesPointInputEnabled = false;
            // Brings the flag in line with the loaded record on entering Edit; after that,
            // CurrentHeader_PropertyChanged keeps it in step as WRITETOGL changes.
            if (this.CurrentHeader.WRITETOGL == "Y")
                this.IsWrittenEnabled = true;
            else
                this.IsWrittenEnabled = false;
        }

        #region Property
        /// <summary>
        /// The setter only swaps the reference and raises the notification. It does not attach
        /// CurrentHeader_PropertyChanged to the new record and does not refresh the selection
        /// objects.
        /// </summary>
        public Mig_INS02_GetData_Result CurrentHeader
        {
            get { return this._CurrentHeader; }
            set
            {
                this._CurrentHeader = value;
                NotifyPropertyChanged("CurrentHeader");
            }
        }

        public IN109020 Header
        {
            get { return this._Header; }
            set
            {
                this._Header = value;
                NotifyPropertyChanged("Header");
            }
        }

        /// <summary>
        /// When Utility.CheckIsEqual reports a different plant, the business area is reset first,
        /// which in turn resets the sales point. Lower levels chosen under the previous plant are
        /// cleared this way.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return this._CurrentPlant; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentPlant, value))
                {
                    this.CurrentBA = new Mig_SY102010_S_Result();
                }

                this._CurrentPlant = value;

                // PLANTCD and COMPANYCD are written while CurrentHeader_PropertyChanged is
                // detached. Otherwise these writes would count as input, the plant would be looked
                // up again and this setter would be called back.
                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentPlant != null)
                {
                    this.CurrentHeader.PLANTCD = this._CurrentPlant.PLANTCD;
                    this.CurrentHeader.COMPANYCD = this._CurrentPlant.COMPANYCD;
                }
                else
                {
                    // A null selection becomes an empty object, so MappingHeader and the lookup
                    // Where clauses can still read its codes; the record's codes are cleared to
                    // null.
                    this._CurrentPlant = new Mig_SY101010_S_Result();
                    this.CurrentHeader.PLANTCD = null;
                    this.CurrentHeader.COMPANYCD = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// Same pattern one level down. A different business area resets the sales point, then BACD
        /// is copied to the record, or cleared with an empty object kept when value is null.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return this._CurrentBA; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentBA, value))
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
                    this._CurrentBA = new Mig_SY102010_S_Result();
                    this.CurrentHeader.BACD = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentBA");
            }
        }

        /// <summary>
        /// The bottom level has nothing below it to reset. A change runs AdjustDefaultInputState
        /// instead, which acts only in the Add state.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return this._CurrentStockPoint; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentStockPoint, value))
                {
                    this.AdjustDefaultInputState(true);
                }

                this._CurrentStockPoint = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentStockPoint != null)
                {
                    this.CurrentHeader.SALESPOINTCD = this._CurrentStockPoint.SALESPOINTCD;
                }
                else
                {
                    this._CurrentStockPoint = new Mig_SY103010_S_Result();
                    this.CurrentHeader.SALESPOINTCD = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// Every assignment reloads the record through PopulateHeaderDetail, even when the same
        /// type is chosen again. Null is first replaced by an empty type, which loads nothing while
        /// its TRANSTP is null.
        /// </summary>
        public Mig_IN109020_S_Result CurrentTransactionType
        {
            get { return this._CurrentTransactionType; }
            set
            {
                this._CurrentTransactionType = value;

                if (this._CurrentTransactionType == null)
                    this._CurrentTransactionType = new Mig_IN109020_S_Result();

                this.PopulateHeaderDetail();

                NotifyPropertyChanged("CurrentTransactionType");
            }
        }

        /// <summary>
        /// Copies SITECD onto CurrentHeader with the handler detached, then reattaches the handler
        /// to whatever record CurrentHeader holds at that moment.
        /// </summary>
        public Mig_IN000060_S_Result CurrentDefSiteCode
        {
            get { return this._CurrentDefSiteCode; }
            set
            {
                this._CurrentDefSiteCode = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentDefSiteCode != null)
                {
                    this.CurrentHeader.SITECD = this._CurrentDefSiteCode.SITECD;
                }
                else
                {
                    this._CurrentDefSiteCode = new Mig_IN000060_S_Result();
                    this.CurrentHeader.SITECD = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentDefSiteCode");
            }
        }

        /// <summary>
        /// Only ACTCD reaches the record, so MappingHeader submits whatever ACTCDDB1 holds at
        /// submit time, not the selection object itself.
        /// </summary>
        public Mig_GL001020_S_Result CurrentLookDebit1
        {
            get { return this._CurrentLookDebit1; }
            set
            {
                this._CurrentLookDebit1 = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentLookDebit1 != null)
                    this.CurrentHeader.ACTCDDB1 = this._CurrentLookDebit1.ACTCD;
                else
                {
                    this._CurrentLookDebit1 = new Mig_GL001020_S_Result();
                    this.CurrentHeader.ACTCDDB1 = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentLookDebit1");
            }
        }

        /// <summary>
        /// Same as CurrentLookDebit1, but writes ACTCDDB2.
        /// </summary>
        public Mig_GL001020_S_Result CurrentLookDebit2
        {
            get { return this._CurrentLookDebit2; }
            set
            {
                this._CurrentLookDebit2 = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentLookDebit2 != null)
                    this.CurrentHeader.ACTCDDB2 = this._CurrentLookDebit2.ACTCD;
                else
                {
                    this._CurrentLookDebit2 = new Mig_GL001020_S_Result();
                    this.CurrentHeader.ACTCDDB2 = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentLookDebit2");
            }
        }

        /// <summary>
        /// Same pattern; writes the first Kredit account into ACTCDCR1.
        /// </summary>
        public Mig_GL001020_S_Result CurrentLookKredit1
        {
            get { return this._CurrentLookKredit1; }
            set
            {
                this._CurrentLookKredit1 = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentLookKredit1 != null)
                    this.CurrentHeader.ACTCDCR1 = this._CurrentLookKredit1.ACTCD;
                else
                {
                    this._CurrentLookKredit1 = new Mig_GL001020_S_Result();
                    this.CurrentHeader.ACTCDCR1 = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentLookKredit1");
            }
        }

        /// <summary>
        /// Same pattern; writes the second Kredit account into ACTCDCR2.
        /// </summary>
        public Mig_GL001020_S_Result CurrentLookKredit2
        {
            get { return this._CurrentLookKredit2; }
            set
            {
                this._CurrentLookKredit2 = value;

                this.CurrentHeader.RemoveEventHandlerPropertyChanged();

                if (this._CurrentLookKredit2 != null)
                    this.CurrentHeader.ACTCDCR2 = this._CurrentLookKredit2.ACTCD;
                else
                {
                    this._CurrentLookKredit2 = new Mig_GL001020_S_Result();
                    this.CurrentHeader.ACTCDCR2 = null;
                }

                this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentLookKredit2");
            }
        }

        /// <summary>
        /// Set from WRITETOGL by AdjustControlStateEdit and by the change handler, and set to false
        /// on reset.
        /// </summary>
        public bool IsWrittenEnabled
        {
            get { return this._IsWrittenEnabled; }
            set
            {
                this._IsWrittenEnabled = value;
                NotifyPropertyChanged("IsWrittenEnabled");
            }
        }
        #endregion

        #region Lookup

        #region LookupMaster Header (Company, Biz Area, Plant, SalesPoint)
        /// <summary>
        /// Rebuilds the three hierarchy selections from the login session, top down, so the next
        /// assignment overwrites each setter's reset of the level below. It then uses the login
        /// type to decide which hierarchy inputs the user may change.
        /// </summary>
        private void AdjustHierarchy()
        {
            this.CurrentPlant = new Mig_SY101010_S_Result()
            {
                PLANTCD = LoginInstance.PlantCD,
                PLANTNM = LoginInstance.PlantNM,
                COMPANYCD = LoginInstance.CompanyCD
            };


            this.CurrentBA = new Mig_SY102010_S_Result
            {
                BACD = LoginInstance.BACD,
                BANM = LoginInstance.BANM
            };

            this.CurrentStockPoint = new Mig_SY103010_S_Result
            {
                PLANTCD = LoginInstance.PlantCD,
                SALESPOINTCD = LoginInstance.SalesPointCD,
                SALESPOINTNM = LoginInstance.SalesPointNM
            };

            //Lookup disable ketika login Hq/Cabang
            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                // Neither isHO nor isCabang is set: all four hierarchy inputs stay locked to the
                // login's values.
                this.IsCompanyInputEnabled = false;
                this.IsPlantInputEnabled = false;
                this.IsBusinessAreaInputEnabled = false;
                this.IsSalesPointInputEnabled = false;
            }
            else
            {
                // isCabang wins when both flags are set: only the sales point can change, within
                // the login's plant and business area.
                if (LoginInstance.isCabang)
                {
                    this.IsCompanyInputEnabled = false;
                    this.IsPlantInputEnabled = false;
                    this.IsBusinessAreaInputEnabled = false;
                    this.IsSalesPointInputEnabled = true;
                }
                else
                {
                    // With isHO alone, every hierarchy level can be chosen.
                    this.IsCompanyInputEnabled = true;
                    this.IsPlantInputEnabled = true;
                    this.IsBusinessAreaInputEnabled = true;
                    this.IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// AdjustDefaultInputState digunakan untuk Adjustment data inputan jika ada dependency antara input satu ke input yang lain
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            // Only the Add state is handled. COMPANYCD is refreshed from the current plant, or set
            // to null when there is none, with the handler detached so the write is not looked up.
            if (this.State == StateForm.Add)
            {
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                this.CurrentHeader.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
        }

        /// <summary>
        /// Each Count and Filter pair passes its arguments unchanged to the service's _C and _S
        /// calls for one table. Filter results come back typed as object, and
        /// CurrentHeader_PropertyChanged casts them to an IList of the matching result type.
        /// </summary>
        public int LookupPlantProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_SY101010_C(Where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupBAProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_SY102010_C(Where);
        }

        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupStockPointProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_SY103010_C(Where);
        }

        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        /// <summary>
        /// Same forwarding pattern for the transaction type list.
        /// </summary>
        public int LookupTransactionTypeProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_IN109020_C(Where);
        }

        public object LookupTransactionTypeProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_IN109020_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Same forwarding pattern for the site code list.
        /// </summary>
        public int LookupDefSiteCodeProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_IN000060_C(Where);
        }

        public object LookupDefSiteCodeProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_IN000060_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// One pair for the GL001020 account list, the type held by all four debit and Kredit
        /// selections.
        /// </summary>
        public int LookupDebitKreditProcessCount(string Where)
        {
            return DAL.DomainObject.Common.service.Mig_GL001020_C(Where);
        }

        public object LookupDebitKreditProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return DAL.DomainObject.Common.service.Mig_GL001020_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        #region OnSubmit

        /// <summary>
        /// Header alone decides validity. CurrentHeader is validated only so its errors can be
        /// shown, and they are shown only when the base IsBaseValid flag is set; otherwise false is
        /// returned without setting a message.
        /// </summary>
        public override bool IsValidOnSubmit()
        {
            // MappingHeader must run first so that Header carries the latest edits before
            // Validate.
            this.MappingHeader();

            this.Header.Validate();
            CurrentHeader.Validate();

            if (!this.Header.IsValid)
            {
                if (this.IsBaseValid)
                {
                    this.ValidationMessage = CurrentHeader.GetErrors();
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// MappingHeader digunakan untuk mapping dari data ui (CurrentHeader/Detail) ke data presisten object (Header/Detail)
        /// </summary>
        private void MappingHeader()
        {
            // Hierarchy codes are taken again from the selection objects, so they override any
            // code left on CurrentHeader. The modify stamp uses the active profile's OpenDT rather
            // than the clock. Header then becomes a new IN109020 converted from CurrentHeader.
            this.CurrentHeader.RemoveEventHandlerPropertyChanged();

            this.CurrentHeader.COMPANYCD = this.CurrentPlant.COMPANYCD;
            this.CurrentHeader.PLANTCD = this.CurrentPlant.PLANTCD;
            this.CurrentHeader.BACD = this.CurrentBA.BACD;
            this.CurrentHeader.SALESPOINTCD = this.CurrentStockPoint.SALESPOINTCD;

            this.CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            this.CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;

            this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

            this.Header = Utility.GetConversionResult<IN109020>(this.CurrentHeader);
        }
        /// <summary>
        /// Only Edit submits anything; Add, Delete and the idle states return with the message
        /// cleared.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            this.ValidationMessage = "";
            switch (this.State)
            {
                case StateForm.None:
                    break;
                case StateForm.Add:
                    break;
                case StateForm.Edit:
                    this.ProcessEdit();
                    break;
                case StateForm.Nothing:
                    break;
                case StateForm.Delete:
                    break;
                default:
                    break;
            }
        }

        // Process Edit
        private void ProcessEdit()
        {
            // When validation fails, the method stops here with whatever message IsValidOnSubmit
            // set.
            if (this.IsValidOnSubmit())
            {
                // The service answers with a dictionary. A STATUS key means the edit was rejected;
                // its text is shown and the form stays in Edit with the user's values.
                var errMsg = DAL.DomainObject.Common.service.INS02Edit(Header);

                if (errMsg.ContainsKey("STATUS"))
                {
                    this.ValidationMessage = errMsg["STATUS"];
                }
                else
                {
                    // On success the progress indicator is hidden before the blocking message box.
                    // The form then resets to idle, dropping the loaded record and restoring the
                    // hierarchy from the login.
                    this.OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Submit Success!!");
                    this.AdjustDefaultControl();
                }
            }
        }

        #endregion

        #region CurrentHeader_PropertyChanged
        /// <summary>
        /// CurrentHeader_PropertyChanged -> digunakan untuk process ketika ada input pada data CurrentHeader
        /// </summary>
        private void CurrentHeader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast throws an InvalidCastException if the sender is anything other than the
            // record type.
            Mig_INS02_GetData_Result Target = (Mig_INS02_GetData_Result)sender;
            string Where = "";

            // CurrentHierarchy starts as the int 0, which marks that no lookup has run; a lookup
            // replaces it with the found row or null. It is dynamic so one variable can carry a
            // plant, business area or sales point row, which is converted at run time when
            // assigned to the matching property below.
            dynamic CurrentHierarchy = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (Target.PLANTCD != null)
                    {
                        // The plant is searched within the login's company, not the selected
                        // plant's company. SqlValue doubles the quotes in each code before the
                        // code goes into its quoted literal.
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", SqlValue(LoginInstance.CompanyCD), SqlValue(Target.PLANTCD));
                        CurrentHierarchy = ((IList<Mig_SY101010_S_Result>)this.LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }

                    break;

                case "BACD":

                    if (Target.BACD != null)
                    {
                        // Business area and sales point searches use the codes already held by
                        // CurrentPlant and CurrentBA, so codes must be entered top down. A code
                        // typed out of order is searched under the old parent.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", SqlValue(CurrentPlant.COMPANYCD), SqlValue(CurrentPlant.PLANTCD), SqlValue(Target.BACD));
                        CurrentHierarchy = ((IList<Mig_SY102010_S_Result>)this.LookupBAProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (Target.SALESPOINTCD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')",
                            SqlValue(CurrentPlant.COMPANYCD), SqlValue(CurrentPlant.PLANTCD), SqlValue(CurrentBA.BACD), SqlValue(Target.SALESPOINTCD));
                        // The row range 0 to 1 with FirstOrDefault takes at most the first match,
                        // and an empty result gives null.
                        CurrentHierarchy = ((IList<Mig_SY103010_S_Result>)this.LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;

                // WRITETOGL only toggles the flag; CurrentHierarchy stays 0, so the method returns
                // at the Int32 check below.
                case "WRITETOGL":
                    if (Target.WRITETOGL == "Y")
                        this.IsWrittenEnabled = true;
                    else
                        this.IsWrittenEnabled = false;
                    break;
                default:
                    break;
            }

            // A lookup that found nothing sets the message but does not return, because null is
            // not an Int32. The null is assigned below, and the setter turns it into an empty
            // selection with cleared codes. Example: typing an unknown PLANTCD shows Data Not
            // Found and clears PLANTCD and COMPANYCD; the business area and sales point are also
            // reset when CheckIsEqual sees a change.
            if (CurrentHierarchy == null)
            {
                base.ValidationMessage = "Data Not Found";
            }

            // A value still at 0 means no lookup ran: the property was another one, the code was
            // null, or it was WRITETOGL.
            if (CurrentHierarchy is Int32)
                return;

            // The handler is detached while the selection setters run, so their writes to
            // CurrentHeader do not trigger it again.
            this.CurrentHeader.RemoveEventHandlerPropertyChanged();

            switch (e.PropertyName)
            {
                case "PLANTCD":
                    this.CurrentPlant = CurrentHierarchy;
                    break;
                case "BACD":
                    this.CurrentBA = CurrentHierarchy;
                    break;
                case "SALESPOINTCD":
                    this.CurrentStockPoint = CurrentHierarchy;
                    break;
                default:
                    break;
            }

            this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
        }
        #endregion

        #region UDF
        /// <summary>
        /// PopulateHeaderDetail digunakan untuk get dan populate artinya adalah data Detail 
        /// </summary>
        private void PopulateHeaderDetail()
        {
            // The record is fetched by the current selections' four hierarchy codes plus TRANSTP,
            // so the hierarchy must be set before the transaction type is chosen.
            if (this.CurrentTransactionType != null)
            {
                // A null TRANSTP loads nothing and leaves CurrentHeader as it was.
                if (this.CurrentTransactionType.TRANSTP != null)
                {
                    var rows = DAL.DomainObject.Common.service.Mig_INS02_GetData(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD, CurrentTransactionType.TRANSTP);

                    // CurrentHeader is replaced by a fresh object here; when no row matches it
                    // becomes an empty one holding the chosen codes, so the setters that detach
                    // the handler from CurrentHeader still have a header to work on.
                    this.CurrentHeader = rows.FirstOrDefault();

                    if (this.CurrentHeader != null)
                    {
                        // This assignment is also what attaches CurrentHeader_PropertyChanged to
                        // the loaded record, through the site setter's reattach call; that setter
                        // also writes SITECD back unchanged.
                        this.CurrentDefSiteCode = new Mig_IN000060_S_Result
                        {
                            SITECD = this.CurrentHeader.SITECD,
                            SITENM = this.CurrentHeader.SITENM
                        };

                        //Run Adjustment Edit or Delete State 
                        this.IsEditEnabled = true;
                        // For a found record, Edit and Cancel are enabled while deletion stays
                        // off.
                        this.IsDeleteEnabled = false;
                        this.IsCancelEnabled = true;
                    }
                    else
                    {
                        // When nothing matches, a blank record keyed by the current selections is
                        // shown. The handler is attached directly because no setter here does it,
                        // and Edit, Delete and Cancel stay off.
                        this.CurrentHeader = new Mig_INS02_GetData_Result
                        {
                            COMPANYCD = CurrentPlant.COMPANYCD,
                            PLANTCD = CurrentPlant.PLANTCD,
                            BACD = CurrentBA.BACD,
                            SALESPOINTCD = CurrentStockPoint.SALESPOINTCD
                        };
                        this.CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                        this.IsEditEnabled = false;
                        this.IsDeleteEnabled = false;
                        this.IsCancelEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted literal in the Where
        /// text; for example, A'B becomes A''B. Null stays null, which string.Format prints as
        /// empty text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
