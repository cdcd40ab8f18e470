/*
 * Drives a document entry screen built from one header record (CurrentHeader), a plant, business
 * area and sales point hierarchy, and a grid of payment rows saved through Common.service.
 * AdjustDefaultControl resets everything, AdjustControl then prepares the New or Edit state, and
 * choosing a record in CurrentLookHeader loads a saved document through PopulateHeaderDetail.
 * CurrentHeader_PropertyChanged resolves typed header codes and Detail_PropertyChanged reacts to
 * row edits. Most code that writes to these objects detaches the handler first and reattaches it
 * afterwards, so its own writes do not start those lookups. ProcessOnSubmit validates the header,
 * sorts the grid rows into added, edited and deleted lists and sends them to the service's add,
 * edit or delete call. CurrentHeader must exist before any hierarchy, bank or cheque property is
 * set, because each of those setters writes into it.
 */
using DAL.DomainObject;
using DAL.DomainObject.CustomModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class OEM086ViewModel : ViewModelBase
    {
        /// <summary>
        /// Both dates start at the clock time. AdjustDefaultControl replaces OpenDate with the
        /// profile open date, and only AdjustControlStateNew sets EndDate, from the profile period
        /// end.
        /// </summary>
        private DateTime openDate = DateTime.Now;
        private DateTime endDate = DateTime.Now;
        private string totAmt;
        /// <summary>
        /// Bindable enable flags. IsDocType and IsCollectionNo are true in the default state and
        /// false in New and Edit. IsRedisplay is on in New unless the header TYPE is "1", and off
        /// in Edit.
        /// </summary>
        private bool _IsDocType = false, _IsCollectionNo = false, _IsRedisplay = false, _IsRedisplayActive = false,
            _IsCustomerGroupActive = false, _IsCustomerActive = false, _IsRefActive = false;

        private int _IsSelected;
        /// <summary>
        /// Shows "*NEW*" while a new document is entered and the saved number after a load.
        /// PopulateHeaderDetail writes into it, so it must be non-null by then.
        /// </summary>
        private DocumentNumber docNo;
        /// <summary>
        /// The record being entered or edited. AdjustDefaultControl creates a fresh one and
        /// PopulateHeaderDetail swaps in the loaded header. The hierarchy, bank and cheque setters
        /// dereference it without a null check.
        /// </summary>
        private OE201014 currentHeader;
        /// <summary>
        /// Raw header row from the last PopulateHeaderDetail call, before conversion to OE201014.
        /// </summary>
        private MIG_OEM086_GetData_H_Result header;
        /// <summary>
        /// ManipulateGridItem removes a deleted row from this list, and AddItemRow recreates the
        /// list if it was set to null.
        /// </summary>
        private List<MIG_OEM086_GETDATA_Result> newAddedItem = new List<MIG_OEM086_GETDATA_Result>();
        /// <summary>
        /// Grid rows removed by the user. At submit, those with ISLOCAL false are converted and
        /// sent as deletions. ManipulateGridItem takes a row out again when its removal is
        /// canceled.
        /// </summary>
        private List<MIG_OEM086_GETDATA_Result> deletedItem = new List<MIG_OEM086_GETDATA_Result>();
        /// <summary>
        /// Detail is the row whose payment choices PopulateList fills: the row AddItemRow just
        /// added or the row ExtractDataFromGrid last received. DetailSumary plays the same part for
        /// the summary grid.
        /// </summary>
        private MIG_OEM086_GETDATA_Result detail, detailSumary;
        /// <summary>
        /// Selection from a header lookup; assigning a non-null value loads that document.
        /// </summary>
        private Mig_OE201014_2_S_Result _currentLookHeader;
        /// <summary>
        /// Hierarchy selections. They are set top-down, and each setter resets the level below it
        /// to an empty object when the value changes, so a new plant clears the business area and
        /// sales point.
        /// </summary>
        private Mig_SY101010_S_Result _currentPlant;
        private Mig_SY102010_S_Result _currentBA;
        private Mig_SY103010_S_Result _currentStockPoint;
        /// <summary>
        /// Cheque selections made by cheque or giro number and by cheque bank code.
        /// PopulateGridContent copies the chosen one into a grid row.
        /// </summary>
        private Mig_OE201014_S_Result _currentDetailCheckNoBank;
        private Mig_OE201014_S_Result _currentDetailCheckBank;
        private Mig_AP001060_S_Result _currentBank;

        /// <summary>
        /// The IsGridEnable setter keeps IsGridReadOnly as the inverse of isGridEnable. Assigning
        /// IsGridReadOnly directly breaks that pairing until IsGridEnable is set again.
        /// </summary>
        private bool isGridEnable;
        private bool isGridReadOnly;
        private bool isLookUpMasterEnable;
        /// <summary>
        /// Payment rows and summary rows bound to the two grids. PopulateHeaderDetail replaces
        /// GridItemCollections with a new instance, so a CollectionChanged subscription on the old
        /// instance has to be made again on the new one, as PopulateHeaderDetail does.
        /// </summary>
        private ObservableCollection<MIG_OEM086_GETDATA_Result> gridItemCollections;
        private ObservableCollection<MIG_OEM086_GETDATA_Result> gridItemCollectionsSumary;

        public string TotAmt
        {
            get { return totAmt; }
            set
            {
                totAmt = value;
                NotifyPropertyChanged("TotAmt");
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

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        public bool IsDocType
        {
            get { return _IsDocType; }
            set
            {
                _IsDocType = value;
                NotifyPropertyChanged("IsDocType");
            }
        }

        public bool IsCollectionNo
        {
            get { return _IsCollectionNo; }
            set
            {
                _IsCollectionNo = value;
                NotifyPropertyChanged("IsCollectionNo");
            }
        }

        public bool IsRedisplay
        {
            get { return _IsRedisplay; }
            set
            {
                _IsRedisplay = value;
                NotifyPropertyChanged("IsRedisplay");
            }
        }

        public bool IsRedisplayActive
        {
            get { return _IsRedisplayActive; }
            set
            {
                _IsRedisplayActive = value;
                NotifyPropertyChanged("IsRedisplayActive");
            }
        }

        public bool IsCustomerGroupActive
        {
            get { return _IsCustomerGroupActive; }
            set
            {
                _IsCustomerGroupActive = value;
                NotifyPropertyChanged("IsCustomerGroupActive");
            }
        }

        public bool IsCustomerActive
        {
            get { return _IsCustomerActive; }
            set
            {
                _IsCustomerActive = value;
                NotifyPropertyChanged("IsCustomerActive");
            }
        }

        public bool IsRefActive
        {
            get { return _IsRefActive; }
            set
            {
                _IsRefActive = value;
                NotifyPropertyChanged("IsRefActive");
            }
        }

        public int IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public DocumentNumber DocNo
        {
            get { return docNo; }
            set
            {
                docNo = value;
                NotifyPropertyChanged("DocNo");
            }
        }

        public List<MIG_OEM086_GETDATA_Result> NewAddedItem
        {
            get { return newAddedItem; }
            set { newAddedItem = value; }
        }

        public List<MIG_OEM086_GETDATA_Result> DeletedItem
        {
            get { return deletedItem; }
            set { deletedItem = value; }
        }

        public OE201014 CurrentHeader
        {
            get { return currentHeader; }
            set
            {
                currentHeader = value;
                NotifyPropertyChanged("CurrentHeader");
            }
        }

        public MIG_OEM086_GetData_H_Result Header
        {
            get { return header; }
            set { header = value; }
        }

        public MIG_OEM086_GETDATA_Result Detail
        {
            get { return detail; }
            set
            {
                detail = value;
                NotifyPropertyChanged("Detail");
            }
        }

        public MIG_OEM086_GETDATA_Result DetailSumary
        {
            get { return detailSumary; }
            set
            {
                detailSumary = value;
                NotifyPropertyChanged("DetailSumary");
            }
        }

        #region Properties

        /// <summary>
        /// A non-null value loads the document through PopulateHeaderDetail and switches the
        /// toolbar to edit, delete and cancel. The load is keyed by the current plant, business
        /// area and sales point plus the lookup row's DOCNO. A null value is stored as an empty
        /// object, so the getter does not return null after a set.
        /// </summary>
        public Mig_OE201014_2_S_Result CurrentLookHeader
        {
            get { return _currentLookHeader; }
            set
            {
                _currentLookHeader = value;
                if (_currentLookHeader != null)
                {
                    // The flags below are set even when the service finds no header for these
                    // codes. In that case PopulateHeaderDetail changes nothing and the grid keeps
                    // its rows.
                    PopulateHeaderDetail(CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD,
                        CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD, CurrentLookHeader.DOCNO.ToString());

                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                    IsNewEnabled = false;
                    IsCancelEnabled = true;
                }
                else
                {
                    _currentLookHeader = new Mig_OE201014_2_S_Result();
                }

                NotifyPropertyChanged("CurrentLookHeader");
            }
        }

        /// <summary>
        /// The change check runs before the field is assigned, so the CurrentBA reset and the
        /// cascade it starts still see the old plant. Traced in the New state, with CheckIsEqual
        /// reporting each pair as different: a new plant sets CurrentBA empty, which sets
        /// CurrentStockPoint empty, which runs AdjustDefaultInputState and copies the old plant
        /// codes into the header. The lines below then overwrite PLANTCD and COMPANYCD with the new
        /// plant's codes.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return _currentPlant; }
            set
            {
                if (!Utility.CheckIsEqual(_currentPlant, value))
                {
                    CurrentBA = new Mig_SY102010_S_Result();
                }
                _currentPlant = value;
                // Writes into the header happen with its handler detached, so they do not run the
                // plant lookup in CurrentHeader_PropertyChanged a second time.
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentPlant != null)
                {
                    CurrentHeader.PLANTCD = _currentPlant.PLANTCD;
                    CurrentHeader.COMPANYCD = _currentPlant.COMPANYCD;
                }
                else
                {
                    // A null plant becomes an empty object, so later reads such as
                    // CurrentPlant.COMPANYCD do not throw; the header codes are cleared.
                    _currentPlant = new Mig_SY101010_S_Result();
                    CurrentHeader.PLANTCD = null;
                    CurrentHeader.COMPANYCD = null;
                }

                // A header created by AdjustDefaultControl gets its handler here and from the same
                // pair in CurrentBA and CurrentStockPoint, because AdjustHierarchy sets all three
                // after the header is made.
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        /// <summary>
        /// Same pattern as CurrentPlant one level down. A changed business area resets
        /// CurrentStockPoint before the new value is stored, and null becomes an empty object with
        /// BACD cleared in the header.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBA
        {
            get { return _currentBA; }
            set
            {
                if (!Utility.CheckIsEqual(_currentBA, value))
                {
                    CurrentStockPoint = new Mig_SY103010_S_Result();
                }
                _currentBA = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentBA != null)
                {
                    CurrentHeader.BACD = _currentBA.BACD;
                }
                else
                {
                    _currentBA = new Mig_SY102010_S_Result();
                    CurrentHeader.BACD = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentBA");
            }
        }

        /// <summary>
        /// A changed sales point calls AdjustDefaultInputState, which acts only in the New state.
        /// It runs before the new value is stored, so the header briefly gets the old SALESPOINTCD
        /// until the lines below write the new one.
        /// </summary>
        public Mig_SY103010_S_Result CurrentStockPoint
        {
            get { return _currentStockPoint; }
            set
            {
                if (!Utility.CheckIsEqual(_currentStockPoint, value))
                {
                    AdjustDefaultInputState(true);
                }
                _currentStockPoint = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentStockPoint != null)
                {
                    CurrentHeader.SALESPOINTCD = _currentStockPoint.SALESPOINTCD;
                }
                else
                {
                    _currentStockPoint = new Mig_SY103010_S_Result();
                    CurrentHeader.SALESPOINTCD = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentStockPoint");
            }
        }

        /// <summary>
        /// The selection is kept only when _currentBank is non-null. Before CurrentBank is first
        /// assigned, any value here is replaced by an empty object and CHQGIRONO in the header is
        /// cleared. AdjustControlStateNew assigns CurrentBank before this property and
        /// CurrentDetailCheckBank.
        /// </summary>
        public Mig_OE201014_S_Result CurrentDetailCheckNoBank
        {
            get { return _currentDetailCheckNoBank; }
            set
            {
                _currentDetailCheckNoBank = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentBank != null && _currentDetailCheckNoBank != null)
                {
                    CurrentHeader.CHQGIRONO = _currentDetailCheckNoBank.CHQGIRONO;
                }
                else
                {
                    _currentDetailCheckNoBank = new Mig_OE201014_S_Result();
                    CurrentHeader.CHQGIRONO = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentDetailCheckNoBank");
            }
        }

        /// <summary>
        /// Same rule as CurrentDetailCheckNoBank, applied to the cheque bank code BANKCD_CHQ.
        /// </summary>
        public Mig_OE201014_S_Result CurrentDetailCheckBank
        {
            get { return _currentDetailCheckBank; }
            set
            {
                _currentDetailCheckBank = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentBank != null && _currentDetailCheckBank != null)
                {
                    CurrentHeader.BANKCD_CHQ = _currentDetailCheckBank.BANKCD_CHQ;
                }
                else
                {
                    _currentDetailCheckBank = new Mig_OE201014_S_Result();
                    CurrentHeader.BANKCD_CHQ = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentDetailCheckBank");
            }
        }

        /// <summary>
        /// Copies the bank code into the header with the handler detached. Null is stored as an
        /// empty object, so the cheque setters above and the row lookups that read
        /// CurrentBank.BANKCD find an object.
        /// </summary>
        public Mig_AP001060_S_Result CurrentBank
        {
            get { return _currentBank; }
            set
            {
                _currentBank = value;
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                if (_currentBank != null)
                {
                    CurrentHeader.BANKCD = _currentBank.BANKCD;
                }
                else
                {
                    _currentBank = new Mig_AP001060_S_Result();
                    CurrentHeader.BANKCD = null;
                }
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
                NotifyPropertyChanged("CurrentBank");
            }
        }

        #endregion Properties

        #region Utility

        public bool IsGridEnable
        {
            get { return isGridEnable; }
            set
            {
                isGridEnable = value;
                IsGridReadOnly = !isGridEnable;
                NotifyPropertyChanged("IsGridEnable");
            }
        }

        public bool IsGridReadOnly
        {
            get { return isGridReadOnly; }
            set
            {
                isGridReadOnly = value;
                NotifyPropertyChanged("IsGridReadOnly");
            }
        }

        public bool IsLookUpMasterEnable
        {
            get { return isLookUpMasterEnable; }
            set
            {
                isLookUpMasterEnable = value;
                NotifyPropertyChanged("IsLookUpMasterEnable");
            }
        }

        public ObservableCollection<MIG_OEM086_GETDATA_Result> GridItemCollections
        {
            get { return gridItemCollections; }
            set
            {
                gridItemCollections = value;
                NotifyPropertyChanged("GridItemCollections");
            }
        }

        public ObservableCollection<MIG_OEM086_GETDATA_Result> GridItemCollectionsSumary
        {
            get { return gridItemCollectionsSumary; }
            set
            {
                gridItemCollectionsSumary = value;
                NotifyPropertyChanged("GridItemCollectionsSumary");
            }
        }

        #endregion Utility

        #region Constructor

        /// <summary>
        /// Only the collections and their change handlers are set up here. CurrentHeader stays null
        /// until AdjustDefaultControl runs, so no hierarchy, bank or cheque property can be set
        /// before that call.
        /// </summary>
        public OEM086ViewModel()
        {
            this.TCODEType = TCODEType.OEM086;
            GridItemCollections = new ObservableCollection<MIG_OEM086_GETDATA_Result>();
            GridItemCollections.CollectionChanged += GridItemCollections_CollectionChanged;

            GridItemCollectionsSumary = new ObservableCollection<MIG_OEM086_GETDATA_Result>();
            GridItemCollectionsSumary.CollectionChanged += GridItemCollectionsSumary_CollectionChanged;
        }

        #endregion Constructor

        #region Adjust

        /// <summary>
        /// Returns the screen to its idle state. Only New is enabled and inputs are locked; a fresh
        /// DocNo and a header with TYPE "2" are created; the hierarchy is taken from the login;
        /// both grids and the change lists are emptied. State is set to Default before
        /// AdjustHierarchy, so the AdjustDefaultInputState call in the sales point cascade does
        /// nothing here.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            OpenDate = LoginInstance.activeProfile.OpenDT;
            ValidationMessage = "";
            State = StateForm.Default;

            #region Utility

            IsGridEnable = false;
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDocType = true;
            IsDeleteEnabled = false;
            IsCollectionNo = true;
            IsSaveEnabled = false;
            IsPrintEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = false;
            IsLookUpMasterEnable = true;

            #endregion Utility

            DocNo = new DocumentNumber();

            #region Object

            // The header must be created before AdjustHierarchy below, whose setters write into
            // it.
            CurrentHeader = new OE201014();
            CurrentHeader.TYPE = "2";

            #endregion Object

            AdjustHierarchy();
            GridItemCollections.Clear();
            GridItemCollectionsSumary.Clear();
            NewAddedItem.Clear();
            DeletedItem.Clear();
        }

        /// <summary>
        /// Only New and Edit prepare the controls; Delete, Default and ReadOnly leave them as they
        /// are.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.New:
                    AdjustControlStateNew();
                    break;

                case StateForm.Delete:
                    break;

                case StateForm.Edit:
                    AdjustControlStateEdit();
                    break;

                case StateForm.Default:
                    break;

                case StateForm.ReadOnly:
                    break;
            }
        }

        /// <summary>
        /// Prepares a new document. TYPE is whatever the header holds, which is "2" after
        /// AdjustDefaultControl. Traced from there, the first row gets seven payment choices,
        /// IsRedisplay turns on and DocNo shows "*NEW*".
        /// </summary>
        private void AdjustControlStateNew()
        {
            OpenDate = LoginInstance.activeProfile.OpenDT;
            EndDate = LoginInstance.activeProfile.PEREND;
            DocNo = new DocumentNumber();

            #region Utility

            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsCollectionNo = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsDocType = false;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            IsLookUpMasterEnable = false;

            #endregion Utility

            #region Object

            // Fixed person values. MappingDetail copies PERSONTYPE, PERSONCODE and PERSONNAME from
            // the header onto each row mapped for saving.
            CurrentHeader.PERSONTYPE = "7";
            CurrentHeader.PERSONCODE = "Office";
            CurrentHeader.DOCDATE = LoginInstance.activeProfile.OpenDT;
            CurrentHeader.REFERENCEDATE = DateTime.Now;
            // Enabled here; AddNewGridRow adds rows only while this is true.
            IsGridEnable = true;

            #endregion Object

            // Runs with State already New. If the sales point compares as changed,
            // AdjustDefaultInputState resets TYPE to "2" and clears CurrentBank.
            AdjustHierarchy();

            // CurrentBank is assigned first because the two cheque setters keep nothing unless a
            // bank object exists.
            CurrentBank = new Mig_AP001060_S_Result();
            CurrentDetailCheckNoBank = new Mig_OE201014_S_Result();
            CurrentDetailCheckBank = new Mig_OE201014_S_Result();
            GridItemCollections.Clear();
            GridItemCollectionsSumary.Clear();

            // The grid was just cleared, so this first row gets SEQNO 1.
            AddItemRow();
            CurrentHeader.RemoveEventHandlerPropertyChanged();

            // Adding event handler (after object initialization)
            CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            SetDocNo();
            PopulateList(CurrentHeader.TYPE);

            // TYPE "1" hides redisplay; any other TYPE, including null, shows it.
            if (CurrentHeader.TYPE == "1")
            {
                IsRedisplay = false;
            }
            else
            {
                IsRedisplay = true;
            }
        }

        /// <summary>
        /// Prepares editing of a loaded document: the primary inputs stay locked while the other
        /// inputs and the grid open. Detail and DetailSumary become fresh objects that are in
        /// neither grid. A later PopulateList fills the choices of that unattached row until
        /// ExtractDataFromGrid points Detail at a grid row.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            #region Utility

            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCollectionNo = false;
            IsCancelEnabled = true;
            IsDocType = false;
            IsPrintEnabled = false;
            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = true;
            IsRedisplay = false;
            IsLookUpMasterEnable = false;
            IsGridEnable = true;

            #endregion Utility

            Detail = new MIG_OEM086_GETDATA_Result();
            DetailSumary = new MIG_OEM086_GETDATA_Result();
        }

        /// <summary>
        /// Takes plant, business area and sales point from the login and decides which of them may
        /// be changed. Traced: with neither isHO nor isCabang, all four inputs are locked. With
        /// isCabang, only the sales point is unlocked, even if isHO is also set. With isHO alone,
        /// all four are unlocked.
        /// </summary>
        private void AdjustHierarchy()
        {
            // Order matters here. Each setter resets the level below on a change, so setting the
            // sales point before the plant would leave it wiped.
            CurrentPlant = new Mig_SY101010_S_Result()
            {
                PLANTCD = LoginInstance.PlantCD,
                PLANTNM = LoginInstance.PlantNM,
                COMPANYCD = LoginInstance.CompanyCD
            };
            CurrentBA = new Mig_SY102010_S_Result() { BACD = LoginInstance.BACD, BANM = LoginInstance.BANM };
            CurrentStockPoint = new Mig_SY103010_S_Result()
            {
                PLANTCD = LoginInstance.PlantCD,
                SALESPOINTCD = LoginInstance.SalesPointCD,
                SALESPOINTNM = LoginInstance.SalesPointNM
            };
            if (!LoginInstance.isHO && !LoginInstance.isCabang)
            {
                IsCompanyInputEnabled = false; IsPlantInputEnabled = false;
                IsBusinessAreaInputEnabled = false; IsSalesPointInputEnabled = false;
            }
            else
            {
                if (LoginInstance.isCabang)
                {
                    IsCompanyInputEnabled = false; IsPlantInputEnabled = false;
                    IsBusinessAreaInputEnabled = false; IsSalesPointInputEnabled = true;
                }
                else
                {
                    IsCompanyInputEnabled = true; IsPlantInputEnabled = true;
                    IsBusinessAreaInputEnabled = true; IsSalesPointInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// Acts only in the New state. It rewrites the header's hierarchy codes from the current
        /// selections, resets TYPE to "2" and clears the bank. The TYPE write happens while the
        /// handler is detached, so the TYPE branch of CurrentHeader_PropertyChanged does not run
        /// for it.
        /// </summary>
        private void AdjustDefaultInputState(bool isHierarchy)
        {
            if (State == StateForm.New)
            {
                #region Hierarchy state

                CurrentHeader.RemoveEventHandlerPropertyChanged();
                CurrentHeader.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                CurrentHeader.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                CurrentHeader.BACD = CurrentBA == null ? null : CurrentBA.BACD;
                CurrentHeader.SALESPOINTCD = CurrentStockPoint == null ? null : CurrentStockPoint.SALESPOINTCD;
                CurrentHeader.TYPE = "2";
                CurrentBank = new Mig_AP001060_S_Result();
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                #endregion Hierarchy state
            }
        }

        #endregion Adjust

        #region LookUp

        /// <summary>
        /// Each lookup is a Count/Filter pair over one service table. Count takes the filter text,
        /// and Filter adds the row window RowStart to RowFinish and an order text. Both strings go
        /// to the service unchanged, so in-class callers escape quoted values with EscapeSql, pass
        /// 0 and 1, and take FirstOrDefault of the list.
        /// </summary>
        public int LookupHeaderProcessCount(string Where)
        {
            return Common.service.Mig_OE201014_C(Where);
        }

        public object LookupHeaderProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE201014_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupHeader2ProcessCount(string Where)
        {
            return Common.service.Mig_OE201014_2_C(Where);
        }

        public object LookupHeader2ProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE201014_2_S(RowStart, RowFinish, Where, OrderBy);
        }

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

        public int LookupBankProcessCount(string Where)
        {
            return Common.service.Mig_AP001060_C(Where);
        }

        public object LookupBankProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_AP001060_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion LookUp

        #region Validation

        /// <summary>
        /// In New and Edit, MappingHeader fills the fixed and audit fields before validation. DocNo
        /// and CurrentHeader must both be present and valid; if either is missing, the method
        /// returns false with no message.
        /// </summary>
        public override bool IsValidOnSubmit()
        {
            if (State == StateForm.New || State == StateForm.Edit)
            {
                MappingHeader();
            }

            if (DocNo != null && CurrentHeader != null)
            {
                DocNo.Validate();
                CurrentHeader.Validate();

                if (!DocNo.IsValid || !CurrentHeader.IsValid)
                {
                    //Update error notification only when there is error
                    if (IsBaseValid)
                    {
                        // The message comes from the header only. When just DocNo fails, the text
                        // is whatever CurrentHeader.GetErrors returns for a valid header.
                        ValidationMessage = CurrentHeader.GetErrors();
                    }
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
        /// Fills the three lists passed in and returns false at the first failing row, leaving them
        /// partly filled. Each non-null row is mapped and validated; rows with ISLOCAL true go to
        /// AddedItems and the rest to EditedItems. Deleted rows that came from the database follow,
        /// then the duplicate check over the whole grid.
        /// </summary>
        private bool IsDetailValidOnSubmit(List<OE201014> AddedItems, List<OE201014> EditedItems, List<OE201014> DeletedItems)
        {
            bool result = true;
            int countchq = 0, counter = 0;
            if (GridItemCollections.Count == 0)
            {
                ValidationMessage = "Grid should contains minimal 1 item";
                return false;
            }

            foreach (var item in GridItemCollections)
            {
                //Validating Grid (Header)
                if (item != null)
                {
                    //Converting to detail model
                    OE201014 detail = MappingDetail(item, counter, true);
                    detail.Validate();

                    if (!detail.IsValid)
                    {
                        ValidationMessage = "Grid Section : " + detail.GetErrors();
                        SetHasErrosCustomValidation(item);
                        return false;
                    }
                    else
                    {
                        // The cheque or giro number and the cheque bank are required unless the
                        // header TYPE is "1" or the row's PAYMENTTY is "1". Traced: TYPE "2" with
                        // a PAYMENTTY "3" row and an empty CHQGIRONO stops with "Cheque Giro /
                        // Bank Is Required".
                        if (CurrentHeader.TYPE != "1" && item.PAYMENTTY != "1")
                        {
                            if (string.IsNullOrEmpty(item.CHQGIRONO) || string.IsNullOrEmpty(item.BANKCD_CHQ))
                            {
                                ValidationMessage = "Cheque Giro / Bank Is Required";
                                SetHasErrosCustomValidation(item);
                                return false;
                            }else
                                if (!item.ISLOCAL)
                            {
                                EditedItems.Add(detail);
                            }
                            else
                                AddedItems.Add(detail);
                        }
                        else
                            if (!item.ISLOCAL) EditedItems.Add(detail); else AddedItems.Add(detail);
                    }

                    counter++;
                }
            }

            // Only rows that came from the database are sent as deletions. A deleted row that
            // fails Validate is left out without a message, and rows added and removed in this
            // session are not sent.
            foreach (var item in DeletedItem.Where(s => !s.ISLOCAL))
            {
                OE201014 newitem = Utility.GetConversionResult<OE201014>(item);

                newitem.Validate();
                if (newitem.IsValid) { DeletedItems.Add(newitem ); }
            }

            // Two rows with the same payment type and cheque/giro number count as duplicates.
            // Skip(1) counts every extra copy. Cash rows carry no number and are not compared.
            countchq = GridItemCollections.Where(s => s.PAYMENTTY != "0").GroupBy(s => new { s.PAYMENTTY
            , s.CHQGIRONO}).SelectMany(s => s.Skip(1)).ToList().Count;

            // Traced: rows ("3", "A1"), ("3", "A1") and ("2", "A1") form groups of two and one,
            // Skip(1) leaves one row, and the check fails. This runs after the lists are filled,
            // so a failure here still leaves them populated.
            if (countchq >= 1)
            {
                ValidationMessage = "There are duplicate data";
                return false;
            }

            return result;
        }

        #endregion Validation

        #region ProcessOnSubmit

        /// <summary>
        /// Clears the previous message, then dispatches by State; Default and ReadOnly submit
        /// nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            ValidationMessage = "";
            switch (State)
            {
                case StateForm.New:
                    ProcessAdd();
                    break;

                case StateForm.Delete:
                    ProcessDelete();
                    break;

                case StateForm.Edit:
                    ProcessEdit();
                    break;

                case StateForm.Default:
                    break;

                case StateForm.ReadOnly:
                    break;
            }
        }

        /// <summary>
        /// Sends the header and AddedItems only; rows in EditedItems are not passed to OEM086Add. A
        /// STATUS entry in the reply is shown as the message and the form stays as it is. Otherwise
        /// a DOCNO entry produces a popup with the new number and a reset. A reply with neither key
        /// changes nothing.
        /// </summary>
        private void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                List<OE201014> AddedItems = new List<OE201014>(),
                    EditedItems = new List<OE201014>(), DeletedItems = new List<OE201014>();
                if (IsDetailValidOnSubmit(AddedItems, EditedItems, DeletedItems))
                {
                    Dictionary<string, string> result = Common.service.OEM086Add(CurrentHeader, AddedItems);

                    if (result.ContainsKey("STATUS"))
                    {
                        ValidationMessage = result["STATUS"].ToString();
                    }
                    else
                    {
                        if (result.ContainsKey("DOCNO"))
                        {
                            OnProgressManagerHidden();
                            // Same value as result["DOCNO"], since the key was checked above.
                            string message = "Document Number : " + result.Where(s => s.Key == "DOCNO").FirstOrDefault().Value + " Created";
                            MessageBox.Show(message);
                            AdjustDefaultControl();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ProcessAdd, a STATUS entry here resets the form, while an ERROR entry only shows
        /// its text. All three lists are sent, so saved rows, new rows and removed saved rows
        /// travel together.
        /// </summary>
        private void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                List<OE201014> AddedItems = new List<OE201014>(),
                    EditedItems = new List<OE201014>(), DeletedItems = new List<OE201014>();
                if (IsDetailValidOnSubmit(AddedItems, EditedItems, DeletedItems))
                {
                    Dictionary<string, string> result = Common.service.OEM086Edit(CurrentHeader, AddedItems, EditedItems, DeletedItems);

                    if (result.ContainsKey("ERROR"))
                    {
                        ValidationMessage = result["ERROR"].ToString();
                    }
                    else
                    {
                        if (result.ContainsKey("STATUS"))
                        {
                            OnProgressManagerHidden();
                            // The reset clears ValidationMessage, so the status text is assigned
                            // after it to stay visible.
                            AdjustDefaultControl();
                            ValidationMessage = result["STATUS"].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs neither IsValidOnSubmit nor MappingHeader. The row checks are used to collect rows,
        /// and only EditedItems, the rows loaded from the database, go to OEM086Delete with the
        /// header's key codes. A failing row or a duplicate pair blocks the delete.
        /// </summary>
        private void ProcessDelete()
        {
            List<OE201014> AddedItems = new List<OE201014>(),
                EditedItems = new List<OE201014>(), DeletedItems = new List<OE201014>();

            if (IsDetailValidOnSubmit(AddedItems, EditedItems, DeletedItems))
            {
                Dictionary<string, string> result = Common.service.OEM086Delete(EditedItems, CurrentHeader.COMPANYCD,
                    CurrentHeader.PLANTCD, CurrentHeader.BACD, CurrentHeader.SALESPOINTCD, CurrentHeader.DOCNO.ToString());

                if (result.ContainsKey("STATUS"))
                {
                    OnProgressManagerHidden();
                    // As in ProcessEdit, the status is set after the reset that clears the
                    // message.
                    AdjustDefaultControl();
                    ValidationMessage = result["STATUS"].ToString();
                }
            }
        }

        #endregion ProcessOnSubmit

        #region GridHelper

        /// <summary>
        /// SEQNO is the highest number in the grid + 1, so rows are numbered 1, 2, 3 in the order
        /// they are added, and a row added after a deletion takes no number still in the grid.
        /// PopulateList fills the payment choices of this new Detail row.
        /// </summary>
        private void AddItemRow()
        {
            Detail = new MIG_OEM086_GETDATA_Result();
            Detail.PropertyChanged += Detail_PropertyChanged;
            // SEQNO is written while the handler is detached, so Detail_PropertyChanged does not
            // run for it.
            Detail.RemoveEventHandlerPropertyChanged();
            // Enumerable.Max over a nullable selector gives null on an empty grid, and
            // GetValueOrDefault turns that into 0, so the first row gets 1. With rows 1 and 3
            // left, the next row gets 4.
            Detail.SEQNO = GridItemCollections.Max(s => s.SEQNO).GetValueOrDefault() + 1;
            Detail.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
            GridItemCollections.Add(Detail);
            //PopulatePayment
            PopulateList(CurrentHeader.TYPE);

            if (NewAddedItem == null)
            {
                NewAddedItem = new List<MIG_OEM086_GETDATA_Result>();
            }
        }

        private void AddItemRowSumary()
        {
            DetailSumary = new MIG_OEM086_GETDATA_Result();

            //get the event handler trigger first
            DetailSumary.PropertyChanged += DetailSumary_PropertyChanged;

            //then we remove the event handler
            DetailSumary.RemoveEventHandlerPropertyChanged();

            //the add the event handler back
            DetailSumary.AddEventHandlerPropertyChanged(DetailSumary_PropertyChanged);

            GridItemCollectionsSumary.Add(DetailSumary);
        }

        /// <summary>
        /// Adds a row only while the grid is enabled and no row still lacks a PAYMENTTY. Rows typed
        /// "2" and "3" allow a new one, while any row with PAYMENTTY null makes this call do
        /// nothing.
        /// </summary>
        public void AddNewGridRow()
        {
            if (IsGridEnable)
            {
                if (GridItemCollections.Where(s => s.PAYMENTTY == null).Count() < 1)
                {
                    AddItemRow();
                }
            }
        }

        /// <summary>
        /// Listener for events that happen to Grid
        /// Used for UI manipulation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Detail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The row's handler is detached for the whole method, so the AMT, cheque and flag
            // writes below do not run it again; it is reattached at the end.
            MIG_OEM086_GETDATA_Result item = (MIG_OEM086_GETDATA_Result)sender;

            item.RemoveEventHandlerPropertyChanged();
            string Where = ""; object result = 0;
            string message = "";
            // With no header TYPE the row is not processed and only a message is set.
            if (String.IsNullOrEmpty((CurrentHeader.TYPE)))
            {
                result = null; message = "Complete Header Data"; ValidationMessage = message;
            }
            else
            {
                switch (e.PropertyName)
                {
                    case "BANKCD":

                        if (item.BANKCD != null)
                        {
                            Where = string.Format("(BANKCD = '{0}')", EscapeSql(item.BANKCD));
                            result = ((IList<Mig_AP001060_S_Result>)LookupBankProcessFilter(0, 1, Where, null)).FirstOrDefault();
                        }
                        break;

                    case "BANKCD_CHQ":
                        if (item.BANKCD_CHQ != null)
                        {
                            // These lookups filter on CurrentBank.BANKCD. Once CurrentBank has
                            // been assigned, an unset bank is an empty object, and string.Format
                            // writes its null code as empty text, giving BANKCD = ''.
                            Where = string.Format("(BANKCD = '{0}' and BANKCD_CHQ ='{1}')", EscapeSql(CurrentBank.BANKCD), EscapeSql(item.BANKCD_CHQ));
                            result = ((IList<Mig_OE201014_S_Result>)LookupHeaderProcessFilter(0, 1, Where, null)).FirstOrDefault();
                        }
                        break;

                    case "CHQGIRONO":
                        if (item.CHQGIRONO != null)
                        {
                            Where = string.Format("(BANKCD = '{0}' and CHQGIRONO ='{1}')",
                        EscapeSql(CurrentBank.BANKCD), EscapeSql(item.CHQGIRONO));

                            result = ((IList<Mig_OE201014_S_Result>)LookupHeaderProcessFilter(0, 1, Where, null)).FirstOrDefault();
                        }
                        break;

                    case "PAYMENTTY":
                        // Traced through both checks below: "1" fetches cash collection data twice
                        // and leaves the amount editable. "0" fetches it, then the second check
                        // resets AMT to 0 and clears the cheque fields, still leaving the amount
                        // editable. Any other type clears those fields twice and opens the
                        // document fields instead of the amount.
                        if (item.PAYMENTTY == "0" || item.PAYMENTTY == "1")
                        {
                            PopulateGridItemCashColl(item);
                            item.IsAmountActive = true;
                            item.IsDocActive = false;
                        }
                        else
                        {
                            item.AMT = 0;
                            item.BANKCD_CHQ = "";
                            item.CHQGIRONO = "";
                            item.IsAmountActive = false;
                            item.IsDocActive = true;
                        }

                        if (item.PAYMENTTY == "1")
                        {
                            PopulateGridItemCashColl(item);
                        }
                        else
                        {
                            item.AMT = 0;
                            item.BANKCD_CHQ = "";
                            item.CHQGIRONO = "";
                        }
                        break;
                }
            }
            item.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }

        private void DetailSumary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the row at the same index for a fresh empty row with the row handler attached.
        /// item must be in the grid, or IndexOf returns -1 and the assignment throws.
        /// </summary>
        public void SetDefaultCurrentItemValue(MIG_OEM086_GETDATA_Result item)
        {
            int index = GridItemCollections.IndexOf(item);
            // The replacement row gets no SEQNO and no payment list, unlike rows from AddItemRow.
            MIG_OEM086_GETDATA_Result newItem = new MIG_OEM086_GETDATA_Result();
            newItem.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
            GridItemCollections[index] = newItem;
        }

        /// <summary>
        /// The error flag is set with the handler detached, so the write does not run
        /// Detail_PropertyChanged.
        /// </summary>
        private void SetHasErrosCustomValidation(MIG_OEM086_GETDATA_Result item)
        {
            item.RemoveEventHandlerPropertyChanged();
            item.HasErrosCustomValidation = true;
            item.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }

        #endregion GridHelper

        #region GridWinformHelper

        /// <summary>
        /// Finds the row by reference; a row not in the grid gives null and the next line throws.
        /// It copies the header bank onto the row and sets IsDocActive from the payment type, with
        /// the handler detached so these writes run no lookups.
        /// </summary>
        public void PopulateGridItem(object item)
        {
            MIG_OEM086_GETDATA_Result detail = GridItemCollections.Where(s => s == (MIG_OEM086_GETDATA_Result)item).FirstOrDefault();

            detail.RemoveEventHandlerPropertyChanged();
            string Where = "";
            if (CurrentBank != null)
            {
                detail.BANKCD = CurrentBank.BANKCD;
                detail.BANKNM = CurrentBank.BANKNM;
            }
            //initialize checkbox
            if (detail.PAYMENTTY == "0" || detail.PAYMENTTY == "1")
            {
                detail.IsDocActive = false;
            }
            else
                detail.IsDocActive = true;
            detail.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
        }

        /// <summary>
        /// Copies the chosen cheque record into the row: ColumnType "BANKCD_CHQ" takes
        /// CurrentDetailCheckBank, "CHQGIRONO" takes CurrentDetailCheckNoBank, and any other value
        /// does nothing. The row's handler stays attached here, so each write can reach
        /// Detail_PropertyChanged and its lookups.
        /// </summary>
        public void PopulateGridContent(object item, string ColumnType)
        {
            //implementation for retrieving detail key
            MIG_OEM086_GETDATA_Result detail = GridItemCollections.Where(s => s == (MIG_OEM086_GETDATA_Result)item).FirstOrDefault();

            if (ColumnType == "BANKCD_CHQ")
            {
                detail.BANKCD_CHQ = CurrentDetailCheckBank.BANKCD_CHQ;
                detail.CHQGIRONO = CurrentDetailCheckBank.CHQGIRONO;
                detail.AMT = CurrentDetailCheckBank.AMT;
            }
            if (ColumnType == "CHQGIRONO")
            {
                detail.BANKCD_CHQ = CurrentDetailCheckNoBank.BANKCD_CHQ;
                detail.CHQGIRONO = CurrentDetailCheckNoBank.CHQGIRONO;
                detail.AMT = CurrentDetailCheckNoBank.AMT;
            }
        }
        /// <summary>
        /// Fetches cash collection data for the current hierarchy and copies amount, cheque bank
        /// and number into the given row. With several rows returned, the last one wins.
        /// </summary>
        public void PopulateGridItemCashColl(MIG_OEM086_GETDATA_Result detail)
        {
            ObservableCollection<MIG_OEM086_Display_CashColl_Result> cashColl = new ObservableCollection<MIG_OEM086_Display_CashColl_Result>();
            // The hierarchy codes come from the Current* selections, not from CurrentHeader.
            cashColl = Common.service.MIG_OEM086_Display_CashColl
                (CurrentPlant.COMPANYCD, CurrentPlant.PLANTCD, CurrentBA.BACD, CurrentStockPoint.SALESPOINTCD);

            ObservableCollection<MIG_OEM086_GETDATA_Result> source = new ObservableCollection<MIG_OEM086_GETDATA_Result>();

            // With no rows returned the grid row keeps its values.
            if (cashColl.Count != 0)
            {
                MIG_OEM086_GETDATA_Result context;
                foreach (MIG_OEM086_Display_CashColl_Result item in cashColl)
                {
                    context = Utility.GetConversionResult<MIG_OEM086_GETDATA_Result>(item);
                    detail.AMT = item.Amt;
                    detail.BANKCD_CHQ = item.bankcd_chq;
                    detail.CHQGIRONO = item.chqgirono;
                }
            }
        }

        #endregion GridWinformHelper

        #region Delete Logic

        private void GridItemCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void GridItemCollectionsSumary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion Delete Logic

        #region UiLogic

        /// <summary>
        /// A null item is ignored. Otherwise the grid's current row becomes Detail, the row
        /// PopulateList fills when TYPE changes.
        /// </summary>
        public void ExtractDataFromGrid(object item)
        {
            if (item != null)
            {
                Detail = (MIG_OEM086_GETDATA_Result)item;
            }
        }

        /// <summary>
        /// Acts only in New and Edit. TableChild moves the row from the grid into DeletedItem and
        /// adds a fresh row if the grid becomes empty, so deleting the single remaining row yields
        /// a blank row with SEQNO 1. Canceled only takes the row back out of DeletedItem; it does
        /// not return the row to the grid.
        /// </summary>
        public void ManipulateGridItem(object item, StateDetail state)
        {
            if (State == StateForm.New || State == StateForm.Edit)
            {
                MIG_OEM086_GETDATA_Result context = (MIG_OEM086_GETDATA_Result)item;
                if (DeletedItem == null)
                {
                    DeletedItem = new List<MIG_OEM086_GETDATA_Result>();
                }

                if (state == StateDetail.TableChild)
                {
                    DeletedItem.Add(context);
                    NewAddedItem.Remove(context);
                    GridItemCollections.Remove(context);
                    if (GridItemCollections.Count == 0)
                    {
                        AddItemRow();
                    }
                }
                else if (state == StateDetail.Canceled)
                {
                    DeletedItem.Remove(context);
                }
            }
        }

        #endregion UiLogic

        #region Utility Method

        /// <summary>
        /// Doubles single quotes in values placed inside quoted filter text, so A'B becomes A''B.
        /// Null passes through, and string.Format then writes it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads a saved document for the given codes; a null header changes nothing. Otherwise the
        /// header is converted to OE201014, DocNo and CurrentBank are taken from it, and the grid
        /// is replaced by the service's rows. Each row is marked as saved and given its choices,
        /// flags and handler.
        /// </summary>
        private void PopulateHeaderDetail(string CompanyCD, string PlantCD, string BACD, string SalesPointCD, string DocCD)
        {
            header = Common.service.MIG_OEM086_GetData_H(CompanyCD, PlantCD, BACD, SalesPointCD,
                DocCD);

            if (header != null)
            {
                CurrentHeader = Utility.GetConversionResult<OE201014>(header);
                // A null DOCNO shows as "0".
                DocNo.DocNo = CurrentHeader.DOCNO.GetValueOrDefault().ToString();
                CurrentBank = new Mig_AP001060_S_Result()
                { BANKCD = header.BANKCD, BANKNM = header.BANKNM };

                CurrentHeader.RemoveEventHandlerPropertyChanged();
                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);

                // The new collection replaces the one the constructor subscribed to, so
                // CollectionChanged is attached again on the next line.
                GridItemCollections = Common.service.MIG_OEM086_GETDATA(CompanyCD, PlantCD, BACD, SalesPointCD, DocCD);

                GridItemCollections.CollectionChanged += GridItemCollections_CollectionChanged;

                //Add event handlers
                foreach (MIG_OEM086_GETDATA_Result item in GridItemCollections)
                {
                    // ISLOCAL false sends these rows to EditedItems at submit and lets them be
                    // sent as deletions when removed.
                    item.ISLOCAL = false;
                    // A loaded row gets only its own payment type as a choice.
                    PopulateListDetail(item);
                    // HELPERAMT keeps the loaded amount, with null as 0; MappingDetail sends it
                    // with each row in the Edit state.
                    item.HELPERAMT = item.AMT.GetValueOrDefault();
                    if (item.PAYMENTTY == "0" || item.PAYMENTTY == "1")
                    {
                        item.IsAmountActive = true;
                        item.IsDocActive = false;
                    }
                    else
                    {
                        item.IsAmountActive = false;
                        item.IsDocActive = true;
                    }
                    item.RemoveEventHandlerPropertyChanged();
                    item.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Fills in the fixed and audit fields before validation. New documents get DOCNO 0 and
        /// create stamps, and edits keep their number and create stamps and also get modify
        /// stamps. BANKCD is always set to "1" here, replacing any bank chosen in CurrentBank.
        /// </summary>
        private void MappingHeader()
        {
            CurrentHeader.RemoveEventHandlerPropertyChanged();
            if (State != StateForm.Edit)
            {
                // The number shown after a save comes from the DOCNO entry of the service reply in
                // ProcessAdd, not from this field.
                CurrentHeader.DOCNO = new decimal(0);
                CurrentHeader.CREATEDT = DateTime.Now;
                CurrentHeader.CREATEBY = LoginInstance.UserCD;
            }
            // COMPANYCD comes from CurrentPlant, which its setter keeps non-null once assigned.
            CurrentHeader.COMPANYCD = CurrentPlant.COMPANYCD;
            CurrentHeader.ACCOUNTNO = "0";
            CurrentHeader.BANKCD = "1";
            if (State == StateForm.Edit)
            {
                CurrentHeader.MODIFYDT = DateTime.Now;
                CurrentHeader.MODIFYBY = LoginInstance.UserCD;
            }
            CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
        }

        /// <summary>
        /// Turns a grid row into a save record. With isNew set, the header fields, hierarchy codes
        /// and fixed status flags are copied onto the row. The audit dates use the profile open
        /// date, not the clock; a row loaded from a saved document keeps its create stamps.
        /// </summary>
        private OE201014 MappingDetail(MIG_OEM086_GETDATA_Result item, int? NoUrut, bool isNew)
        {
            OE201014 detail = Utility.GetConversionResult<OE201014>(item);

            if (isNew)
            {
                detail.TYPE = CurrentHeader.TYPE;
                detail.DOCDATE = CurrentHeader.DOCDATE;
                detail.REFERENCENO = CurrentHeader.REFERENCENO;
                detail.REFERENCEDATE = CurrentHeader.REFERENCEDATE;
                // In New this is 0, because IsValidOnSubmit runs MappingHeader before the rows are
                // mapped; in Edit it is the loaded number. ProcessDelete runs no MappingHeader, so
                // there the header keeps whatever number it held.
                detail.DOCNO = CurrentHeader.DOCNO;
                detail.PERSONCODE = CurrentHeader.PERSONCODE;
                detail.PERSONTYPE = CurrentHeader.PERSONTYPE;
                detail.PERSONNAME = CurrentHeader.PERSONNAME;
                detail.CHQGIRONO = item.CHQGIRONO;
                detail.SEQNO = item.SEQNO;
                detail.PAYMENTTY = item.PAYMENTTY;
                detail.BANKCD_CHQ = item.BANKCD_CHQ;
                detail.BANKCD = item.BANKCD;
                detail.REMARKS = item.REMARKS;
                detail.AMT = item.AMT;
                detail.ACCOUNTNO = item.ACCOUNTNO;
                detail.FLAG = "0";
                detail.RUSE = null;
                detail.STGIRO = "1";
                detail.STPRINT = "0";
                detail.COMPANYCD = CurrentHeader.COMPANYCD;
                detail.PLANTCD = CurrentHeader.PLANTCD;
                detail.BACD = CurrentHeader.BACD;
                detail.SALESPOINTCD = CurrentHeader.SALESPOINTCD;
                detail.MODIFYBY = LoginInstance.UserCD;
                detail.MODIFYDT = LoginInstance.activeProfile.OpenDT;
                if (item.ISLOCAL)
                {
                    detail.CREATEBY = LoginInstance.UserCD;
                    detail.CREATEDT = LoginInstance.activeProfile.OpenDT;
                }
                // Traced in Edit: a row loaded with AMT 500 and changed to 650 is saved with AMT
                // 650 and HELPERAMT 500. In New, HELPERAMT is 0.
                if (State == StateForm.Edit)
                {
                    detail.HELPERAMT = item.HELPERAMT;
                }
                else
                    detail.HELPERAMT = 0;
            }

            return detail;
        }

        /// <summary>
        /// Handles edits to the header: looks up the typed plant, business area or sales point and
        /// writes the match back into the matching Current* property. result starts as the int
        /// 0 so that "is int" means no lookup ran; null means the lookup found nothing.
        /// </summary>
        private void CurrentHeader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OE201014 item = (OE201014)sender;
            string Where = "";
            object result = 0;
            switch (e.PropertyName)
            {
                case "PLANTCD":
                    if (item.PLANTCD != null)
                    {
                        // The plant lookup filters on the login company, not CurrentPlant, so only
                        // plants of that company match.
                        Where = string.Format("CompanyCD = '{0}' and PLANTCD = '{1}'", EscapeSql(LoginInstance.CompanyCD),
                            EscapeSql(item.PLANTCD));
                        result = ((IList<Mig_SY101010_S_Result>)LookupPlantProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;

                case "BACD":
                    if (item.BACD != null)
                    {
                        // The business area is looked up under the selected plant, and the sales
                        // point under the selected plant and business area, so a code matches only
                        // under the parents chosen at that moment.
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}')", EscapeSql(CurrentPlant.COMPANYCD),
                            EscapeSql(CurrentPlant.PLANTCD), EscapeSql(item.BACD));
                        result = ((IList<Mig_SY102010_S_Result>)LookupBAProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;

                case "SALESPOINTCD":
                    if (item.SALESPOINTCD != null)
                    {
                        Where = string.Format("(CompanyCD = '{0}' and PlantCD = '{1}' and BACD = '{2}' and SalesPointCD = '{3}')", EscapeSql(CurrentPlant.COMPANYCD),
                            EscapeSql(CurrentPlant.PLANTCD), EscapeSql(CurrentBA.BACD), EscapeSql(item.SALESPOINTCD));
                        result = ((IList<Mig_SY103010_S_Result>)LookupStockPointProcessFilter(0, 1, Where, null)).FirstOrDefault();
                    }
                    break;

                case "TYPE":
                    // TYPE changes are ignored in the Default state. Otherwise the choices of
                    // Detail are rebuilt, and TYPE "1" hides redisplay while any other value shows
                    // it.
                    if (State != StateForm.Default)
                    {
                        PopulateList(item.TYPE);
                        if (item.TYPE == "1" )
                        {
                            IsRedisplay = false;
                        }
                        else
                            IsRedisplay = true;
                    }
                    break;
            }

            //Void null value + Not Found data
            if (result == null)
            {
                // Set only when a lookup ran and returned nothing; a change that ran no lookup
                // leaves result as the int 0.
                ValidationMessage = "Data Not Found";
            }

            // Writing a Current* property here runs its cascade. A found plant that differs from
            // the current one resets the business area and sales point. A null result stores an
            // empty object and clears that code in the header.
            if (!(result is int))
            {
                CurrentHeader.RemoveEventHandlerPropertyChanged();
                // Populating current header, setting to null means not found
                switch (e.PropertyName)
                {
                    case "PLANTCD":

                        CurrentPlant = (Mig_SY101010_S_Result)result;

                        break;

                    case "BACD":

                        CurrentBA = (Mig_SY102010_S_Result)result;
                        break;

                    case "SALESPOINTCD":

                        CurrentStockPoint = (Mig_SY103010_S_Result)result;
                        break;
                }

                CurrentHeader.AddEventHandlerPropertyChanged(CurrentHeader_PropertyChanged);
            }
        }

        /// <summary>
        /// Rebuilds the choices of Detail only, not of the other grid rows. Traced: "1" gives the
        /// single key "0", "2" gives keys 1, 2, 3, 4, 5, 7 and 9, and any other code leaves the
        /// list empty.
        /// </summary>
        private void PopulateList(string Code)
        {
            Detail.ListItem = new ObservableCollection<DictionaryOEM086>();
            Detail.ListItem.Clear();
            if (Code == "1")
            {
                Detail.ListItem.Add(
                    new DictionaryOEM086 { Key = "0", Value = "0.Cash" });
            }
            if (Code == "2")
            {
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "1", Value = "1.Cash Collection" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "2", Value = "2.Giro" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "3", Value = "3.Cheque" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "4", Value = "4.Bank Transfer" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "5", Value = "5.Invoice Receipt" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "7", Value = "7.Sundry Credit" });
                Detail.ListItem.Add(new DictionaryOEM086 { Key = "9", Value = "9.Other Income" });
            }
        }
        /// <summary>
        /// Gives a row a list holding just its own payment type, so a saved or redisplayed row
        /// cannot be switched to another type from the list. An unknown or null PAYMENTTY leaves
        /// the list empty.
        /// </summary>
        private void PopulateListDetail(object item)
        {
            MIG_OEM086_GETDATA_Result context = (MIG_OEM086_GETDATA_Result)item;
            context.ListItem = new ObservableCollection<DictionaryOEM086>();
            context.ListItem.Clear();

            switch (context.PAYMENTTY)
            { 
                case "0":
                    context.ListItem.Add(
                new DictionaryOEM086 { Key = "0", Value = "0.Cash" });
                    break;
                case "1":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "1", Value = "1.Cash Collection" });
                    break;
                case "2":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "2", Value = "2.Giro" });
                    break;
                case "3":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "3", Value = "3.Cheque" });
                    break;
                case "4":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "4", Value = "4.Bank Transfer" });
                    break;
                case "5":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "5", Value = "5.Invoice Receipt" });
                    break;
                case "7":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "7", Value = "7.Sundry Credit" });
                    break;
                case "9":
                    context.ListItem.Add(new DictionaryOEM086 { Key = "9", Value = "9.Other Income" });
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the grid from the service's redisplay data for the current hierarchy; if the
        /// header does not validate, nothing happens. Otherwise the grid, including any unfilled
        /// row, is cleared without adding those rows to DeletedItem. The fetched rows are then
        /// numbered by grid count, so three rows get SEQNO 1, 2 and 3.
        /// </summary>
        public void PopulateRedisplay()
        {
            // Outside Edit, MappingHeader also stamps DOCNO 0 and the create fields before the
            // rows are fetched.
            MappingHeader();
            CurrentHeader.Validate();
            if (CurrentHeader.IsValid)
            {
                //delete items
                GridItemCollections.Clear();
                IsRedisplayActive = false;
                ObservableCollection<MIG_OEM086_REDISPLAY_Result> result = Common.service.MIG_OEM086_REDISPLAY(CurrentHeader.COMPANYCD,
                    CurrentHeader.PLANTCD, CurrentHeader.BACD, CurrentHeader.SALESPOINTCD);

                //add items
                if (GridItemCollections.Count() == 0)
                {
                    foreach (MIG_OEM086_REDISPLAY_Result item in result)
                    {
                        MIG_OEM086_GETDATA_Result insert = Utility.GetConversionResult<MIG_OEM086_GETDATA_Result>(item);

                        insert.RemoveEventHandlerPropertyChanged();
                        insert.SEQNO = GridItemCollections.Count + 1;
                        PopulateListDetail(insert);
                        insert.AddEventHandlerPropertyChanged(Detail_PropertyChanged);
                        if (insert.PAYMENTTY == "0" || insert.PAYMENTTY == "1")
                        {
                            insert.IsAmountActive = true;
                            insert.IsDocActive = false;
                        }
                        else
                        {
                            insert.IsAmountActive = false;
                            insert.IsDocActive = true;
                        }
                        GridItemCollections.Add(insert);
                    }
                }
            }
        }

        /// <summary>
        /// Only the New state shows the placeholder; in other states DocNo keeps its value.
        /// </summary>
        private void SetDocNo()
        {
            if (State == StateForm.New)
            {
                DocNo.DocNo = "*NEW*";
            }
        }

        #endregion Utility Method
    }
}
