/*
 * Drives a screen that assigns forms, with per-form display, create, change, delete and print
 * flags, to a user group, on top of the shared ViewModelBaseFinder form states. Choosing a group
 * through CurrentLookGroupUser loads its header and its form rows into GridItemCollections.
 * Picking forms into new grid rows records their codes in NewAddedItem, and marking rows records
 * codes in DeletedItem. On submit, ProcessOnSubmit turns grid rows into SY109022 records stamped
 * with the group code and sends them to the service as an add, update or delete batch.
 * AdjustDefaultControl then returns the screen to Browse and drops the grid and both code lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using WPF.Common;
using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class MasterUserGroupByFormViewModel : ViewModelBaseFinder, IContainGridDetail
    {
        /// <summary>
        /// Form codes picked into grid rows since the last reset; ProcessAdd saves only rows whose
        /// code is in this list, and null means nothing has been picked yet.
        /// </summary>
        List<String> newAddedItem;
        public List<String> NewAddedItem
        {
            get { return newAddedItem; }
            set { newAddedItem = value; }
        }

        /// <summary>
        /// Form codes marked for deletion; null until ManipulateGridItem first runs.
        /// </summary>
        List<String> deletedItem;
        public List<String> DeletedItem
        {
            get { return deletedItem; }
            set { deletedItem = value; }
        }
        
        Mig_SY109010bySY109022_S_Result currentForm;
        public Mig_SY109010bySY109022_S_Result CurrentForm
        {
            get { return currentForm; }
            // A null assignment is replaced with an empty result object, so after any set,
            // PopulateGridItem can read FORMCD and FORMNM without a null check.
            set
            {
                currentForm = value;
                if (currentForm == null)
                {
                    currentForm = new Mig_SY109010bySY109022_S_Result();
                }
                NotifyPropertyChanged("CurrentForm");
            }
        }

        SY109021 currentGroupUser;
        public SY109021 CurrentGroupUser
        {
            get { return currentGroupUser; }
            set
            {
                currentGroupUser = value;
                NotifyPropertyChanged("CurrentGroupUser");
            }
        }

        Mig_SY109021_S_Result currentLookGroupUser;
        public Mig_SY109021_S_Result CurrentLookGroupUser
        {
            get { return currentLookGroupUser; }
            // Choosing a group drops both pending code lists before reloading, so picks or marks
            // made for the previous group never reach the next submit; a null choice only raises
            // the notification.
            set
            {
                currentLookGroupUser = value;
                if (currentLookGroupUser != null)
                {
                    NewAddedItem = null;
                    DeletedItem = null;
                    PopulateHeaderDetail(currentLookGroupUser.USGRUPCD);
                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }
                NotifyPropertyChanged("CurrentLookGroupUser");
            }
        }

        bool isGridEnable;
        /// <summary>
        /// Gates AddNewGridRow; only AdjustControlStateNew turns it on, so rows can be appended
        /// only while creating.
        /// </summary>
        public bool IsGridEnable
        {
            get { return isGridEnable; }
            set { isGridEnable = value; }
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

        ObservableCollection<Mig_SY109022_S_Result> gridItemCollections;
        public ObservableCollection<Mig_SY109022_S_Result> GridItemCollections
        {
            get { return gridItemCollections; }
            set
            {
                gridItemCollections = value;
                NotifyPropertyChanged("GridItemCollections");
            }
        }

        #region Override
        /// <summary>
        /// Returns the screen to Browse with only New enabled, and drops the current group, the
        /// grid and both pending code lists; each process method calls it after a successful save
        /// or delete.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            ValidationMessage = string.Empty;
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
            CurrentGroupUser = null;
            NewAddedItem = null;
            DeletedItem = null;

            // The collection is emptied before the reference is dropped, so any view still bound
            // to the old instance sees it cleared.
            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        /// <summary>
        /// Only New and Change alter the controls; the other states keep whatever the last
        /// adjustment set.
        /// </summary>
        public override void AdjustControl()
        {
            switch (State)
            {
                case StateForm.New:
                    AdjustControlStateNew();
                    break;
                case StateForm.Copy:
                    break;
                case StateForm.Change:
                    AdjustControlStateEdit();
                    break;
                case StateForm.Browse:
                    break;
                case StateForm.Delete:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens an empty group with the grid editable and the row delete column hidden; the grid
        /// is dropped so the first AddNewGridRow builds a fresh collection.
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

            CurrentGroupUser = new SY109021();

            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        /// <summary>
        /// Change keeps the group and its loaded rows but locks the lookup, the inputs and row
        /// adding, so only flags on existing rows can be edited before saving.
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
        /// Each lookup is a count and page pair: the count gives the total for the where clause,
        /// and the filter returns rows RowStart to RowFinish in the given order.
        /// </summary>
        public int LookupFormProcessCount(string Where)
        {
            return Common.service.Mig_SY109010bySY109022_C(Where);
        }

        public Object LookupFormProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109010bySY109022_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupGroupProcessCount(string Where)
        {
            return Common.service.Mig_SY109021_C(Where);
        }

        public Object LookupGroupProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109021_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int ProcessGridDetailCount(string Where)
        {
            return Common.service.Mig_SY109022_C(Where);
        }

        /// <summary>
        /// Unlike the lookup filters, this one also replaces GridItemCollections with the returned
        /// page, so the bound grid shows exactly that page.
        /// </summary>
        public object ProcessGridDetailFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>(Common.service.Mig_SY109022_S(RowStart, RowFinish, Where, OrderBy));
            return GridItemCollections;
        }
        
        /// <summary>
        /// A missing group is invalid; otherwise the group's own Validate fills its IsValid flag,
        /// which decides the result.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentGroupUser != null)
            {
                CurrentGroupUser.Validate();
                if (CurrentGroupUser.IsValid)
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
        /// Delete state runs the delete path; New inserts and Change updates.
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
                case StateForm.Change:
                    ProcessEdit();
                    break;
                case StateForm.Browse:
                    break;
                case StateForm.Copy:
                    break;
                default:
                    break;
            }
        }

        #region New
        /// <summary>
        /// Saves only rows that are non-null and whose FORMCD was recorded by PopulateGridItem;
        /// loaded rows not picked in this session are skipped. With NewAddedItem still null, an
        /// empty list is sent.
        /// </summary>
        private void ProcessAdd()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    List<SY109022> formRights = new List<SY109022>();
                    SY109022 item;
                    foreach (Mig_SY109022_S_Result s in GridItemCollections)
                    {
                        if (s != null && NewAddedItem != null)
                        {
                            if (NewAddedItem.Contains(s.FORMCD))
                            {
                                item = Utility.GetConversionResult<SY109022>(s);
                                // Each converted row takes the header's group code, since picked
                                // rows carry only the form code and name.
                                item.USGRUPCD = CurrentGroupUser.USGRUPCD;
                                formRights.Add(item);
                            }
                        }
                    }
                    Common.service.AddSY109022(formRights);

                    // The progress indicator is hidden before the modal message box blocks, and
                    // the reset runs only after it is dismissed.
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
        #endregion


        #region Edit

        /// <summary>
        /// Sends every grid row, with no filtering by the code lists, so the update covers the
        /// whole group's form set as currently edited.
        /// </summary>
        private void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    List<SY109022> formRights = new List<SY109022>();
                    SY109022 item;
                    foreach (Mig_SY109022_S_Result s in GridItemCollections)
                    {
                        item = Utility.GetConversionResult<SY109022>(s);
                        item.USGRUPCD = CurrentGroupUser.USGRUPCD;
                        formRights.Add(item);
                    }
                    Common.service.UpdateSY109022(formRights);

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

        #endregion

        #region Delete

        /// <summary>
        /// Runs the delete path for the marked rows and resets the screen afterwards, as the add
        /// and edit paths do.
        /// </summary>
        private void ProcessDelete()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    // Only rows whose form code is in DeletedItem are sent; DeletedItem is null
                    // until ManipulateGridItem has run, and then no row is sent.
                    List<Mig_SY109022_S_Result> deleteItems = GridItemCollections.Where(s => DeletedItem != null && DeletedItem.Contains(s.FORMCD)).ToList<Mig_SY109022_S_Result>();
                    List<SY109022> formRights = new List<SY109022>();
                    SY109022 item;
                    foreach (Mig_SY109022_S_Result s in deleteItems)
                    {
                        // Rows are converted and stamped with the group code the same way as in
                        // ProcessAdd, so the service gets matching keys.
                        item = Utility.GetConversionResult<SY109022>(s);
                        item.USGRUPCD = CurrentGroupUser.USGRUPCD;
                        formRights.Add(item);
                    }
                    Common.service.DeleteSY109022(formRights);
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
        #endregion
        #endregion

        #region Support Function
        /// <summary>
        /// Creates the collection on first use and subscribes to its changes, then appends a blank
        /// row for a form to be picked into; does nothing unless the grid is enabled.
        /// </summary>
        public void AddNewGridRow()
        {
            if (IsGridEnable)
            {
                if (GridItemCollections == null)
                {
                    GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>();
                    GridItemCollections.CollectionChanged += GridItemCollections_CollectionChanged;
                }
                Mig_SY109022_S_Result item = new Mig_SY109022_S_Result();
                GridItemCollections.Add(item);
            }
        }

        void GridItemCollections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        #region ControlAdjustment

        /// <summary>
        /// Finds the row by reference, so the object passed must be the same instance held in the
        /// grid; a row not in the grid gives null and the next line throws.
        /// </summary>
        public void PopulateGridItem(object item)
        {
            Mig_SY109022_S_Result gridItem = GridItemCollections.Where(s => s == (Mig_SY109022_S_Result)item).FirstOrDefault();
            // Copies the chosen form's code and name into the row and records the code, so
            // ProcessAdd later knows this row is new. Picking form A into two rows adds A twice;
            // Contains still matches both rows.
            gridItem.FORMCD = CurrentForm.FORMCD;
            gridItem.FORMNM = CurrentForm.FORMNM;

            if (NewAddedItem == null)
            {
                NewAddedItem = new System.Collections.Generic.List<string>();
            }
            NewAddedItem.Add(CurrentForm.FORMCD);
        }
        

        /// <summary>
        /// Records which form codes are marked for deletion; the default reset clears the list.
        /// </summary>
        public void ManipulateGridItem(object item, int type)
        {
            Mig_SY109022_S_Result itemResult = (Mig_SY109022_S_Result)item;
            if (DeletedItem == null)
            {
                DeletedItem = new System.Collections.Generic.List<string>();
            }
            if (type == 0)
            {
                DeletedItem.Add(itemResult.FORMCD);
            }
            else
            {
                DeletedItem.Remove(itemResult.FORMCD);
            }
        }

        /// <summary>
        /// Sets one flag column on every row at once: true becomes 1 and false becomes 0 through
        /// Convert.ToInt16. A column name not listed, or an empty grid reference, changes nothing.
        /// </summary>
        public void AdjustGridCell(string type, bool status)
        {
            
            if (GridItemCollections != null)
            {
                switch (type)
                {
                    case "RDisplay":
                        // ToList copies the rows so List.ForEach can be used; the row objects
                        // themselves are shared, so the grid's rows change.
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
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the group header by its code, then fetches all of that group's form rows in one
        /// page by first counting them.
        /// </summary>
        private void PopulateHeaderDetail(string USGRUPCD)
        {
            CurrentGroupUser = Common.service.GetSY109021ByID(USGRUPCD);
            
            // Single quotes are doubled so the code stays inside the SQL literal: O'X becomes
            // 'O''X'. A null code becomes an empty literal.
            string Where = String.Format("a.UsGrupCD = '{0}' ", (USGRUPCD ?? string.Empty).Replace("'", "''"));
            int RecordCount = Common.service.Mig_SY109022_C(Where);
            // Rows 0 to the counted total are requested with no order, and the new collection
            // replaces the grid without the handler that AddNewGridRow attaches.
            GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>(Common.service.Mig_SY109022_S(0, RecordCount, Where, null));
        }
        #endregion
        #endregion
    }
}
