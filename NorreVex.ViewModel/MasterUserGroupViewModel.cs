/*
 * Drives a master form that assigns users to a user group within a company, plant, business area
 * and sales point hierarchy. AdjustDefaultControl resets the form, and picking a group through
 * CurrentLookGroup loads the group header and its member rows into GridItemCollections.
 * AdjustControl then unlocks controls for the New or Edit state. While the grid is edited,
 * PopulateGridItem records newly picked user codes in NewAddedItem and ManipulateGridItem records
 * codes marked for removal in DeletedItem. ProcessOnSubmit dispatches on State to add, edit or
 * delete, each turning grid rows into SY109023 records stamped with the current hierarchy and
 * group codes before sending them to Common.service and resetting the form.
 */
using DAL.DomainObject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class MasterUserGroupViewModel : ViewModelBase, IContainGridDetail
    {

        #region VARIABLE
        /// <summary>
        /// Variabel ini akan berisi list dari id yang akan di add
        /// </summary>
        private List<string> newAddedItem;
        /// <summary>
        /// Variabel ini akan berisi list dari id yang akan didelete
        /// </summary>
        private List<string> deletedItem;


        /// <summary>
        /// The plant, business area and sales point form a chain through their properties:
        /// assigning a plant clears the business area, and that in turn clears the sales point, so
        /// setting a higher level resets every level below it.
        /// </summary>
        private Mig_SY101010_S_Result currentPlant;
        private Mig_SY102010_S_Result currentBusinessArea;
        private Mig_SY103010_S_Result currentSalesPoint;
        /// <summary>
        /// Header record of the group being built or edited; it is validated on submit and its
        /// USGRUPCD is stamped on every detail record that is sent.
        /// </summary>
        private SY109021 currentGroup;
        /// <summary>
        /// Group chosen in the group lookup, and currentUserGroup holds the user chosen from the
        /// grid's user lookup, whose code and name PopulateGridItem copies into a row.
        /// </summary>
        private Mig_SY109021_S_Result currentLookGroup;
        private Mig_SY109031bySY109023_S_Result currentUserGroup;
        /// <summary>
        /// Gates AddNewGridRow; only AdjustControlStateNew sets it to true, so rows can be added
        /// only in the New state.
        /// </summary>
        private bool isGridEnable;
        private bool isLookUpMasterEnable;


        /// <summary>
        /// Per-row delete buttons start visible and are hidden in the New and Edit states; the
        /// browse column starts collapsed.
        /// </summary>
        private System.Windows.Visibility isGridDeleteEnable = System.Windows.Visibility.Visible;
        private System.Windows.Visibility isGridBrowseEnable = System.Windows.Visibility.Collapsed;

        #endregion

        #region PROPERTY
        /// <summary>
        /// Null means nothing has been picked yet; PopulateGridItem creates the list on first use,
        /// and ProcessAdd sends only rows whose USERCD appears here.
        /// </summary>
        public List<string> NewAddedItem
        {
            get { return newAddedItem; }
            set { newAddedItem = value;}
        }
        /// <summary>
        /// Null means nothing is marked; ManipulateGridItem creates the list on first use, and
        /// ProcessDelete sends only rows whose USERCD appears here.
        /// </summary>
        public List<string> DeletedItem
        {
            get { return deletedItem; }
            set { deletedItem = value; }
        }
        public Mig_SY101010_S_Result CurrentPlant 
        {
            get { return currentPlant; }
            set
            {
                currentPlant = value;
                // Clearing the business area also clears the sales point through its setter, so a
                // new plant never keeps stale lower levels.
                CurrentBusinessArea = null;
                NotifyPropertyChanged("CurrentPlant");
            }
        }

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

        public Mig_SY103010_S_Result CurrentSalesPoint 
        {
            get { return currentSalesPoint; }
            set
            { currentSalesPoint = value;
                NotifyPropertyChanged("CurrentSalesPoint");
            }
        }

        public SY109021 CurrentGroup
        {
            get { return currentGroup; }
            set { currentGroup = value;
                NotifyPropertyChanged("CurrentGroup");
            }
        }

        public Mig_SY109021_S_Result CurrentLookGroup 
        {
            get { return currentLookGroup; }
            set
            {
                currentLookGroup = value;
                // Details load only when a group is chosen and all three hierarchy levels are set,
                // because PopulateHeaderDetail reads codes from all three to build its filter.
                if(currentLookGroup != null && CurrentPlant != null && CurrentBusinessArea != null && CurrentSalesPoint != null)
                {
                    // Pending add and delete marks belong to the group shown before, so they are
                    // dropped before the new group's rows replace the grid.
                    NewAddedItem = null;
                    DeletedItem = null;
                    PopulateHeaderDetail(currentLookGroup.USGRUPCD);
                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }
                NotifyPropertyChanged("CurrentLookGroup");
            }
        }

        public Mig_SY109031bySY109023_S_Result CurrentUserGroup 
        {
            get { return currentUserGroup; }
            set
            {
                currentUserGroup = value;
                // A null assignment is replaced with an empty object, so after any assignment the
                // property never returns null to bindings or to PopulateGridItem.
                if (currentUserGroup == null)
                {
                    currentUserGroup = new Mig_SY109031bySY109023_S_Result();
                }

                NotifyPropertyChanged("CurrentUserGroup");
            }
        }


        public bool IsGridEnable 
        {
            get { return isGridEnable; }
            set { isGridEnable = value; }
        }
        public bool IsLookUpMasterEnable 
        {
            get { return isLookUpMasterEnable; }
            set { isLookUpMasterEnable = value;
                NotifyPropertyChanged("IsLookUpMasterEnable");
            }
        }
        public Visibility IsGridDeleteEnable
        {
            get { return isGridDeleteEnable; }
            set { isGridDeleteEnable = value;
                NotifyPropertyChanged("IsGridDeleteEnable");
            }
        }
        public Visibility IsGridBrowseEnable
        {
            get
            {
                return isGridBrowseEnable;
            }
            set
            {
                isGridBrowseEnable = value;
                NotifyPropertyChanged("IsGridBrowseEnable");
            }
        }
        #endregion

        #region COLLECTION
        private ObservableCollection<Mig_SY109023_S_Result> gridItemCollections;
        /// <summary>
        /// This property is reassigned in several places, replacing the instance the constructor
        /// created; a bound view sees each new instance through the change notification.
        /// </summary>
        public ObservableCollection<Mig_SY109023_S_Result> GridItemCollections
        {
            get 
            { 
                return gridItemCollections; 
            }
            set 
            { 
                gridItemCollections = value;
                NotifyPropertyChanged("GridItemCollections");
            }
        }
        #endregion

        #region CONSTRUCTOR

        public MasterUserGroupViewModel()
        {
            gridItemCollections = new ObservableCollection<Mig_SY109023_S_Result>();
            // The handler is attached here and again in AddNewGridRow when that method creates a
            // collection; collections built from service results get no handler.
            GridItemCollections.CollectionChanged += GridItemCollections_CollectionChanged;
        }
        #endregion

        #region METHODE
        #region GENERAL_METHODE
        /// <summary>
        /// Returns the form to View with only New enabled, then refills plant, business area and
        /// sales point from the login session through AdjustHierarchy.
        /// </summary>
        public override void AdjustDefaultControl()
        {

            ValidationMessage = "";

            State = StateForm.View;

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

            // The hierarchy is nulled before AdjustHierarchy so the cascading setters run from a
            // blank state; the group, the selected user and both pending lists are cleared too.
            CurrentPlant = null;
            CurrentBusinessArea = null;
            CurrentSalesPoint = null;
            CurrentGroup = null;
            CurrentUserGroup = null;
            NewAddedItem = null;
            DeletedItem = null;

            AdjustHierarchy();

            // The old collection is emptied for anything still holding it, and setting the
            // property to null afterwards makes AddNewGridRow build a fresh one.
            if(GridItemCollections!=null)
            {
                GridItemCollections.Clear();
            }
            GridItemCollections = null;
        }

        public override void AdjustControl()
        {
            // Only New and Edit change the controls; Delete, View and Display leave them as they
            // already are.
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
                case StateForm.View:
                    break;
                case StateForm.Display:
                    break;
            }
        }

        /// <summary>
        /// Opens the form for a new group: inputs, lookup and grid are enabled, row delete buttons
        /// are hidden, and an empty SY109021 header is created.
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

            CurrentGroup = new SY109021();
            if (CurrentPlant == null && CurrentBusinessArea == null && CurrentSalesPoint == null)
            {
                CurrentPlant = new Mig_SY101010_S_Result();
                CurrentBusinessArea = new Mig_SY102010_S_Result();
                CurrentSalesPoint = new Mig_SY103010_S_Result();
            }

            // AdjustHierarchy replaces all three hierarchy levels with values from the login
            // session and sets which of those inputs stay editable.
            AdjustHierarchy();

            // A new group starts with no rows; the collection is cleared and nulled so the first
            // AddNewGridRow creates it.
            if (GridItemCollections != null)
            {
                GridItemCollections.Clear();
            }

            GridItemCollections = null;
        }

        /// <summary>
        /// Edit locks the header inputs, the lookup and the grid, leaving Save and Cancel as the
        /// only actions, so AddNewGridRow does nothing in this state.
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
        /// Builds fresh hierarchy objects from LoginInstance and then sets which hierarchy inputs
        /// the user may change.
        /// </summary>
        private void AdjustHierarchy()
        {
            var plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            // The order plant, business area, sales point matters: each setter clears the levels
            // below it, so assigning them in reverse would wipe out the values just set.
            CurrentPlant = plant;

            var businessArea = new Mig_SY102010_S_Result();
            businessArea.BACD = LoginInstance.BACD;
            businessArea.BANM = LoginInstance.BANM;
            CurrentBusinessArea = businessArea;

            var salesPoint = new Mig_SY103010_S_Result();
            salesPoint.PLANTCD = LoginInstance.PlantCD;
            salesPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            salesPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentSalesPoint = salesPoint;

            // Neither head office nor branch locks all four inputs; a branch login, even if also
            // head office, may change only the sales point (isHO true and isCabang true leaves
            // just IsSalesPointInputEnabled true); head office alone may change all four.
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
        #endregion

        #region PROCESS_METHODE
        /// <summary>
        /// Each lookup has a count method and a filter method that pass RowStart, RowFinish, Where
        /// and OrderBy unchanged to the matching service call and return its result.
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

        public object LookupMasterUserProcessFilter(int RowStart,int RowFinish,string Where, string OrderBy)
        {
            return Common.service.Mig_SY109031_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupUserGroupProcessCount(string Where)
        {
            return Common.service.Mig_SY109021_C(Where);
        }

        public object LookupUserGroupProcessFilter(int RowStart, int RowFinish,string Where,string OrderBy)
        {
            return Common.service.Mig_SY109021_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int ProcessGridDetailCount(string Where)
        {
            return Common.service.Mig_SY109023_C(Where);
        }

        /// <summary>
        /// Unlike the other filter methods, this one also replaces GridItemCollections with the
        /// fetched rows, so the returned page becomes the grid's content.
        /// </summary>
        public object ProcessGridDetailFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            GridItemCollections = new ObservableCollection<Mig_SY109023_S_Result>(Common.service.Mig_SY109023_S(RowStart, RowFinish, Where, OrderBy).ToList());
            return GridItemCollections;
        }

        public int LookupUserByGrupProcessCount(string Where)
        {
            return Common.service.Mig_SY109031bySY109023_C(Where);
        }

        public object LookupUserByGrupProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109031bySY109023_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Fails when any of plant, business area, sales point or group is null; otherwise all four
        /// Validate calls run before any IsValid is read, so each object's validation state is
        /// refreshed even when an earlier one fails.
        /// </summary>
        private Boolean IsValidOnSubmit()
        {
            //cek manual
            if (currentPlant != null && currentBusinessArea != null && currentSalesPoint != null && currentGroup != null)
            {
                currentPlant.Validate();
                currentBusinessArea.Validate();
                currentSalesPoint.Validate();
                currentGroup.Validate();

                if (currentPlant.IsValid && currentBusinessArea.IsValid && currentSalesPoint.IsValid && currentGroup.IsValid)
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
        /// The same Save action behaves according to State; View and Display submit nothing.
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
                case StateForm.View:
                    break;
                case StateForm.Display:
                    break;
            }
        }

        /// <summary>
        /// Saves newly assigned users; if validation fails or the grid is null, nothing is sent and
        /// no message is shown.
        /// </summary>
        private void ProcessAdd()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    if (GridItemCollections != null)
                    {

                        List<SY109023> userGroup = new List<SY109023>();


                        // Only rows picked in this session are sent: for rows U1, U2 and U3 with
                        // NewAddedItem holding U2, only U2 goes to SYMS003Add; null rows are
                        // skipped, and a null NewAddedItem sends an empty list.
                        foreach (var row in GridItemCollections)
                        {
                            if(row!=null)
                            {
                                if(NewAddedItem!=null)
                                {
                                    if(NewAddedItem.Contains(row.USERCD))
                                    {
                                        // Each row is converted to SY109023 and given the current
                                        // company, plant, business area, sales point and group
                                        // codes, so the saved record follows the header rather
                                        // than the row.
                                        SY109023 convertedItem = Utility.GetConversionResult<SY109023>(row);
                                        convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                                        convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                                        convertedItem.BACD = CurrentBusinessArea.BACD;
                                        convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                                        convertedItem.USGRUPCD = CurrentGroup.USGRUPCD;
                     
                                        userGroup.Add(convertedItem);
                                    }
                                }
                                
                            }
                        }
                        Common.service.SYMS003Add(userGroup);
                        // The form is reset only after the service call returns; if it throws, the
                        // catch shows the error in ValidationMessage and the entered data stays on
                        // screen.
                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Your data has been saved");
                        AdjustDefaultControl();
                    }
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }

        }

        /// <summary>
        /// Unlike ProcessAdd, every grid row is converted and sent, with no filtering by
        /// NewAddedItem or DeletedItem.
        /// </summary>
        private void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    if (GridItemCollections != null)
                    {
                        List<SY109023> usergroup = new List<SY109023>();

                        foreach (var row in GridItemCollections)
                        {
                            SY109023 convertedItem = Utility.GetConversionResult<SY109023>(row);
                            
                            convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                            convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                            convertedItem.BACD = CurrentBusinessArea.BACD;
                            convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                            convertedItem.USGRUPCD = CurrentGroup.USGRUPCD;
                        
                            usergroup.Add(convertedItem);
                            
                        }
                        Common.service.SYMS003Edit(usergroup);
                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Your data has been saved");
                        AdjustDefaultControl();
                    }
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
                    if (GridItemCollections != null)
                    {
                        // Selects rows whose USERCD is in DeletedItem: with rows U1 and U2 and
                        // DeletedItem holding U1, only U1 goes to SYMS003Delete; a null
                        // DeletedItem sends an empty list.
                        var items = GridItemCollections.Where(s => DeletedItem != null && DeletedItem.Contains(s.USERCD)).ToList();
                        List<SY109023> usergroup = new List<SY109023>();


                        foreach (var row in items)
                        {
                            SY109023 convertedItem = Utility.GetConversionResult<SY109023>(row);
                            // Hierarchy and group codes come from the header, as in ProcessAdd and
                            // ProcessEdit.
                            convertedItem.COMPANYCD = CurrentPlant.COMPANYCD;
                            convertedItem.PLANTCD = CurrentPlant.PLANTCD;
                            convertedItem.BACD = CurrentBusinessArea.BACD;
                            convertedItem.SALESPOINTCD = CurrentSalesPoint.SALESPOINTCD;
                            convertedItem.USGRUPCD = CurrentGroup.USGRUPCD;

                            usergroup.Add(convertedItem);
                        }

                        Common.service.SYMS003Delete(usergroup);
                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                        AdjustDefaultControl();
                        
                    }
                }
            }
            catch(Exception ex)
            {
                ValidationMessage = ex.Message;
            }
            
            
        }

        /// <summary>
        /// Methode ini digunakan ketika button add grid di klick
        /// </summary>
        public void AddNewGridRow()
        {
            // IsGridEnable is only true in the New state, so clicks in any other state are
            // ignored.
            if (IsGridEnable)
            {
                // The collection is null after a reset, so it is created here and the change
                // handler attached again.
                if (GridItemCollections == null)
                {
                    GridItemCollections = new ObservableCollection<Mig_SY109023_S_Result>();
                    GridItemCollections.CollectionChanged += GridItemCollections_CollectionChanged;
                }

                // The row starts empty; PopulateGridItem fills its user code and name once a user
                // is picked in the lookup.
                var newItem = new Mig_SY109023_S_Result();
                GridItemCollections.Add(newItem);
            }
        }

        void GridItemCollections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            
        }
        #endregion
        #region GRID_METHODE
        /// <summary>
        /// Methode ini digunakan ketika lookup dipilih
        /// </summary>
        /// <param name="item"></param>
        public void PopulateGridItem(object item)
        {
            // Finds the row matching the lookup's item with == and fills it from CurrentUserGroup,
            // so the lookup must set CurrentUserGroup before calling this.
            var gridItem = GridItemCollections.Where(s => s == (Mig_SY109023_S_Result)item).FirstOrDefault();
            gridItem.USERCD = CurrentUserGroup.USERCD;
            gridItem.USERNM = CurrentUserGroup.USERNM;
            if(NewAddedItem == null)
            {
                NewAddedItem = new List<string>();
            }
            // Codes are only ever appended here: picking a user twice adds the code twice, and a
            // code picked earlier for a row stays in the list if the row is filled again.
            NewAddedItem.Add(CurrentUserGroup.USERCD);
        }
        /// <summary>
        /// Methode ini digunakan ketika button delete grid di klick
        /// </summary>
        /// <param name="item"></param>
        /// <param name="type"></param>
        public void ManipulateGridItem(object item,int type)
        {
            // Type 0 marks the row's user code for deletion; any other value removes the first
            // matching entry, and nothing changes if the code was never marked. Marking U1 with 0
            // and then calling with 1 leaves the list empty.
            var currentItem = (Mig_SY109023_S_Result)item;
            if(DeletedItem==null)
            {
                DeletedItem = new List<string>();
            }
            if (type == 0)
            {
                DeletedItem.Add(currentItem.USERCD);
            }
            else
            {
                DeletedItem.Remove(currentItem.USERCD);
            }
        }

        public void AdjustGridCell(string type, bool status)
        {
           
        }

        /// <summary>
        /// Loads the group header by code, counts the detail rows matching all five codes, then
        /// fetches rows 0 to that count, so every matching row arrives in a single call. For
        /// example, a count of 3 calls Mig_SY109023_S(0, 3, Where, null).
        /// </summary>
        private void PopulateHeaderDetail(string USGRUPCD)
        {
            CurrentGroup = Common.service.GetSY109021ByID(USGRUPCD);
            // Each value is escaped before being placed inside the quoted literals of the filter
            // text.
            string Where = String.Format("a.CompanyCD = '{0}' and a.PlantCD = '{1}' and a.BACD = '{2}' and a.Salespointcd = '{3}' and a.UsGrupCD = '{4}'", EscapeSql(CurrentPlant.COMPANYCD),EscapeSql(CurrentPlant.PLANTCD),EscapeSql(CurrentBusinessArea.BACD),EscapeSql(CurrentSalesPoint.SALESPOINTCD), EscapeSql(USGRUPCD));
            int count = Common.service.Mig_SY109023_C(Where); 
            GridItemCollections = new ObservableCollection<Mig_SY109023_S_Result>(Common.service.Mig_SY109023_S(0,count,Where,null).ToList());
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, so O'Brien
        /// becomes O''Brien; null passes through, and String.Format writes it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        #endregion
    }
}
