/*
 * Drives a screen that edits a header record and its grid of account rows for one company, plant,
 * business area and sales point. Choosing a plant, business area or stock point cascades: a
 * changed plant resets the business area, a changed business area resets the stock point, and
 * setting the stock point reloads the header and rows from Common.service. Header code edits and
 * row account edits are checked against the lookup services through property-changed handlers,
 * which are detached around programmatic writes. On submit in EDIT state, the header is mapped and
 * validated, rows are split into added, edited and deleted lists, and all of it goes to ARS01Edit
 * in one call.
 */
using DAL.DomainObject;
using WPF.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace NorreVex.ViewModel
{
    public class ARS01ViewModel : ViewModelBase
    {
        /// <summary>
        /// Editable header bound to the screen; the plant, business area and stock point setters
        /// write its codes, so it must be non-null before any of them runs.
        /// </summary>
        private Mig_ARS01_GetData_H_Result _CurrentHeader;
        /// <summary>
        /// Domain form of CurrentHeader, rebuilt by MappingHeader and sent to ARS01Edit.
        /// </summary>
        private AR100010 _Header;
        private ObservableCollection<Mig_ARS01_GetData_D_Result> _GridItemCollections;
        /// <summary>
        /// Rows removed from the grid since the last reset; AdjustDefaultControl clears it, and
        /// IsDetailValidOnSubmit sends only its non-local rows for deletion.
        /// </summary>
        private List<Mig_ARS01_GetData_D_Result> _DeletedItem = new List<Mig_ARS01_GetData_D_Result>();
        private Mig_ARS01_GetData_D_Result _Detail;
        /// <summary>
        /// Selected plant, business area and stock point form a chain; each setter swaps null for
        /// an empty object, so the getters do not return null once a setter has run.
        /// </summary>
        private Mig_SY101010_S_Result _CurrentPlant;
        private Mig_SY102010_S_Result _CurrentBA;
        private Mig_SY103010_S_Result _CurrentStockPoint;
        private Mig_GL001020_S_Result _CurrentAccount;
        public Mig_ARS01_GetData_H_Result CurrentHeader
        {
            get { return _CurrentHeader; }
            set
            {
                _CurrentHeader = value;
                NotifyPropertyChanged("CurrentHeader");
            }
        }
        public AR100010 Header
        {
            get { return _Header; }
            set
            {
                _Header = value;
                NotifyPropertyChanged("Header");
            }
        }
        public ObservableCollection<Mig_ARS01_GetData_D_Result> GridItemCollections
        {
            get { return _GridItemCollections; }
            set
            {
                _GridItemCollections = value;
                NotifyPropertyChanged("GridItemCollections");
            }
        }
        public List<Mig_ARS01_GetData_D_Result> DeletedItem
        {
            get { return _DeletedItem; }
            set { _DeletedItem = value; }
        }
        public Mig_ARS01_GetData_D_Result Detail
        {
            get { return _Detail; }
            set
            {
                _Detail = value;
                NotifyPropertyChanged("Detail");
            }
        }

        /// <summary>
        /// When Utility.CheckIsEqual reports a different plant, the business area is reset to an
        /// empty object, which in turn resets the stock point. The plant and company codes are then
        /// copied into CurrentHeader with its change handler detached, so these writes do not start
        /// another lookup.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return _CurrentPlant; }
            set
            {
                if (!Utility.CheckIsEqual(_CurrentPlant, value))
                {
                    CurrentBA = new Mig_SY102010_S_Result();
                }
                _CurrentPlant = value;

                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_CurrentPlant != null)
                {
                    CurrentHeader.PLANTCD = _CurrentPlant.PLANTCD;
                    CurrentHeader.COMPANYCD = _CurrentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant is kept as an empty object and clears both header codes, so
                    // later reads such as CurrentPlant.COMPANYCD do not need a null check.
                    _CurrentPlant = new Mig_SY101010_S_Result();
                    CurrentHeader.PLANTCD = null;
                    CurrentHeader.COMPANYCD = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }
        /// <summary>
        /// Same pattern one level down: a changed business area resets CurrentStockPoint, whose
        /// setter calls PopulateHeaderDetail; with an empty stock point that call loads nothing.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return _CurrentBA; }
            set
            {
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
        /// <summary>
        /// This is the end of the cascade: every assignment, including the empty objects set by
        /// CurrentBA, runs PopulateHeaderDetail, which reloads the header and grid once all four
        /// codes are present.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return _CurrentStockPoint; }
            set
            {
                _CurrentStockPoint = value ?? new Mig_SY103010_S_Result();

                PopulateHeaderDetail();
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }
        public Mig_GL001020_S_Result CurrentAccount
        {
            get { return _CurrentAccount; }
            set
            {
                _CurrentAccount = value;
                NotifyPropertyChanged("CurrentAccount");
            }
        }
        /// <summary>
        /// CurrentHeader is created here because the location setters dereference it.
        /// </summary>
        public ARS01ViewModel()
        {
            TCODEType = TCODEType.DETAIL;
            Header = new AR100010();
            CurrentHeader = new Mig_ARS01_GetData_H_Result();
            GridItemCollections = new ObservableCollection<Mig_ARS01_GetData_D_Result>();

            DeletedItem = new List<Mig_ARS01_GetData_D_Result>();
        }

        /// <summary>
        /// Returns the screen to IDLE with every action off except master lookup. It then starts a
        /// fresh header and clears pending deletions before AdjustHierarchy reselects the login
        /// location, which ends in PopulateHeaderDetail loading that location's data.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            ValidationMessage = "";

            State = StateForm.IDLE;
            IsGridEnable = false;
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsLookUpMasterEnable = true;
            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = false;
            IsPrintEnabled = false;

            // Must come before AdjustHierarchy, because the CurrentPlant and CurrentBA setters
            // write into CurrentHeader.
            CurrentHeader = new Mig_ARS01_GetData_H_Result();
            DeletedItem.Clear();
            AdjustHierarchy();
        }
        /// <summary>
        /// Only EDIT changes any controls; the other states leave them as they are.
        /// </summary>
        public override void AdjustControl()
        {
            ValidationMessage = "";
            switch (State)
            {
                case StateForm.NEW: break;
                case StateForm.VIEW: break;
                case StateForm.EDIT:
                    AdjustControlStateEdit();
                    break;
                case StateForm.IDLE: break;
                case StateForm.PRINT: break;
            }
        }
        /// <summary>
        /// Opens the grid and inputs for editing while the location inputs stay locked, so the
        /// loaded header cannot move to another location during an edit.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsCancelEnabled = false;

            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsLookUpMasterEnable = false;

            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            IsGridEnable = true;
            // Gives the user one blank row to type into when the loaded location has no rows.
            if (GridItemCollections.Count() == 0) AddItemRow();

            IsCompanyInputEnabled = false;
            IsPlantInputEnabled = false;
            IsBusinessAreaInputEnabled = false;
            IsSalesPointInputEnabled = false;
        }
        /// <summary>
        /// Assigns plant, business area and stock point from LoginInstance in that order, so the
        /// stock point assignment runs last and sees all four codes. Input rights: isCabang unlocks
        /// only the sales point, isHO without isCabang unlocks all four, and any other login
        /// unlocks none.
        /// </summary>
        private void AdjustHierarchy()
        {
            CurrentPlant = new Mig_SY101010_S_Result() { PLANTCD = LoginInstance.PlantCD, PLANTNM = LoginInstance.PlantNM, COMPANYCD = LoginInstance.CompanyCD };
            CurrentBA = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            CurrentStockPoint = new Mig_SY103010_S_Result() { PLANTCD = LoginInstance.PlantCD, SALESPOINTCD = LoginInstance.SalesPointCD, SALESPOINTNM = LoginInstance.SalesPointNM };

            if (LoginInstance.isHO || LoginInstance.isCabang)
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
            else
            {
                IsCompanyInputEnabled = false;
                IsPlantInputEnabled = false;
                IsBusinessAreaInputEnabled = false;
                IsSalesPointInputEnabled = false;
            }
        }
        #region LookupPlant
        /// <summary>
        /// Each lookup pair works the same way: the Count method returns the number of matches for
        /// a WHERE fragment, and the Filter method returns one page between RowStart and RowFinish.
        /// The handlers below call Filter with 0 and 1 and cast the result to a typed list to take
        /// its first match.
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
        #region Lookup BA
        public int LookupBAProcessCount(string Where)
        {
            return Common.service.Mig_SY102010_C(Where);
        }
        public object LookupBAProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY102010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion
        #region Lookup StockPoint
        public int LookupStockPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }

        public object LookupStockPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion
        #region Lookup Account
        public int LookupAccountProcessCount(string Where)
        {
            return Common.service.Mig_GL001020_C(Where);
        }

        public object LookupAccountProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_GL001020_S(RowStart, RowFinish, Where, OrderBy);
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted literal in the WHERE fragments,
        /// for example a'b becomes a''b; null stays null, which string.Format writes as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region ProcessValidOnSubmit
        /// <summary>
        /// MappingHeader runs first so Header reflects the current selections. Both objects are
        /// validated, but only Header.IsValid decides the result; the message comes from
        /// CurrentHeader's errors, and only when base.IsBaseValid holds.
        /// </summary>
        public override bool IsValidOnSubmit()
        {
            MappingHeader();

            Header.Validate();
            CurrentHeader.Validate();

            if (!Header.IsValid)
            {
                if (base.IsBaseValid)
                    ValidationMessage = CurrentHeader.GetErrors();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rows with a null ACCOUNT, such as the trailing blank row, are skipped. The rest get NO
        /// values 1, 2, 3… in grid order and are sorted by ISLOCAL into AddedItems (true) or
        /// EditedItems (false). The first invalid row is flagged and stops the check, so the lists
        /// may already be partly filled when it returns false.
        /// </summary>
        private bool IsDetailValidOnSubmit(List<AR100012> AddedItems, List<AR100012> EditedItems, List<AR100012> DeletedItems)
        {
            bool res = true;
            int cnt = 0;
            int NoUrut = 1;

            foreach (var item in GridItemCollections.Where(s => s.ACCOUNT != null))
            {
                var objItem = item;
                if (objItem != null)
                {
                    AR100012 detailRow = new AR100012();

                    detailRow = MappingDetail(objItem, NoUrut);
                    detailRow.Validate();
                    if (!detailRow.IsValid)
                    {
                        ValidationMessage = "Grid Section : " + detailRow.GetErrors();
                        SetHasErrosCustomValidation(objItem);
                        return false;
                    }
                    else
                    {
                        if (objItem.ISLOCAL)
                            AddedItems.Add(detailRow);
                        else
                            EditedItems.Add(detailRow);
                    }
                    NoUrut = NoUrut + 1;
                }
            }

            #region DeletedItem
            // Only rows with ISLOCAL false go to the deletion list, and rows that fail Validate
            // are left out without any message.
            foreach (var item in DeletedItem.Where(s => s.ISLOCAL == false))
            {
                var objItem = item;
                AR100012 detailRow = Utility.GetConversionResult<AR100012>(objItem);
                detailRow.Validate();
                if (detailRow.IsValid)
                {
                    DeletedItems.Add(detailRow);
                }
            }
            #endregion

            // Counts every row beyond the first in each ACCOUNT group. For accounts A, A, B, the A
            // group adds 1, so cnt is 1 and submit fails. Rows with a null ACCOUNT form a group of
            // their own and are counted the same way.
            cnt = GridItemCollections.GroupBy(s => new { s.ACCOUNT }).SelectMany(s => s.Skip(1)).ToList().Count;
            if (cnt >= 1)
            {
                ValidationMessage = "There are duplicate data";
                return false;
            }

            return res;
        }
        /// <summary>
        /// Only EDIT submits anything; the other states return with the message cleared.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            ValidationMessage = "";

            switch (State)
            {
                case StateForm.NEW: break;
                case StateForm.VIEW: break;
                case StateForm.EDIT:
                    ProcessEdit();
                    break;
                case StateForm.IDLE: break;
                case StateForm.PRINT: break;
            }
        }
        /// <summary>
        /// Sends everything only after both header and row validation pass. A STATUS key in the
        /// reply is shown as the error; without it, the progress display is hidden, success is
        /// announced, and the screen is reset to its default state.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                List<AR100012> AddedDetail = new List<AR100012>();
                List<AR100012> EditedDetail = new List<AR100012>();
                List<AR100012> DeletedDetail = new List<AR100012>();
                if (IsDetailValidOnSubmit(AddedDetail, EditedDetail, DeletedDetail))
                {
                    var valueDictionary = Common.service.ARS01Edit(Header, AddedDetail, EditedDetail, DeletedDetail);
                    if (valueDictionary.ContainsKey("STATUS"))
                        ValidationMessage = valueDictionary["STATUS"];
                    else
                    {
                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Submit Success!!");
                        AdjustDefaultControl();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies the current selections, the user code and the active profile's open date into
        /// CurrentHeader with its handler detached, then converts it into Header.
        /// </summary>
        private void MappingHeader()
        {
            CurrentHeader.RemoveEventHandlerPropertyChanged();
            CurrentHeader.COMPANYCD = CurrentPlant.COMPANYCD;
            CurrentHeader.PLANTCD = CurrentPlant.PLANTCD;
            CurrentHeader.BACD = CurrentBA.BACD;
            CurrentHeader.SALESPOINTCD = CurrentStockPoint.SALESPOINTCD;
            CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            CurrentHeader.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

            Header = Utility.GetConversionResult<AR100010>(CurrentHeader);
        }
        /// <summary>
        /// Converts one grid row and stamps it with the header's location codes and the given
        /// sequence number, so every detail row sent carries the header's keys.
        /// </summary>
        private AR100012 MappingDetail(Mig_ARS01_GetData_D_Result item, int? NoUrut)
        {
            AR100012 TempDetail = Utility.GetConversionResult<AR100012>(item);
            TempDetail.COMPANYCD = CurrentHeader.COMPANYCD;
            TempDetail.PLANTCD = CurrentHeader.PLANTCD;
            TempDetail.BACD = CurrentHeader.BACD;
            TempDetail.SALESPOINTCD = CurrentHeader.SALESPOINTCD;
            TempDetail.NO = NoUrut;

            return TempDetail;
        }
        #region GridSection
        /// <summary>
        /// A new blank row gets the row handler attached; the detach before the attach leaves
        /// exactly one handler on it.
        /// </summary>
        private void AddItemRow()
        {
            Detail = new Mig_ARS01_GetData_D_Result();
            Detail.RemoveEventHandlerPropertyChanged();
            Detail.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
            GridItemCollections.Add(Detail);
        }
        /// <summary>
        /// Adds a row only if no row with a null ACCOUNT exists, so the grid holds at most one
        /// blank row at a time.
        /// </summary>
        public void AddNewGridRow()
        {
            if (IsGridEnable)
            {
                if (GridItemCollections.Where(s => s.ACCOUNT == null).Count() < 1)
                    AddItemRow();
            }
        }
        private void GridItemCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the row's error flag with the handler detached, so the flag change does not run
        /// Detail_PropertyChanged.
        /// </summary>
        private void SetHasErrosCustomValidation(Mig_ARS01_GetData_D_Result item)
        {
            item.RemoveEventHandlerPropertyChanged();
            item.HasErrosCustomValidation = true;
            item.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }
        /// <summary>
        /// Runs with the row's own handler detached. lookupResult starts as 0, so "Data Not Found"
        /// appears only when the account lookup actually runs and finds nothing. The counted rows
        /// include the changed row itself, so a count of 1 means the account is unique. The lookup
        /// result is used only for the message and is not written back to the row.
        /// </summary>
        private void Detail_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Mig_ARS01_GetData_D_Result changedDetail = (Mig_ARS01_GetData_D_Result)sender;

            changedDetail.RemoveEventHandlerPropertyChanged();
            string Where = "";
            dynamic lookupResult = 0;
            switch (e.PropertyName)
            {
                case "ACCOUNT":
                    if (GridItemCollections.Where(s => s.ACCOUNT == changedDetail.ACCOUNT).Count() <= 1)
                    {
                        Where = string.Format(" A.ACTCD = '{0}' ", EscapeSqlValue(changedDetail.ACCOUNT));
                        lookupResult = ((IList<Mig_GL001020_S_Result>)LookupAccountProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    else
                    {
                        ValidationMessage = ("Data already exist!");
                    }
                    break;
            }

            if (lookupResult == null)
            {
                ValidationMessage = "Data Not Found";
            }

            changedDetail.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }
        /// <summary>
        /// Works only in NEW or EDIT. A delete moves the row from the grid to DeletedItem and adds
        /// a blank row if the grid becomes empty. UndoDelete only takes the row out of DeletedItem;
        /// it does not put it back into GridItemCollections.
        /// </summary>
        public void ManipulateGridItem(object item, StateDetail state)
        {
            if (State == StateForm.NEW || State == StateForm.EDIT)
            {
                Mig_ARS01_GetData_D_Result gridItem = (Mig_ARS01_GetData_D_Result)item;
                if (DeletedItem == null)
                    DeletedItem = new List<Mig_ARS01_GetData_D_Result>();

                if (state == StateDetail.Delete)
                {
                    DeletedItem.Add(gridItem);
                    GridItemCollections.Remove(gridItem);

                    if (GridItemCollections.Count == 0)
                        AddItemRow();
                }
                else if (state == StateDetail.UndoDelete)
                    DeletedItem.Remove(gridItem);
            }
        }
        /// <summary>
        /// The item must be in GridItemCollections; otherwise gridItem is null and the next line
        /// throws. The handler is detached, so filling ACCOUNT from the lookup skips the duplicate
        /// check and the account lookup in Detail_PropertyChanged.
        /// </summary>
        public void PopulateGridItem(object item)
        {
            Mig_ARS01_GetData_D_Result gridItem = GridItemCollections.Where(s => s == (Mig_ARS01_GetData_D_Result)item).FirstOrDefault();
            gridItem.RemoveEventHandlerPropertyChanged();

            if (CurrentAccount != null)
            {
                // GetValueOrDefault turns a missing ACTCD into the text of its type's default
                // value.
                gridItem.ACCOUNT = CurrentAccount.ACTCD.GetValueOrDefault().ToString();
                gridItem.DESCRIPTION = CurrentAccount.ACTNM;
            }
            gridItem.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }

        /// <summary>
        /// Writes ASSIGNTO with the handler detached; the item must be in GridItemCollections, as
        /// in PopulateGridItem.
        /// </summary>
        public void PopulateAssignTo(object item, string Value)
        {
            Mig_ARS01_GetData_D_Result gridItem = GridItemCollections.Where(s => s == (Mig_ARS01_GetData_D_Result)item).FirstOrDefault();
            gridItem.RemoveEventHandlerPropertyChanged();
            gridItem.ASSIGNTO = Value;
            gridItem.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }

        public string GetAssignTo(object item)
        {
            Mig_ARS01_GetData_D_Result gridItem = GridItemCollections.Where(s => s == (Mig_ARS01_GetData_D_Result)item).FirstOrDefault();
            return gridItem.ASSIGNTO;
        }
        #endregion
        /// <summary>
        /// Checks a typed header code against its master table, filtered by the codes above it.
        /// lookupResult stays 0 when the property is not one of the three or its value is null, and
        /// then nothing is applied. A found record is assigned to the matching selection, starting
        /// its cascade. A missing record (null) sets "Data Not Found" and is also assigned, so the
        /// setter replaces it with an empty object and clears the header codes.
        /// </summary>
        private void CurrentHeader_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Mig_ARS01_GetData_H_Result changedHeader = (Mig_ARS01_GetData_H_Result)sender;

            string Where = "";
            dynamic lookupResult = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (changedHeader.PLANTCD != null)
                    {
                        // Unlike the other cases, the plant filter takes the company code from
                        // LoginInstance rather than from CurrentPlant.
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSqlValue(LoginInstance.CompanyCD), EscapeSqlValue(changedHeader.PLANTCD));
                        lookupResult = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "BACD":
                    if (changedHeader.BACD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(changedHeader.BACD));
                        lookupResult = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
                case "SALESPOINTCD":
                    if (changedHeader.SALESPOINTCD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSqlValue(CurrentPlant.COMPANYCD), EscapeSqlValue(CurrentPlant.PLANTCD), EscapeSqlValue(CurrentBA.BACD), EscapeSqlValue(changedHeader.SALESPOINTCD));
                        lookupResult = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;
            }

            if (lookupResult == null)
            {
                ValidationMessage = "Data Not Found";
            }

            if (!(lookupResult is int))
            {
                // Detached so the setters' writes to CurrentHeader do not run this handler again.
                CurrentHeader.RemoveEventHandlerPropertyChanged();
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
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
        }
        /// <summary>
        /// Does nothing until all three selections and all four codes are set. If a header exists
        /// for that location, its rows are loaded, marked as not local, given the row handler, and
        /// Edit is enabled. If not, an empty header with those codes and an empty grid replace the
        /// old ones, and Edit is disabled.
        /// </summary>
        private void PopulateHeaderDetail()
        {
            if (CurrentPlant != null && CurrentBA != null && CurrentStockPoint != null)
            {
                if (CurrentPlant.COMPANYCD != null && CurrentPlant.PLANTCD != null && CurrentBA.BACD != null && CurrentStockPoint.SALESPOINTCD != null)
                {
                    // Replacing CurrentHeader drops the old object, so the handler has to be
                    // attached to the new one below.
                    CurrentHeader = Common.service.Mig_ARS01_GetData_H(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD).FirstOrDefault();
                    if (CurrentHeader != null)
                    {
                        GridItemCollections = Common.service.Mig_ARS01_GetData_D(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD);

                        foreach (Mig_ARS01_GetData_D_Result TempDetail in GridItemCollections)
                        {
                            TempDetail.ISLOCAL = false;
                            TempDetail.RemoveEventHandlerPropertyChanged();
                            TempDetail.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
                        }
                        IsEditEnabled = true;
                        CurrentHeader.RemoveEventHandlerPropertyChanged();
                        CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                    }
                    else
                    {
                        CurrentHeader = new Mig_ARS01_GetData_H_Result() { COMPANYCD = CurrentPlant.COMPANYCD, PLANTCD = CurrentPlant.PLANTCD, BACD = CurrentBA.BACD, SALESPOINTCD = CurrentStockPoint.SALESPOINTCD };
                        CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                        GridItemCollections = new ObservableCollection<Mig_ARS01_GetData_D_Result>();
                        IsEditEnabled = false;
                    }
                }
            }
        }
    }
}
