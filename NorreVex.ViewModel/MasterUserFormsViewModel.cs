/*
 * Backs a screen that grants a master user access to forms (SY109032 rows) within a plant,
 * business area and sales point hierarchy. The lookup method pairs pass finder queries straight to
 * Common.service. Picking a user through CurrentLookMasterUser loads that user's header and
 * permission grid via PopulateHeaderDetail. Grid edits are tracked by FORMCD in NewAddedItem and
 * DeletedItem, and ProcessOnSubmit then sends rows to the service according to State before
 * AdjustDefaultControl resets the screen. The hierarchy setters cascade, so plant, business area
 * and sales point must be assigned in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    /// <summary>
    /// State, ValidationMessage and the Is...Enabled flags used below are not declared here and
    /// come from the base class.
    /// </summary>
    public class MasterUserFormsViewModel : ViewModelBaseFinder, IContainGridDetail
    {
        /// <summary>
        /// FORMCD codes of grid rows filled from the form lookup since the last user pick or reset;
        /// ProcessAdd saves only rows whose code is listed. Stays null until PopulateGridItem adds
        /// the first code.
        /// </summary>
        List<string> newAddedItem;
        /// <summary>
        /// FORMCD codes marked for deletion through ManipulateGridItem; ProcessDelete sends only
        /// matching rows. Remove drops one occurrence, so a code marked twice and unmarked once is
        /// still listed.
        /// </summary>
        List<string> deletedItem;

        #region Property

        public List<string> NewAddedItem
        {
            get { return newAddedItem; }
            set { newAddedItem = value; }
        }

        public List<string> DeletedItem
        {
            get { return deletedItem; }
            set { deletedItem = value; }
        }

        Mig_SY101010_S_Result currentPlant;
        /// <summary>
        /// Assigning a plant clears CurrentBusinessArea, which in turn clears CurrentSalesPoint, so
        /// a plant set after its children wipes them.
        /// </summary>
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                currentPlant = value;

                CurrentBusinessArea = null;

                NotifyPropertyChanged("CurrentPlant");
            }
        }

        Mig_SY102010_S_Result currentBusinessArea;
        /// <summary>
        /// Assigning a business area clears CurrentSalesPoint, so the sales point must be set last.
        /// </summary>
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return currentBusinessArea; }
            set
            {
                currentBusinessArea = value;

                CurrentSalesPoint = null;

                NotifyPropertyChanged("CurrentBusinessArea");
            }

        }

        Mig_SY103010_S_Result currentSalesPoint;
        public Mig_SY103010_S_Result CurrentSalesPoint
        {
            get { return currentSalesPoint; }
            set
            {
                currentSalesPoint = value;

                NotifyPropertyChanged("CurrentSalesPoint");
            }
        }

        SY109031 currentMasterUser;
        /// <summary>
        /// Assigning any user, null included, sets the grid to null. Callers that load rows must
        /// assign the user first and the grid afterwards.
        /// </summary>
        public SY109031 CurrentMasterUser
        {
            get { return currentMasterUser; }
            set
            {
                currentMasterUser = value;

                GridItemCollections = null;

                NotifyPropertyChanged("CurrentMasterUser");
            }
        }

        Mig_SY109031_S_Result currentLookMasterUser;
        /// <summary>
        /// A non-null pick drops the pending add and delete lists, reloads the header and grid from
        /// the service, and enables Edit and Delete. A null pick changes nothing but still raises
        /// the notification.
        /// </summary>
        public Mig_SY109031_S_Result CurrentLookMasterUser
        {
            get { return currentLookMasterUser; }
            set
            {
                currentLookMasterUser = value;
                if (CurrentLookMasterUser != null)
                {
                    NewAddedItem = null;
                    DeletedItem = null;
                    PopulateHeaderDetail(currentLookMasterUser.USERCD, currentLookMasterUser.COMPANYCD, currentLookMasterUser.PLANTCD,
                        currentLookMasterUser.BACD, currentLookMasterUser.SALESPOINTCD);

                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }

                NotifyPropertyChanged("CurrentLookMasterUser");
            }
        }

        Mig_SY109010bySY109032_S_Result currentForm;
        /// <summary>
        /// A null value is swapped for an empty instance, so PopulateGridItem and bindings read
        /// blank FORMCD and FORMNM instead of hitting null.
        /// </summary>
        public Mig_SY109010bySY109032_S_Result CurrentForm
        {
            get { return currentForm; }
            set
            {
                currentForm = value;

                if (currentForm == null)
                {
                    currentForm = new Mig_SY109010bySY109032_S_Result();
                }

                NotifyPropertyChanged("CurrentForm");
            }
        }

        bool isGridEnable;
        /// <summary>
        /// Read here only by AddNewGridRow. Its setter raises no PropertyChanged.
        /// </summary>
        public bool IsGridEnable
        {
            get { return isGridEnable; }
            set
            {
                isGridEnable = value;
            }
        }

        bool isLookUpMasterEnable;
        public bool IsLookUpMasterEnable
        {
            get { return isLookUpMasterEnable; }
            set
            {
                isLookUpMasterEnable = value;

                NotifyPropertyChanged("IsLookUpMasterEnable");
            }
        }

        Visibility isGridDeleteEnable = Visibility.Visible;
        /// <summary>
        /// Starts Visible. New and Edit hide it, and AdjustDefaultControl shows it again.
        /// </summary>
        public Visibility IsGridDeleteEnable
        {
            get { return isGridDeleteEnable; }
            set
            {
                isGridDeleteEnable = value;

                NotifyPropertyChanged("IsGridDeleteEnable");
            }
        }

        Visibility isGridBrowseEnable = Visibility.Visible;
        public Visibility IsGridBrowseEnable
        {
            get { return isGridBrowseEnable; }
            set
            {
                isGridBrowseEnable = value;

                NotifyPropertyChanged("IsGridBrowseEnable");
            }
        }

        private ObservableCollection<Mig_SY109032_S_Result> gridItemCollections;
        /// <summary>
        /// Can be null after a reset or a New. AddNewGridRow recreates it when needed.
        /// </summary>
        public ObservableCollection<Mig_SY109032_S_Result> GridItemCollections
        {
            get { return gridItemCollections; }
            set { gridItemCollections = value; NotifyPropertyChanged("GridItemCollections"); }
        }

        #endregion

        /// <summary>
        /// Starts with an empty grid whose CollectionChanged is wired to the handler below, which
        /// has an empty body.
        /// </summary>
        public MasterUserFormsViewModel()
        {
            gridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>();
            GridItemCollections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);
        }

        /// <summary>
        /// Returns the screen to Browse with only New enabled, and clears the header, user and
        /// pending lists.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            ValidationMessage = "";

            State = StateForm.Browse;

            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;

            IsSaveEnabled = false;
            IsCancelEnabled = false;

            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = false;

            IsLookUpMasterEnable = true;
            IsGridEnable = false;
            IsGridDeleteEnable = Visibility.Visible;

            CurrentPlant = null;
            CurrentBusinessArea = null;
            CurrentSalesPoint = null;
            CurrentMasterUser = null;
            NewAddedItem = null;
            DeletedItem = null;

            // Runs after the nulls above, so the header ends up holding the logged-in plant,
            // business area and sales point rather than null.
            AdjustHierarchy();

            // Setting CurrentMasterUser to null above already set the grid to null. This Clear
            // only acts if something replaced the grid in between.
            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        /// <summary>
        /// Only New and Edit change control states here; Browse and Delete leave them as they are.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.New:
                    AdjustControlStateNew();
                    break;

                case StateForm.Edit:
                    AdjustControlStateEdit();
                    break;
            }
        }

        /// <summary>
        /// Opens an empty user with a writable header and an enabled grid, and hides the grid
        /// delete column.
        /// </summary>
        private void AdjustControlStateNew()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;

            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;

            IsLookUpMasterEnable = true;
            IsGridEnable = true;
            IsGridDeleteEnable = Visibility.Hidden;

            CurrentMasterUser = new SY109031();

            // Placeholders are made only when all three levels are null. AdjustHierarchy then
            // overwrites them with the login values either way.
            if (CurrentPlant == null && CurrentBusinessArea == null && CurrentSalesPoint == null)
            {
                CurrentPlant = new Mig_SY101010_S_Result();
                CurrentBusinessArea = new Mig_SY102010_S_Result();
                CurrentSalesPoint = new Mig_SY103010_S_Result();
            }

            AdjustHierarchy();

            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        /// <summary>
        /// Locks the header and user lookup and disables the grid. AddNewGridRow therefore adds
        /// nothing in Edit, and only existing rows can be changed.
        /// </summary>
        private void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;

            IsCancelEnabled = false;

            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = false;

            IsLookUpMasterEnable = false;
            IsGridEnable = false;
            IsGridDeleteEnable = Visibility.Hidden;
        }

        /// <summary>
        /// Fills the hierarchy from LoginInstance in plant, business area, sales point order so the
        /// cascading setters keep all three.
        /// </summary>
        private void AdjustHierarchy()
        {
            CurrentPlant = new Mig_SY101010_S_Result()
            {
                PLANTCD = LoginInstance.PlantCD,
                PLANTNM = LoginInstance.PlantNM,
                COMPANYCD = LoginInstance.CompanyCD
            };

            CurrentBusinessArea = new Mig_SY102010_S_Result()
            {
                BACD = LoginInstance.BACD,
                BANM = LoginInstance.BANM
            };

            CurrentSalesPoint = new Mig_SY103010_S_Result()
            {
                PLANTCD = LoginInstance.PlantCD,
                SALESPOINTCD = LoginInstance.SalesPointCD,
                SALESPOINTNM = LoginInstance.SalesPointNM
            };

            // Three cases follow. With neither flag set, everything is locked. With isCabang set,
            // only the sales point is editable, even if isHO is also true. With isHO alone, all
            // four are editable.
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
        /// Each Count/Filter pair serves one finder. Count returns how many rows match Where, and
        /// Filter returns the rows from RowStart to RowFinish sorted by OrderBy. Both strings pass
        /// through unchanged.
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

        public int LookupSalesPointProcessCount(string Where)
        {
            return Common.service.Mig_SY103010_C(Where);
        }

        public object LookupSalesPointProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY103010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupMasterUserProcessCount(string Where)
        {
            return Common.service.Mig_SY109031_C(Where);
        }

        public object LookupMasterUserProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109031_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupFormProcessCount(string Where)
        {
            return Common.service.Mig_SY109010bySY109032_C(Where);
        }

        public object LookupFormProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109010bySY109032_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Returns false when any of the four header objects is null. Otherwise all four Validate
        /// calls run before any IsValid is read, so each object's validation state is refreshed
        /// even when an earlier one fails.
        /// </summary>
        bool IsValidOnSubmit()
        {
            if (CurrentPlant != null &&
                CurrentBusinessArea != null &&
                CurrentSalesPoint != null &&
                CurrentMasterUser != null)
            {
                CurrentPlant.Validate();
                CurrentBusinessArea.Validate();
                CurrentSalesPoint.Validate();
                CurrentMasterUser.Validate();

                if (CurrentPlant.IsValid &&
                    CurrentBusinessArea.IsValid &&
                    CurrentSalesPoint.IsValid &&
                    CurrentMasterUser.IsValid)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Browse has no case, so submitting in that state does nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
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
            }
        }

        /// <summary>
        /// Returns without a message when validation fails or the grid is null. Any service
        /// exception lands in ValidationMessage and the form keeps its state.
        /// </summary>
        void ProcessAdd()
        {
            try
            {
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    List<SY109032> myFormCollections = new List<SY109032>();

                    foreach (Mig_SY109032_S_Result item in GridItemCollections)
                    {
                        // Only rows picked through PopulateGridItem are sent. Example: with grid
                        // rows A, B and C and NewAddedItem holding only B, just B is saved. With
                        // NewAddedItem null, an empty list goes to AddSY109032.
                        if (item != null && NewAddedItem != null)
                        {
                            if (NewAddedItem.Contains(item.FORMCD))
                            {
                                SY109032 convertedItem = Utility.GetConversionResult<SY109032>(item);
                                // The header keys overwrite whatever keys the converted row
                                // carried, so every saved row belongs to the current user and
                                // hierarchy.
                                convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                                convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                                convertedItem.BACD = CurrentBusinessArea.BACD;
                                convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                                convertedItem.USERCD = CurrentMasterUser.USERCD;

                                myFormCollections.Add(convertedItem);
                            }
                        }
                    }

                    Common.service.AddSY109032(myFormCollections);
                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }
        }

        /// <summary>
        /// Sends every grid row to UpdateSY109032, not just the changed ones, each stamped with the
        /// header keys.
        /// </summary>
        void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    List<SY109032> mySY109032Collections = new List<SY109032>();

                    foreach (Mig_SY109032_S_Result item in GridItemCollections)
                    {
                        SY109032 convertedItem = Utility.GetConversionResult<SY109032>(item);
                        convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                        convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                        convertedItem.BACD = CurrentBusinessArea.BACD;
                        convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                        convertedItem.USERCD = CurrentMasterUser.USERCD;

                        mySY109032Collections.Add(convertedItem);
                    }

                    Common.service.UpdateSY109032(mySY109032Collections);
                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }
        }

        /// <summary>
        /// Sends only rows whose FORMCD is in DeletedItem, or an empty list if DeletedItem is null.
        /// All rows sharing a marked code are included.
        /// </summary>
        void ProcessDelete()
        {
            try
            {
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    List<Mig_SY109032_S_Result> itemCollections = GridItemCollections.Where(s => DeletedItem != null && DeletedItem.Contains(s.FORMCD)).ToList();
                    List<SY109032> mySY109032Collections = new List<SY109032>();

                    foreach (Mig_SY109032_S_Result item in itemCollections)
                    {
                        SY109032 convertedItem = Utility.GetConversionResult<SY109032>(item);
                        convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                        convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                        convertedItem.BACD = CurrentBusinessArea.BACD;
                        convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                        convertedItem.USERCD = CurrentMasterUser.USERCD;

                        mySY109032Collections.Add(convertedItem);
                    }

                    Common.service.DeleteSY109032(mySY109032Collections);

                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }
        }

        /// <summary>
        /// Adds a blank row only when the grid is enabled, which happens in New, and all four
        /// header objects exist. The row has no FORMCD until PopulateGridItem fills it.
        /// </summary>
        public void AddNewGridRow()
        {
            if (IsGridEnable)
            {
                if (CurrentPlant != null && CurrentBusinessArea != null && CurrentSalesPoint != null && CurrentMasterUser != null)
                {
                    if (GridItemCollections == null)
                    {
                        // Rebuilt because resets leave the grid null. The handler is rewired so
                        // the new collection matches the one made in the constructor.
                        GridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>();
                        GridItemCollections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);
                    }

                    Mig_SY109032_S_Result myRow = new Mig_SY109032_S_Result();

                    GridItemCollections.Add(myRow);
                }
            }
        }

        void GridItemCollections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Finds the row with == against the passed object and copies the code and name of
        /// CurrentForm into it. The code is then recorded for ProcessAdd, and filling two rows with
        /// the same form records it twice.
        /// </summary>
        public void PopulateGridItem(object item)
        {
            Mig_SY109032_S_Result gridItem = GridItemCollections.Where(s => s == (Mig_SY109032_S_Result)item).FirstOrDefault();

            gridItem.FORMCD = CurrentForm.FORMCD;
            gridItem.FORMNM = CurrentForm.FORMNM;

            if (NewAddedItem == null)
            {
                NewAddedItem = new List<string>();
            }

            NewAddedItem.Add(CurrentForm.FORMCD);
        }

        /// <summary>
        /// Type 0 marks the row's FORMCD for deletion, and any other value unmarks it.
        /// </summary>
        public void ManipulateGridItem(object item, int type)
        {
            Mig_SY109032_S_Result myItem = (Mig_SY109032_S_Result)item;

            if (DeletedItem == null)
            {
                DeletedItem = new List<string>();
            }

            if (type == 0)
            {
                DeletedItem.Add(myItem.FORMCD);
            }
            else
            {
                DeletedItem.Remove(myItem.FORMCD);
            }
        }

        /// <summary>
        /// Sets one permission column on every row at once. Convert.ToInt16 turns true into 1 and
        /// false into 0. An unrecognised column name changes nothing.
        /// </summary>
        public void AdjustGridCell(string type, bool status)
        {
            if (GridItemCollections != null)
            {
                switch (type)
                {
                    case "RDisplay":
                        GridItemCollections.ToList().ForEach(s => s.RDISPLAY = Convert.ToInt16(status));
                        break;

                    case "RCreate":
                        GridItemCollections.ToList().ForEach(s => s.RCREATE = Convert.ToInt16(status));
                        break;

                    case "RChange":
                        GridItemCollections.ToList().ForEach(s => s.RCHANGE = Convert.ToInt16(status));
                        break;

                    case "RDelete":
                        GridItemCollections.ToList().ForEach(s => s.RDELETE = Convert.ToInt16(status));
                        break;

                    case "RPrint":
                        GridItemCollections.ToList().ForEach(s => s.RPRINT = Convert.ToInt16(status));
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the user first, because assigning CurrentMasterUser nulls the grid. The grid is
        /// assigned last so its rows survive.
        /// </summary>
        private void PopulateHeaderDetail(string UserCD, string CompanyCD, string PlantCD, string BACD, string SalesPointCD)
        {
            CurrentMasterUser = Common.service.GetSY109031ByID(UserCD, CompanyCD, PlantCD, BACD, SalesPointCD);

            // Each value has its quotes doubled before being placed inside the quoted literals of
            // the filter.
            string myWhere = string.Format("a.CompanyCD = '{0}' and a.PlantCD = '{1}' and a.BACD = '{2}' and a.Salespointcd = '{3}' and a.UserCD = '{4}'",
                EscapeSqlLiteral(CompanyCD), EscapeSqlLiteral(PlantCD), EscapeSqlLiteral(BACD), EscapeSqlLiteral(SalesPointCD), EscapeSqlLiteral(UserCD));

            // The count sets the upper bound for the select, so rows 0 through the total are
            // fetched in one page with no ordering.
            int TotalRowCount = Common.service.Mig_SY109032_C(myWhere);

            GridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>(Common.service.Mig_SY109032_S(0, TotalRowCount, myWhere ,null).ToList());
        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil. Null stays null, and string.Format
        /// prints it as empty text, giving ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
