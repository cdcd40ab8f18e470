/*
 * Assigns users to a form record (SY109010) for a chosen plant, business area and sales point, and
 * edits their rights in a grid of Mig_SY109032_S_Result rows that are saved as SY109032 records
 * through Common.service. The header properties form a cascade: setting the plant clears the
 * business area, that clears the sales point, and that clears CurrentForm, whose setter empties
 * the grid and both tracking lists. Choosing a form in CurrentLookForm loads the form and its
 * stored rows. PopulateGridItem fills new rows and records their user codes, ManipulateGridItem
 * marks rows for deletion, and AdjustGridCell sets one right on every row. ProcessOnSubmit then
 * acts on State, and on success resets everything through AdjustDefaultControl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DAL.DomainObject;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class MasterFormByUserViewModel : ViewModelBaseFinder, IContainGridDetail
    {
        private Visibility isGridDeleteEnable = Visibility.Visible;
        private Visibility isGridBrowseEnable = Visibility.Visible;
        /// <summary>
        /// User codes written into grid rows by PopulateGridItem since the last form change;
        /// ProcessAdd sends only rows whose USERCD is in this list, so rows loaded from the
        /// database are not added again.
        /// </summary>
        private List<string> newAddedItem;

        public List<string> NewAddedItem
        {
            get { return newAddedItem; }
            set
            {
                newAddedItem = value;
                this.NotifyPropertyChanged("NewAddedItem");
            }
        }
        /// <summary>
        /// User codes marked by ManipulateGridItem; ProcessDelete sends only grid rows whose USERCD
        /// appears here.
        /// </summary>
        private List<string> deletedItem;

        public List<string> DeletedItem
        {
            get { return deletedItem; }
            set
            {
                deletedItem = value;
                this.NotifyPropertyChanged("DeletedItem");
            }
        }
        #region Header
        private SY109010 currentForm;

        public SY109010 CurrentForm
        {
            get { return currentForm; }
            // Any form change drops the grid and both tracking lists, so rows and marks made under
            // one form are not carried into another. PopulateHeaderDetail depends on this order:
            // it assigns CurrentForm first and only then builds the new grid, which would
            // otherwise be wiped.
            set
            {
                currentForm = value;
                if (GridItemCollections != null)
                {
                    GridItemCollections.Clear();
                }
                GridItemCollections = null;

                NewAddedItem = null;
                DeletedItem = null;
                this.NotifyPropertyChanged("CurrentForm");
            }
        }

        private Mig_SY101010_S_Result currentPlant;

        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            // Clearing the business area also clears the sales point and the form, through their
            // own setters, so a new plant always leaves an empty grid.
            set
            {
                currentPlant = value;
                CurrentBusinessArea = null;
                this.NotifyPropertyChanged("CurrentPlant");
            }
        }
        private Mig_SY102010_S_Result currentBusinessArea;
        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return currentBusinessArea; }
            set
            {
                currentBusinessArea = value;
                CurrentSalesPoint = null;
                this.NotifyPropertyChanged("CurrentBusinessArea");
            }
        }
        private Mig_SY103010_S_Result currentSalesPoint;
        public Mig_SY103010_S_Result CurrentSalesPoint
        {
            get { return currentSalesPoint; }
            // Assigning null to CurrentForm here empties the grid. Even the same sales point
            // assigned again discards unsaved rows.
            set
            {
                currentSalesPoint = value;
                CurrentForm = null;
                this.NotifyPropertyChanged("CurrentSalesPoint");
            }
        }

        private Mig_SY109031bySY109032_S_Result currentMasterUser;

        public Mig_SY109031bySY109032_S_Result CurrentMasterUser
        {
            get { return currentMasterUser; }
            // Null is replaced by an empty record, so once this setter has run, PopulateGridItem
            // reads a blank user code and name rather than failing on null.
            set
            {
                currentMasterUser = value;
                if (currentMasterUser == null)
                {
                    currentMasterUser = new Mig_SY109031bySY109032_S_Result();
                }
                this.NotifyPropertyChanged("CurrentMasterUser");
            }
        }

        private Mig_SY109010_S_Result currentLookForm;

        public Mig_SY109010_S_Result CurrentLookForm
        {
            get { return currentLookForm; }
            // Selecting a screen from the lookup loads the header and the grid using the plant,
            // business area and sales point currently chosen. Those must be set before the
            // selection, or nothing is loaded.
            set
            {
                currentLookForm = value;
                if (currentLookForm != null && CurrentPlant != null && CurrentBusinessArea != null && CurrentSalesPoint != null)
                {
                    PopulateHeaderDetail(currentLookForm.FORMCD);
                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }
                this.NotifyPropertyChanged("CurrentLookForm");
            }
        }
        /// <summary>
        /// Gates AddNewGridRow. Only the Add state turns it on, and it does not raise a change
        /// notification.
        /// </summary>
        private bool isGridEnable;

        public bool IsGridEnable
        {
            get { return isGridEnable; }
            set { isGridEnable = value; }
        }
        private bool isLookUpMasterEnable;

        public bool IsLookUpMasterEnable
        {
            get { return isLookUpMasterEnable; }
            set
            {
                isLookUpMasterEnable = value;
                this.NotifyPropertyChanged("IsLookUpMasterEnable");
            }
        }

        /// <summary>
        /// Visible in the idle state and Hidden in both the Add and Edit states.
        /// </summary>
        public Visibility IsGridDeleteEnable
        {
            get { return isGridDeleteEnable; }
            set
            {
                isGridDeleteEnable = value;
                this.NotifyPropertyChanged("IsGridDeleteEnable");
            }
        }

        public Visibility IsGridBrowseEnable
        {
            get { 
                return isGridBrowseEnable; }
            set
            {
                isGridBrowseEnable = value;
                this.NotifyPropertyChanged("IsGridBrowseEnable");
            }
        }

        private ObservableCollection<Mig_SY109032_S_Result> gridItemCollections;
        #endregion
        #region Detail grid
        public ObservableCollection<Mig_SY109032_S_Result> GridItemCollections
        {
            get { return gridItemCollections; }
            set
            {
                gridItemCollections = value;
                this.NotifyPropertyChanged("GridItemCollections");
            }
        }
        #endregion

        public MasterFormByUserViewModel()
        {
            gridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>();
            GridItemCollections.CollectionChanged += new NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);

        }

        /// <summary>
        /// Back to the idle state. The header is reset to the login's plant, business area and
        /// sales point, so a screen can be loaded for them.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            ValidationMessage = "";
            State = StateForm.None;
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

            // Setting the plant to null already nulls the business area, the sales point and the
            // form through the cascade. CurrentMasterUser becomes an empty record, not null.
            CurrentPlant = null;
            CurrentBusinessArea = null;
            CurrentSalesPoint = null;
            CurrentMasterUser = null;

            // AdjustHierarchy assigns the sales point, whose setter sets CurrentForm back to null,
            // so after this method CurrentForm and the grid are both null.
            CurrentForm = new SY109010();
            AdjustHierarchy();

            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        public override void AdjustControl()
        {
            // Delete, None and View leave the controls as they are.
            switch (State)
            {
                case StateForm.Add:
                    AdjustControlStateNew();
                    break;
                case StateForm.Delete:
                    break;
                case StateForm.Edit:
                    AdjustControlStateEdit();
                    break;
                case StateForm.None:
                    break;
                case StateForm.View:
                    break;
            }

        }

        /// <summary>
        /// Opens the inputs and the grid for picking users, with grid deletion hidden. As in the
        /// idle state, AdjustHierarchy's sales-point assignment leaves CurrentForm and the grid
        /// null until a form is chosen from the lookup.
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

            CurrentForm = new SY109010();
            CurrentMasterUser = new Mig_SY109031bySY109032_S_Result();

            AdjustHierarchy();
            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        /// <summary>
        /// Locks all inputs, the lookup, the grid and every hierarchy field, leaving only Save and
        /// Cancel, so the rows already loaded are what ProcessEdit sends. With IsGridEnable false,
        /// AddNewGridRow adds nothing.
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

            IsCompanyInputEnabled = false;
            IsPlantInputEnabled = false;
            IsBusinessAreaInputEnabled = false;
            IsSalesPointInputEnabled = false;
        }

        /// <summary>
        /// The order plant, business area, sales point matters: each setter nulls the levels below
        /// it, so assigning them in another order would wipe the values just set. The cascade also
        /// nulls CurrentForm.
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

            // Neither flag set locks all four inputs. isCabang opens only the sales point, even if
            // isHO is also true. isHO alone opens all four.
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
        /// Each lookup has a count method and a page method that forward the caller's Where, row
        /// range and ordering to the matching service query without changing them.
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

        public int LookupFormProcessCount(string Where)
        {
            return Common.service.Mig_SY109010_C(Where);
        }

        public object LookupFormProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupMasterUserProcessCount(string Where)
        {
            return Common.service.Mig_SY109031bySY109032_C(Where);
        }

        public object LookupMasterUserProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109031bySY109032_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Validate runs on each of the three header objects before IsValid is read. A null level
        /// fails at once and validates nothing.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentPlant != null && CurrentBusinessArea != null && CurrentSalesPoint != null)
            {
                CurrentPlant.Validate();
                CurrentBusinessArea.Validate();
                CurrentSalesPoint.Validate();
                if (CurrentPlant.IsValid && CurrentBusinessArea.IsValid && CurrentSalesPoint.IsValid)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Add, Delete and Edit each run their process method; None and View submit nothing.
        /// </summary>
        public override void ProcessOnSubmit()
        {
            switch (State)
            {
                case StateForm.Add:
                    ProcessAdd();
                    break;
                case StateForm.Delete:
                    ProcessDelete();
                    break;
                case StateForm.Edit:
                    ProcessEdit();
                    break;
                case StateForm.None:
                    break;
                case StateForm.View:
                    break;
            }
        }

        private void ProcessAdd()
        {
            try
            {
                // A null grid, for example after a form change with no form loaded since, makes
                // the submit do nothing and show no message.
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    List<SY109032> dataList = new List<SY109032>();

                    foreach (Mig_SY109032_S_Result s in GridItemCollections)
                    {
                        // With NewAddedItem still null, no row qualifies and the service gets an
                        // empty list. Example: rows for users A (loaded) and B (picked with
                        // PopulateGridItem) send only B.
                        if (s != null && NewAddedItem != null)
                        {
                            if (NewAddedItem.Contains(s.USERCD))
                            {
                                SY109032 item = Utility.GetConversionResult<SY109032>(s);

                                // The header keys are stamped onto every row from the current
                                // selection, overriding whatever the converted row carried.
                                item.COMPANYCD = CurrentPlant.COMPANYCD;
                                item.PLANTCD = CurrentPlant.PLANTCD;
                                item.BACD = CurrentBusinessArea.BACD;
                                item.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                                item.FORMCD = CurrentForm.FORMCD;

                                dataList.Add(item);
                            }
                        }
                    }

                    Common.service.AddSY109032(dataList);

                    // On success the progress indicator is hidden before the blocking message box,
                    // then the screen returns to idle, which drops the grid and both lists.
                    OnProgressManagerHidden();
                    System.Windows.Forms.MessageBox.Show("Your data has been saved");

                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                // On failure the message is shown through ValidationMessage and State, the grid
                // and the tracking lists stay as they were, so the user can retry.
                ValidationMessage = ex.Message;
            }
        }

        private void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    List<SY109032> dataList = new List<SY109032>();

                    // Unlike ProcessAdd, every row in the grid is sent, whether it was loaded or
                    // picked.
                    foreach (Mig_SY109032_S_Result s in GridItemCollections)
                    {
                        SY109032 item = Utility.GetConversionResult<SY109032>(s);

                        item.COMPANYCD = CurrentPlant.COMPANYCD;
                        item.PLANTCD = CurrentPlant.PLANTCD;
                        item.BACD = CurrentBusinessArea.BACD;
                        item.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                        item.FORMCD = CurrentForm.FORMCD;

                        dataList.Add(item);
                    }

                    Common.service.UpdateSY109032(dataList);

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

        private void ProcessDelete()
        {
            try
            {
                if (IsValidOnSubmit() && GridItemCollections != null)
                {
                    // DeletedItem is null until a row was marked, and then no row is deleted.
                    List<Mig_SY109032_S_Result> deletedItems = GridItemCollections.Where(s => DeletedItem != null && DeletedItem.Contains(s.USERCD)).ToList();
                    // Rows are found by USERCD. A code marked twice still matches each grid row
                    // only once.
                    List<SY109032> dataList = new List<SY109032>();

                    foreach (Mig_SY109032_S_Result s in deletedItems)
                    {
                        SY109032 item = Utility.GetConversionResult<SY109032>(s);

                        item.COMPANYCD = CurrentPlant.COMPANYCD;
                        item.PLANTCD = CurrentPlant.PLANTCD;
                        item.BACD = CurrentBusinessArea.BACD;
                        item.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                        item.FORMCD = CurrentForm.FORMCD;

                        dataList.Add(item);
                    }

                    Common.service.DeleteSY109032(dataList);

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
        /// After a form change the grid is null, so it is rebuilt here and the change handler
        /// attached to the new collection. The added row is blank until PopulateGridItem fills it.
        /// </summary>
        public void AddNewGridRow()
        {
            if (IsGridEnable)
            {
                if (GridItemCollections == null)
                {
                    GridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>();
                    GridItemCollections.CollectionChanged += new NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);
                }

                Mig_SY109032_S_Result newRow = new Mig_SY109032_S_Result();
                GridItemCollections.Add(newRow);
            }
        }

        void GridItemCollections_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Finds the row equal to the passed object, copies the selected user's code and name into
        /// it, and records the code so ProcessAdd will send the row. The code is added again on
        /// every call, so the list can hold duplicates.
        /// </summary>
        public void PopulateGridItem(object item)
        {
            Mig_SY109032_S_Result gridItem = GridItemCollections.Where(s => s == (Mig_SY109032_S_Result)item).FirstOrDefault();
            gridItem.USERCD = CurrentMasterUser.USERCD;
            gridItem.USERNM = CurrentMasterUser.USERNM;

            if (NewAddedItem == null)
            {
                NewAddedItem = new List<string>();
            }
            NewAddedItem.Add(CurrentMasterUser.USERCD);
        }

        /// <summary>
        /// Type 0 marks the row's user for deletion; any other value unmarks it. List.Remove takes
        /// out only one occurrence, so a code marked twice needs two unmarks.
        /// </summary>
        public void ManipulateGridItem(object item, int type)
        {
            var gridItem = ((Mig_SY109032_S_Result)item);

            if (DeletedItem == null)
            {
                DeletedItem = new List<string>();
            }

            if (type == 0)
            {
                DeletedItem.Add(gridItem.USERCD);
            }
            else
            {
                DeletedItem.Remove(gridItem.USERCD);
            }
        }

        /// <summary>
        /// Sets one right column on every row to 1 for true or 0 for false, as Convert.ToInt16
        /// turns a bool into 1 or 0. For example, ("RPrint", true) gives every row RPRINT = 1. An
        /// unknown type name or a null grid changes nothing.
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

        #region Private function
        /// <summary>
        /// Loads the form record and then its stored rows for the current plant, business area,
        /// sales point and form. CurrentForm must be set first because its setter clears the grid.
        /// </summary>
        private void PopulateHeaderDetail(string FormCD)
        {
            CurrentForm = Common.service.GetSY109010ByID(FormCD);

            // Each value passes through SqlValue before it is placed between quotes in the filter
            // text.
            string Where = string.Format("a.CompanyCD = '{0}' and a.PlantCD = '{1}' and a.BACD = '{2}' and a.Salespointcd = '{3}' and a.FormCD = '{4}'",
                SqlValue(CurrentPlant.COMPANYCD),
                SqlValue(CurrentPlant.PLANTCD),
                SqlValue(CurrentBusinessArea.BACD),
                SqlValue(CurrentSalesPoint.SALESPOINTCD),
                SqlValue(FormCD));

            // The count is fetched first and used as the upper row bound, so the page request from
            // 0 returns every matching row in one call.
            int rows = Common.service.Mig_SY109032_C(Where);

            GridItemCollections = new ObservableCollection<Mig_SY109032_S_Result>(Common.service.Mig_SY109032_S(0, rows, Where, null).ToList());
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted literal. For example, O'Neil
        /// becomes O''Neil.
        /// </summary>
        private static string SqlValue(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        #endregion

    }
}
