/*
 * Edits which user groups are linked to a selected form, along with each group's display, create,
 * change, delete and print flags. Picking a form in the lookup loads the form record and its group
 * rows into GridItemCollections. Grid callbacks record picked group codes in NewAddedItem and
 * delete-marked codes in DeletedItem. On submit, State selects add, update or delete; each turns
 * grid rows into SY109022 records stamped with the current form code, sends them to the service,
 * then resets through AdjustDefaultControl. Rows can be added only after AdjustControl has run for
 * the New state, because AddNewGridRow needs IsGridEnable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WPF.Common;
using System.Windows.Forms;
using System.Windows;

using DAL.DomainObject;

namespace NorreVex.ViewModel
{
    public class MasterFormByUserGroupViewModel : ViewModelBaseFinder, IContainGridDetail
    {
        #region Declaration

        /// <summary>
        /// Group codes picked into grid rows since the last form selection or reset. ProcessAdd
        /// sends only rows whose code appears here. Null means nothing has been picked, and
        /// PopulateGridItem creates the list on first use.
        /// </summary>
        private List<string> newAddedItem;
        
        /// <summary>
        /// Group codes marked for deletion through ManipulateGridItem and read by ProcessDelete.
        /// Null means nothing is marked.
        /// </summary>
        private List<string> deletedItem;

        /// <summary>
        /// The form record being worked on. IsValidOnSubmit rejects every submit while it is null,
        /// and each save copies its FORMCD onto the rows it sends.
        /// </summary>
        private SY109010 currentForm;
        
        /// <summary>
        /// Row last chosen in the form lookup. Setting it triggers loading of the matching form and
        /// its group rows.
        /// </summary>
        private Mig_SY109010_S_Result currentLookForm;

        /// <summary>
        /// Row last chosen in the group lookup. PopulateGridItem copies its code and name into a
        /// grid row.
        /// </summary>
        private Mig_SY109021bySY109022_S_Result currentGroupUser;

        /// <summary>
        /// Setting IsGridEnable raises no change notification, unlike most properties here.
        /// </summary>
        private bool isGridEnable;

        private bool isLookUpMasterEnable;

        #endregion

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

        #region Public Properties

        /// <summary>
        /// Get or Set CurrentForm
        /// </summary>
        public SY109010 CurrentForm
        {
            get { return currentForm; }
            set
            {
                currentForm = value;
                NotifyPropertyChanged("CurrentForm");
            }
        }

        /// <summary>
        /// Get or Set CurrentLookForm
        /// </summary>
        public Mig_SY109010_S_Result CurrentLookForm
        {
            get { return currentLookForm; }
            set
            {
                // Storing null only clears the selection. A non-null value clears both pending
                // lists before loading, so picks and delete marks made for the previous form are
                // not applied to the new one.
                currentLookForm = value;
                if (currentLookForm != null)
                {
                    NewAddedItem = null;
                    DeletedItem = null;
                    // Replaces CurrentForm and GridItemCollections with the stored form and its
                    // saved group rows.
                    PopulateHeaderDetail(currentLookForm.FORMCD);

                    this.IsEditEnabled = true;
                    this.IsDeleteEnabled = true;
                }
                NotifyPropertyChanged("CurrentLookForm");
            }
        }

        /// <summary>
        /// Get or Set CurrentGroupUser
        /// </summary>
        public Mig_SY109021bySY109022_S_Result CurrentGroupUser
        {
            get { return currentGroupUser; }
            set 
            { 
                currentGroupUser = value;
                // A null value is swapped for an empty result, so PopulateGridItem can read
                // USGRUPCD without a null check. A group picked this way copies null code and
                // name.
                if (currentGroupUser == null)
                {
                    currentGroupUser = new Mig_SY109021bySY109022_S_Result();
                }

                NotifyPropertyChanged("CurrentGroupUser");
            }
        }

        /// <summary>
        /// Get or Set is all gridInputControl or detail enable
        /// </summary>
        public bool IsGridEnable
        {
            get { return isGridEnable; }
            set { isGridEnable = value; }
        }

        /// <summary>
        /// Get or Set is all gridInputControl or detail enable
        /// </summary>
        public bool IsLookUpMasterEnable
        {
            get { return isLookUpMasterEnable; }
            set 
            { 
                isLookUpMasterEnable = value;
                NotifyPropertyChanged("IsLookUpMasterEnable");
            }
        }

        /// <summary>
        /// Get or Set is all gridInputControl or detail enable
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


        /// <summary>
        /// Get or Set is all gridInputControl or detail enable
        /// </summary>
        public Visibility IsGridBrowseEnable
        {
            get { return isGridBrowseEnable; }
            set
            {
                isGridBrowseEnable = value;
                NotifyPropertyChanged("IsGridBrowseEnable");
            }
        }

        /// <summary>
        /// Both grid button visibilities start as Visible until a state change sets them.
        /// </summary>
        private Visibility isGridDeleteEnable = Visibility.Visible;
        private Visibility isGridBrowseEnable = Visibility.Visible;


        /// <summary>
        /// Get or Set HeaderGrid collection
        /// </summary>
        public ObservableCollection<Mig_SY109022_S_Result> GridItemCollections
        {
            get { return gridItemCollections; }
            set
            {
                gridItemCollections = value;
                NotifyPropertyChanged("GridItemCollections");
            }
        }

        #endregion

        #region Field

        /// <summary>
        /// Set to null by AdjustDefaultControl and AdjustControlStateNew, and replaced wholesale by
        /// PopulateHeaderDetail, so callers must allow for null.
        /// </summary>
        private ObservableCollection<Mig_SY109022_S_Result> gridItemCollections;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public MasterFormByUserGroupViewModel()
        {
            GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>();
            // The handler is empty, so this subscription has no effect on behaviour.
            GridItemCollections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);
        }

        #endregion

        #region Override Method

        /// <summary>
        /// Override Adjust The Default Control 
        /// </summary>
        public override void AdjustDefaultControl()
        {
            // Returns the screen to browsing. Only New and the form lookup stay usable, and all
            // pending work is dropped.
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

            CurrentForm = null;
            NewAddedItem = null;
            DeletedItem = null;
            if (GridItemCollections != null)
            {
                // Clearing before dropping the collection empties any view still bound to the old
                // instance.
                GridItemCollections.Clear();
            }
            // After this, GridItemCollections is null until a form is picked or AddNewGridRow
            // creates a new collection.
            GridItemCollections = null;
        }

        /// <summary>
        /// Override Adjust The Control State
        /// </summary>
        public override void AdjustControl()
        {
            // Delete, Browse and SequenceProcess leave all control flags as they are.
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
                case StateForm.Browse:
                    break;
                case StateForm.SequenceProcess:
                    break;
            }
        }

        private void AdjustControlStateNew()
        {
            // The New state unlocks inputs, the lookup and the grid, but hides the grid delete
            // button, since rows being created have nothing to delete.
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

            // A fresh form object gives IsValidOnSubmit something to validate. It also discards
            // any form that was loaded from the lookup.
            CurrentForm = new SY109010();

            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        private void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            // IsCancelEnabled ends up true after the next lines. In the Edit state, only Save and
            // Cancel are usable.
            IsCancelEnabled = false;

            IsSaveEnabled = true;
            IsCancelEnabled = true;

            IsPrimaryInputControlEnabled = false;
            IsAllInputControlEnabled = false;

            // Edit locks both the lookup and the grid and keeps the loaded form and rows, so a
            // save sends them back as they were loaded.
            IsLookUpMasterEnable = false;
            IsGridEnable = false;
            IsGridDeleteEnable = Visibility.Hidden;
        }

        public int LookupFormProcessCount(string Where)
        {
            // The count/filter pairs pass Where and OrderBy unchanged to the service. The lookups
            // use them to page the form list and the group list.
            return Common.service.Mig_SY109010_C(Where);
        }

        public Object LookupFormProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109010_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupGroupProcessCount(string Where)
        {
            return Common.service.Mig_SY109021bySY109022_C(Where);
        }

        public Object LookupGroupProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109021bySY109022_S(RowStart, RowFinish, Where, OrderBy);
        }

        #endregion

        #region Validation and Submit

        /// <summary>
        /// Is valid input on submit used to validate every control is satisfy the condition
        /// </summary>
        private bool IsValidOnSubmit()
        {
            // Validate 
            if (CurrentForm != null)
            {
                // Without a form the submit fails silently. With an invalid form it always fails,
                // but the error text is shown only while IsBaseValid holds.
                CurrentForm.Validate();
                if (!CurrentForm.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = CurrentForm.GetErrors();
                    }
                    return false;
                }
            }
            else return false;

            return true;
        }

        public override void ProcessOnSubmit()
        {
            // Browse and SequenceProcess submit nothing.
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
                case StateForm.Browse:
                    break;
                case StateForm.SequenceProcess:
                    break;
            }
        }

        private void ProcessAdd()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    // Only grid rows whose group code was picked during this session are sent.
                    // Example: a grid holding loaded row G1 and picked row G2 gives NewAddedItem
                    // ["G2"], so only G2 is added. With no picks, an empty list is sent.
                    List<SY109022> newlyAdded = new List<SY109022>();

                    foreach (Mig_SY109022_S_Result item in GridItemCollections)
                    {
                        if (item != null && NewAddedItem != null)
                        {
                            if (NewAddedItem.Contains(item.USGRUPCD))
                            {
                                SY109022 sy109022 = Utility.GetConversionResult<SY109022>(item);
                                sy109022.FORMCD = CurrentForm.FORMCD;
                                newlyAdded.Add(sy109022);
                            }
                        }
                    }

                    Common.service.AddSY109022(newlyAdded);


                    // Show Progress Operation Completed
                    OnProgressManagerHidden();

                    System.Windows.MessageBox.Show("Your data has been saved");

                    // Adjust Default Control Again
                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                // On failure, the exception text is shown and the state, grid and pending lists
                // stay as they are, so the user can correct the input and submit again.
                ValidationMessage = ex.Message;
            }
        }

        private void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    List<SY109022> newlyAdded = new List<SY109022>();
                    // Unlike ProcessAdd, every grid row is sent, including rows loaded unchanged
                    // from the lookup.
                    foreach (Mig_SY109022_S_Result item in GridItemCollections)
                    {
                        SY109022 sy109022 = Utility.GetConversionResult<SY109022>(item);
                        sy109022.FORMCD = CurrentForm.FORMCD;
                        newlyAdded.Add(sy109022);
                    }

                    Common.service.UpdateSY109022(newlyAdded);

                    // Show Progress Operation Completed
                    OnProgressManagerHidden();

                    System.Windows.MessageBox.Show("Your data has been saved");

                    // Adjust Default Control Again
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
                if (IsValidOnSubmit())
                {
                    // The null check sits inside the filter, so with no marks it selects no rows
                    // and an empty delete list goes to the service. Each grid row whose code is
                    // marked is included once, however often its code was marked.
                    List<Mig_SY109022_S_Result> selectedGroup = GridItemCollections.Where(s => DeletedItem != null && DeletedItem.Contains(s.USGRUPCD)).ToList();

                    List<SY109022> deleteItems = new List<SY109022>();
                    foreach (Mig_SY109022_S_Result item in selectedGroup)
                    {
                        SY109022 sy109022 = Utility.GetConversionResult<SY109022>(item);
                        sy109022.FORMCD = CurrentForm.FORMCD;
                        deleteItems.Add(sy109022);
                    }

                    // Deletes are sent with the current form code, so the service receives form
                    // and group pairs.
                    Common.service.DeleteSY109022(deleteItems);

                    // Show Progress Operation Completed
                    OnProgressManagerHidden();

                    // Unlike the other two paths, this confirmation box is followed directly by
                    // the reset.
                    System.Windows.MessageBox.Show("Your data has been deleted");

                    AdjustDefaultControl();
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }
        }


        #endregion

        #region Grid Method

        public void AddNewGridRow()
        {
            // Nothing happens outside the New state, where IsGridEnable is false.
            if (IsGridEnable)
            {
                if (GridItemCollections == null)
                {
                    GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>();
                    // The collection may have been dropped by a reset, so it is rebuilt and
                    // subscribed the same way as in the constructor.
                    GridItemCollections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(GridItemCollections_CollectionChanged);
                }

                Mig_SY109022_S_Result newRow = new Mig_SY109022_S_Result();

                // The new row is blank until PopulateGridItem fills it from a group pick.
                GridItemCollections.Add(newRow);
            }
        }

        private void GridItemCollections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        public void PopulateGridItem(object item)
        {
            // item must be a row already in GridItemCollections; the lookup compares with == and
            // takes the first match.
            Mig_SY109022_S_Result gridItem = GridItemCollections.Where(s => s == (Mig_SY109022_S_Result)item).FirstOrDefault();
            gridItem.USGRUPCD = CurrentGroupUser.USGRUPCD;
            gridItem.USGRUPNM = CurrentGroupUser.USGRUPNM;

            if (NewAddedItem == null)
            {
                NewAddedItem = new List<string>();
            }
            // The code is appended on every pick, so picking the same group twice records it
            // twice. This is harmless for the Contains checks in ProcessAdd.
            NewAddedItem.Add(CurrentGroupUser.USGRUPCD);
        }

        public void ManipulateGridItem(object item, int type)
        {
            Mig_SY109022_S_Result gridItem = (Mig_SY109022_S_Result)item;

            if (DeletedItem == null)
            {
                DeletedItem = new List<string>();
            }

            // Type 0 marks the row's group for deletion and any other value unmarks it.
            // List.Remove drops only the first occurrence, so a code marked twice needs two
            // unmarks.
            if (type == 0)
            {
                DeletedItem.Add(gridItem.USGRUPCD);
            }
            else
            {
                DeletedItem.Remove(gridItem.USGRUPCD);
            }
        }

        public void AdjustGridCell(string type, bool status)
        {
            if (GridItemCollections != null)
            {
                // Sets one rights column on every row at once: true becomes 1 and false becomes 0
                // through Convert.ToInt16. An unknown column name changes nothing.
                switch (type)
                {
                    case "RDisplay":
                        // ToList makes a copy so that List.ForEach can be used. The row objects
                        // are shared, so the changes still reach the grid.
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

        #endregion

        #region Populate LookUp
        private void PopulateHeaderDetail(string FormCD)
        {
            // Fetches the form record stored under the code. IsValidOnSubmit later validates this
            // object.
            CurrentForm = Common.service.GetSY109010ByID(FormCD);

            // Quotes are doubled before the code is placed inside the filter text. For example, a
            // code O'K becomes 'O''K'. A null code becomes an empty string.
            string where = string.Format("a.FormCD = '{0}' ", (FormCD ?? string.Empty).Replace("'", "''"));
            // Counting first lets the next call request rows 0 through Count, so every group row
            // for the form loads in one page.
            int Count = Common.service.Mig_SY109022_C(where);
            GridItemCollections = new ObservableCollection<Mig_SY109022_S_Result>(Common.service.Mig_SY109022_S(0,Count, where, null));
        }

        #endregion
    }
}
