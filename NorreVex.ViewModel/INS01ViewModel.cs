/*
 * Backs an editing screen for one settings record per company, plant, business area and sales
 * point. Choosing a plant, business area or stock point works down that hierarchy: each setter
 * clears the levels below it and writes its code into CurrentHeader, and setting the stock point
 * loads the stored record from the service. Typing a code straight into CurrentHeader runs
 * CurrentHeader_PropertyChanged, which looks the code up and feeds the result back through the
 * same setters. On submit, MappingHeader copies the chosen codes and audit fields into
 * CurrentHeader and converts it to Header, which ProcessAdd, ProcessEdit or ProcessDelete send to
 * the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WPF.Common;
using DAL.DomainObject;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// The form state drives the button flags: AdjustDefaultControl resets the form to the
    /// logged-in user's own hierarchy, AdjustControl opens it for New or Edit, and ProcessOnSubmit
    /// dispatches on State.
    /// </summary>
    public class INS01ViewModel : WPF.Common.ViewModelBase
    {
        #region Member Variable
            /// <summary>
            /// Editable record bound to the form; its change handler is detached and reattached
            /// around writes made in code, so those writes do not start code lookups.
            /// </summary>
            private MIG_INS01_GetData_Result _CurrentHeader;
            /// <summary>
            /// Converted copy of CurrentHeader, rebuilt by MappingHeader on every submit and sent
            /// to the service.
            /// </summary>
            private IN109010 _Header;
            
            /// <summary>
            /// Chosen hierarchy levels; once set, their setters never leave them null, so
            /// MappingHeader and the lookup filters can read their codes.
            /// </summary>
            private Mig_SY101010_S_Result _CurrentPlant;
            private Mig_SY102010_S_Result _CurrentBA;
            private Mig_SY103010_S_Result _CurrentStockPoint;
        #endregion

            #region Properties
            /// <summary>
            /// The setter does not attach CurrentHeader_PropertyChanged; each caller that replaces
            /// the record attaches it where needed.
            /// </summary>
            public MIG_INS01_GetData_Result CurrentHeader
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

            public IN109010 Header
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
                get { return _CurrentPlant; }
                set
                {
                    // A different plant first clears the business area, which clears the stock
                    // point and, through PopulateHeaderDetail, swaps CurrentHeader for a blank
                    // record; the plant codes below are then written into that new record.
                    if (!Utility.CheckIsEqual(_CurrentPlant, value))
                    {
                        CurrentBA = new Mig_SY102010_S_Result();
                    }
                    _CurrentPlant = value;
                    // The handler is off while PLANTCD is written, so the write does not start a
                    // plant lookup that would set CurrentPlant again.
                    CurrentHeader.RemoveEventHandlerPropertyChanged();
                    if (_CurrentPlant != null)
                    {
                        CurrentHeader.PLANTCD = _CurrentPlant.PLANTCD;
                        CurrentHeader.COMPANYCD = _CurrentPlant.COMPANYCD;

                    }
                    else
                    {
                        // A null plant becomes a blank object, and the header codes are cleared to
                        // match.
                        _CurrentPlant = new Mig_SY101010_S_Result();
                        CurrentHeader.PLANTCD = null;
                        CurrentHeader.COMPANYCD = null;
                    }
                    CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                    NotifyPropertyChanged("CurrentPlant");
                }
            }
            /// <summary>
            /// Turned on only while EXP_WMS is "Y", by AdjustControlStateEdit or the EXP_WMS branch
            /// of CurrentHeader_PropertyChanged.
            /// </summary>
            private bool _IsCheckExpiredEnabled;
            public bool IsCheckExpiredEnabled
            {
                get { return _IsCheckExpiredEnabled; }
                set { _IsCheckExpiredEnabled = value; NotifyPropertyChanged("IsCheckExpiredEnabled"); }
            }

            /// <summary>
            /// Turned on only while RECEIVECHECK is "Y", in the same two places as
            /// IsCheckExpiredEnabled.
            /// </summary>
            private bool _IsReceivingPOEnabled;
            public bool IsReceivingPOEnabled
            {
                get { return _IsReceivingPOEnabled; }
                set { _IsReceivingPOEnabled = value; NotifyPropertyChanged("IsReceivingPOEnabled"); }
            }

            public Mig_SY102010_S_Result CurrentBA
            {
                get { return _CurrentBA; }
                set
                {
                    // Same cascade one level down: a different business area clears the stock
                    // point, and with it CurrentHeader, before BACD is written.
                    if (!Utility.CheckIsEqual(_CurrentBA, value))
                    {
                        CurrentStockPoint = new Mig_SY103010_S_Result();
                    }
                    _CurrentBA = value;
                    CurrentHeader.RemoveEventHandlerPropertyChanged();
                    if (_CurrentBA != null)
                    {
                        CurrentHeader.BACD = _CurrentBA.BACD;

                    }
                    else
                    {
                        _CurrentBA = new Mig_SY102010_S_Result();
                        CurrentHeader.BACD = null;
                    }
                    CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);


                    NotifyPropertyChanged("CurrentBA");
                }
            }
            public Mig_SY103010_S_Result CurrentStockPoint
            {
                get
                {
                    return _CurrentStockPoint;
                }
                set
                {
                    _CurrentStockPoint = value;
                    // A null stock point becomes a blank object, whose null SALESPOINTCD makes
                    // PopulateHeaderDetail fall back to a blank header.
                    if (_CurrentStockPoint == null)
                        _CurrentStockPoint = new Mig_SY103010_S_Result();

                    // PopulateHeaderDetail reads CurrentPlant and CurrentBA, so those two must
                    // already be set when the stock point changes.
                    PopulateHeaderDetail();

                    NotifyPropertyChanged("CurrentStockPoint");
                }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// CurrentHeader exists from the start because the hierarchy setters write into it; the
            /// hierarchy objects stay null until AdjustHierarchy runs.
            /// </summary>
            public INS01ViewModel()
            {
                this.TCODEType = TCODEType.Transaction;
                Header = new IN109010();
                CurrentHeader = new MIG_INS01_GetData_Result();
            }
         #endregion

            #region Method
            /// <summary>
            /// Returns the form to browse mode with only New and the lookups active, then selects
            /// the user's own plant, business area and sales point again.
            /// </summary>
            public override void AdjustDefaultControl()
            {
                this.ValidationMessage = ""; 
                this.State = StateForm.Default;
                this.IsGridEnable = false;
                this.IsNewEnabled = true;
                this.IsEditEnabled = false;
                this.IsDeleteEnabled = false;
                this.IsSaveEnabled = false;
                this.IsCancelEnabled = false;
                this.IsLookUpMasterEnable = true;
                this.IsPrimaryInputControlEnabled = false;
                this.IsAllInputControlEnabled = false;
                this.IsPrintEnabled = false;
                // A fresh header is needed before AdjustHierarchy, because the hierarchy setters
                // write codes into it and attach the change handler to it.
                CurrentHeader = new MIG_INS01_GetData_Result();
                AdjustHierarchy();
                IsReceivingPOEnabled = false;
                IsCheckExpiredEnabled = false;
            }

            /// <summary>
            /// Only New and Edit change the controls; the other states leave the flags as they are.
            /// </summary>
            public override void AdjustControl()
            {
                this.ValidationMessage = ""; 
                switch (this.State)
                {
                    case StateForm.New:
                        this.AdjustControlStateNew();
                        break;
                    case StateForm.Delete:
                        break;
                    case StateForm.Edit:
                        this.AdjustControlStateEdit(); 
                        break;
                    case StateForm.Default:
                        break;
                    case StateForm.Submit:
                        break;
                    default:
                        break;
                }
            }
            private void AdjustControlStateNew()
            {
                this.IsNewEnabled = false;
                this.IsEditEnabled = false;
                this.IsDeleteEnabled = false;
                this.IsSaveEnabled = true;
                this.IsCancelEnabled = true;
                this.IsPrimaryInputControlEnabled = true;
                this.IsAllInputControlEnabled = true;
                this.IsLookUpMasterEnable = true;
                this.IsGridEnable = true;
                // New starts from a blank record with receiving by quantity "Y" and the value,
                // expiry and expiry-date flags "N"; Header is emptied until MappingHeader rebuilds
                // it.
                CurrentHeader = new MIG_INS01_GetData_Result();
                CurrentHeader.POQTY = "Y";
                CurrentHeader.POVAL = "N";
                CurrentHeader.EXP_WMS = "N";
                CurrentHeader.CHKEXPIREDT_WMS = "N";
                Header = new IN109010();
                // The handler is attached only after the defaults are written, so they do not
                // reset CHKEXPIREDT_WMS or POQTY/POVAL through CurrentHeader_PropertyChanged;
                // removing it first keeps it from being attached twice.
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

            }
            private void AdjustControlStateEdit()
            {
                this.IsNewEnabled = false;
                this.IsEditEnabled = false;
                this.IsDeleteEnabled = false;
                this.IsCancelEnabled = false;
                this.IsSaveEnabled = true;
                this.IsCancelEnabled = true;
                // The hierarchy lookups and inputs are locked, so the key of the record being
                // edited cannot change.
                this.IsLookUpMasterEnable = false;
                this.IsPrimaryInputControlEnabled = true;
                this.IsAllInputControlEnabled = true;
                IsCompanyInputEnabled = false;
                IsPlantInputEnabled = false;
                IsBusinessAreaInputEnabled = false;
                IsSalesPointInputEnabled = false;
                // The dependent checkboxes follow the loaded record, matching what
                // CurrentHeader_PropertyChanged would set when the user toggles the flags.
                if (CurrentHeader.EXP_WMS == "Y")
                    IsCheckExpiredEnabled = true;
                else
                    IsCheckExpiredEnabled = false;
                if (CurrentHeader.RECEIVECHECK == "Y")
                    IsReceivingPOEnabled = true;
                else
                    IsReceivingPOEnabled = false;
            }

            /// <summary>
            /// Fills the three levels from the login in top-down order. For example, setting the
            /// plant clears the business area and stock point; setting the business area clears the
            /// stock point again; setting the stock point finally loads the record for that
            /// company, plant, business area and sales point.
            /// </summary>
            private void AdjustHierarchy()
            {
                Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
                plant.PLANTCD = LoginInstance.PlantCD;
                plant.PLANTNM = LoginInstance.PlantNM;
                plant.COMPANYCD = LoginInstance.CompanyCD;
                CurrentPlant = plant;

                Mig_SY102010_S_Result ba = new Mig_SY102010_S_Result();
                ba.BACD = LoginInstance.BACD;
                ba.BANM = LoginInstance.BANM;
                CurrentBA = ba;

                Mig_SY103010_S_Result stockPoint = new Mig_SY103010_S_Result();
                stockPoint.PLANTCD = LoginInstance.PlantCD;
                stockPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
                stockPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
                CurrentStockPoint = stockPoint;

                // Users who are neither head office nor branch get every level locked, branch
                // users may pick only the sales point, and head-office users who are not branch
                // users may change all four.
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
            /// Count and page pass-throughs to the service for each level; the filter calls return
            /// an untyped list that callers cast to the matching IList type.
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

            public override bool IsValidOnSubmit()
            {

                // Header is rebuilt from the current selections before validation, so it never
                // reflects an earlier submit.
                MappingHeader();
                Header.Validate();
                CurrentHeader.Validate();
                // Only Header's result decides; CurrentHeader is validated so that its error text
                // can be shown.
                if (!Header.IsValid)
                {
                    // The message is set only when the base checks passed, so an earlier base
                    // message is not overwritten.
                    if (this.IsBaseValid)
                    {
                        this.ValidationMessage = CurrentHeader.GetErrors();
                    }
                    return false;
                }
                return true;
            }

            private void MappingHeader()
            {
                // Header is reset first, so nothing from an earlier submit is left in it.
                Header = new IN109010();
                CurrentHeader.RemoveEventHandlerPropertyChanged();

                // The codes come from the chosen hierarchy objects, not from whatever was typed
                // into the header, so the saved key always matches the selections.
                CurrentHeader.COMPANYCD = CurrentPlant.COMPANYCD;
                CurrentHeader.PLANTCD = CurrentPlant.PLANTCD;
                CurrentHeader.BACD = CurrentBA.BACD;
                CurrentHeader.SALESPOINTCD = CurrentStockPoint.SALESPOINTCD;
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
                // The audit date is the active profile's open date, not the clock.
                CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                // A new record always takes the current user and open date as creator; an edited
                // record keeps its stored creator and fills in only missing values.
                if (this.State == StateForm.New)
                {
                    CurrentHeader.CREATEBY = LoginInstance.UserCD;
                    CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;
                }
                if (CurrentHeader.CREATEBY== null)
                    CurrentHeader.CREATEBY = LoginInstance.UserCD;
                if (CurrentHeader.CREATEDT==null)
                    CurrentHeader.CREATEDT = LoginInstance.activeProfile.OpenDT;

                // Reattached before the conversion, so CurrentHeader stays live for further edits
                // after a failed submit.
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                Header = Utility.GetConversionResult<IN109010>(CurrentHeader);
            }

            public override void ProcessOnSubmit()
            {
                this.ValidationMessage = ""; 
                switch (this.State)
                {
                    case StateForm.New:
                        this.ProcessAdd();
                        break;
                    case StateForm.Delete:
                        this.ProcessDelete(); 
                        break;
                    case StateForm.Edit:
                        this.ProcessEdit(); 
                        break;
                    case StateForm.Default:
                        break;
                    case StateForm.Submit:
                        break;
                    default:
                        break;
                }
            }

            private void ProcessAdd()
            {
                // The service reports failure by returning a STATUS entry, whose text is shown;
                // any result without that key counts as success and resets the form.
                if (IsValidOnSubmit())
                {
                    Dictionary<string, string> vResult = Common.service.INS01Add(Header);
                    if (vResult.ContainsKey("STATUS"))
                    {
                        this.ValidationMessage = vResult["STATUS"];
                    }
                    else
                    {
                        OnProgressManagerHidden();
                        MessageBox.Show("Submit Success!!");
                        AdjustDefaultControl();
                    }
                }
            }

            private void ProcessEdit()
            {
                if (IsValidOnSubmit())
                {
                    Dictionary<string, string> vResult = Common.service.INS01Edit(Header);
                    if (vResult.ContainsKey("STATUS"))
                    {
                        this.ValidationMessage = vResult["STATUS"];
                    }
                    else
                    {
                        OnProgressManagerHidden();
                        MessageBox.Show("Submit Success!!");
                        AdjustDefaultControl();
                    }
                }
            }

            private void ProcessDelete()
            {
                // Delete runs the same validation as save, so the record must pass Header's checks
                // before it can be removed.
                if (IsValidOnSubmit())
                {
                    Dictionary<string, string> vResult = Common.service.INS01Delete(Header);
                    if (vResult.ContainsKey("STATUS"))
                    {
                        this.ValidationMessage = vResult["STATUS"];
                    }
                    else
                    {
                        OnProgressManagerHidden();
                        MessageBox.Show("Delete Success!!");
                        AdjustDefaultControl();
                    }
                }
            }

            private void PopulateHeaderDetail()
            {
                // No sales point code means nothing can be loaded, so the header is just blanked.
                if (CurrentStockPoint.SALESPOINTCD == null)
                {
                    CurrentHeader = new MIG_INS01_GetData_Result();
                }
                else if (State != WPF.Common.StateForm.New)
                {
                    // A new record keeps what the user entered, so nothing is loaded over it.
                    // FirstOrDefault gives null when no record exists for this key; that null is
                    // replaced with a blank record only in Default state.
                    CurrentHeader = Common.service.MIG_INS01_GetData(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD).FirstOrDefault();

                    // Only browse mode changes the buttons: a found record enables Edit and
                    // Delete, and a missing one enables New and uses a blank record.
                    if (State == WPF.Common.StateForm.Default)
                    {
                        if (CurrentHeader != null)
                        {
                            IsEditEnabled = true;
                            IsDeleteEnabled = true;
                            IsCancelEnabled = true;
                            IsNewEnabled = false;
                        }
                        else
                        {
                            IsEditEnabled = false;
                            IsDeleteEnabled = false;
                            IsCancelEnabled = true;
                            IsNewEnabled = true;
                            CurrentHeader = new MIG_INS01_GetData_Result();
                        }
                        // Removing before adding keeps the handler from being attached twice to
                        // the same record.
                        CurrentHeader.RemoveEventHandlerPropertyChanged();
                        CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                    }
                }
            }

            /// <summary>
            /// Doubles single quotes so a code can sit inside a quoted SQL literal, e.g. O'B
            /// becomes O''B; null passes through unchanged.
            /// </summary>
            private static string EscapeSql(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }

            /// <summary>
            /// Reacts to edits the user makes on the header record: code fields are checked against
            /// the master tables, and the two flag fields reset their dependent fields and
            /// checkboxes.
            /// </summary>
            private void CurrentHeader_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                MIG_INS01_GetData_Result Current = (MIG_INS01_GetData_Result)sender;

                string WhereClause = "";
                dynamic lookupResult = 0;
                switch (e.PropertyName)
                {
                    case "PLANTCD":
                        if (Current.PLANTCD != null)
                        {
                            // The plant filter uses the login's company rather than CurrentPlant,
                            // so only plants of the user's company are found.
                            WhereClause = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSql(LoginInstance.CompanyCD), EscapeSql(Current.PLANTCD));
                            // Only the first row of the window from 0 to 1 is fetched, so a null
                            // result means the code does not exist under the given filter.
                            lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, WhereClause, null)).FirstOrDefault();
                        }
                        break;
                    case "BACD":
                        if (Current.BACD != null)
                        {
                            // Business areas and sales points are scoped by the levels already
                            // chosen above them.
                            WhereClause = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSql(CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant.PLANTCD), EscapeSql(Current.BACD));
                            lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, WhereClause, null)).FirstOrDefault();
                        }
                        break;
                    case "SALESPOINTCD":
                        if (Current.SALESPOINTCD != null)
                        {
                            WhereClause = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSql(CurrentPlant.COMPANYCD), EscapeSql(CurrentPlant.PLANTCD), EscapeSql(CurrentBA.BACD), EscapeSql(Current.SALESPOINTCD));
                            lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, WhereClause, null)).FirstOrDefault();
                        }
                        break;
                    case "EXP_WMS":
                        // Changing the expiry flag always resets the expiry-date check to "N"; the
                        // handler is off so that write does not re-enter this method.
                        Current.RemoveEventHandlerPropertyChanged();
                        Current.CHKEXPIREDT_WMS = "N";
                        Current.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                        if (Current.EXP_WMS == "Y")
                            IsCheckExpiredEnabled = true;
                        else
                            IsCheckExpiredEnabled = false;
                        break;
                    case "RECEIVECHECK":
                        Current.RemoveEventHandlerPropertyChanged();
                        // Turning receiving check on defaults to quantity with no value setting;
                        // turning it off clears both.
                        if (Current.RECEIVECHECK == "Y")
                        {
                            Current.POQTY = "Y";
                            Current.POVAL = null;
                            IsReceivingPOEnabled = true;
                        }
                        else
                        {
                            IsReceivingPOEnabled = false;
                            Current.POVAL = null;
                            Current.POQTY = null;
                        }
                        Current.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                        break;

                }
                // Only a code lookup can produce null, so this message appears only for an unknown
                // plant, business area or sales point code.
                if (lookupResult == null)
                {
                    ValidationMessage = "Data Not Found";
                }

                // lookupResult starts as the int 0 and only changes when a code lookup runs, so a value that
                // is not an int means a lookup ran. A null result also passes this test and goes
                // on to reset the matching level.
                if (!(lookupResult is int))
                {
                    CurrentHeader.RemoveEventHandlerPropertyChanged();
                    switch (e.PropertyName)
                    {
                        case "PLANTCD":
                            // The dynamic result goes through the matching setter, which runs the
                            // usual cascade; a null result becomes a blank object there, clearing
                            // that level and everything below it.
                            CurrentPlant = lookupResult;
                            break;
                        case "BACD":
                            CurrentBA = lookupResult;
                            break;
                        case "SALESPOINTCD":
                            CurrentStockPoint = lookupResult;
                            break;

                    }
            
                    CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                }
            }
            #endregion
        }
    }
