/*
 * Gives every screen its shared state: State and ValidationMessage, which notify the view, a set
 * of plain enable flags, report settings, and the button commands. The constructor builds each
 * command around a virtual step, so a screen changes behaviour by overriding AdjustDefaultControl,
 * AdjustControl, ProcessOnSubmit, Posting and the report-source methods. New and Edit only set
 * State and call AdjustControl. Save clears the message and submits. Delete sets State and submits
 * at once, so ProcessOnSubmit tells the cases apart by State. Print takes the linked DataSet, else
 * a single table, and passes it with the formula fields to the report viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Input;
using NorreVex.Stubs;

namespace WPF.Common
{
    /// <summary>
    /// Base of every screen's ViewModel: the state, the flags the view binds, the report settings,
    /// and the commands behind the view's buttons (New, Edit, Delete, Save, Cancel, Print, Posting).
    /// The host calls AdjustDefaultControl() once after creating the screen.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region Declarations
        /// <summary>
        /// Raised only by the State and ValidationMessage setters and by NotifyPropertyChanged
        /// calls. The Is*Enabled flags are plain auto-properties, so a screen that changes one must
        /// call NotifyPropertyChanged with its name for a bound view to update.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        StateForm state;
        /// <summary>
        /// The setter notifies even when the value is unchanged.
        /// </summary>
        public StateForm State { get { return state; } set { state = value; NotifyPropertyChanged("State"); } }
        string validationMessage;
        /// <summary>
        /// IsBaseValid is derived from this value, but no notification is raised under the name
        /// "IsBaseValid".
        /// </summary>
        public string ValidationMessage { get { return validationMessage; } set { validationMessage = value; NotifyPropertyChanged("ValidationMessage"); } }
        // The screens show an entity's errors only when no earlier message is set.
        public bool IsBaseValid { get { return String.IsNullOrEmpty(ValidationMessage); } }

        public bool IsNewEnabled { get; set; }
        public bool IsEditEnabled { get; set; }
        public bool IsDeleteEnabled { get; set; }
        public bool IsSaveEnabled { get; set; }
        public bool IsCancelEnabled { get; set; }
        public bool IsPrintEnabled { get; set; }
        public bool IsPostingEnabled { get; set; }
        public bool IsPrintDocumentViewModel { get; set; }
        public bool IsLookUpMasterEnable { get; set; }
        public bool IsGridEnable { get; set; }
        public bool IsPrimaryInputControlEnabled { get; set; }
        public bool IsAllInputControlEnabled { get; set; }
        public bool IsCompanyInputEnabled { get; set; }
        public bool IsPlantInputEnabled { get; set; }
        public bool IsBusinessAreaInputEnabled { get; set; }
        public bool IsSalesPointInputEnabled { get; set; }

        public TCODEType TCODEType { get; set; }
        public GroupReport GroupReport { get; set; }
        public string ReportFileName { get; set; }
        public Dictionary<string, object> ReportParameters { get; set; }
        public Dictionary<string, object> FormulaFields { get; set; }
        #endregion

        #region Constructor
        protected ViewModelBase()
        {
            // Both dictionaries exist from construction, so screens can add entries without a null
            // check.
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
            // State is set before AdjustControl runs, so an override already sees New (or Edit)
            // when it sets the enable flags.
            NewCommand = new RelayCommand(() => { State = StateForm.New; AdjustControl(); });
            EditCommand = new RelayCommand(() => { State = StateForm.Edit; AdjustControl(); });
            // There is no confirmation step here; ProcessOnSubmit runs immediately with State
            // equal to Delete.
            DeleteCommand = new RelayCommand(() => { State = StateForm.Delete; AdjustControl(); ProcessOnSubmit(); });
            // Clearing first makes IsBaseValid true at the start of every save, so a message left
            // by an earlier save cannot block this one. State is left as New or Edit from the
            // earlier command, or Default if neither was pressed.
            SaveCommand = new RelayCommand(() => { ValidationMessage = ""; ProcessOnSubmit(); });
            CancelCommand = new RelayCommand(AdjustDefaultControl);
            PrintCommand = new RelayCommand(Print);
            // RelayCommand.CanExecute always returns true, so the Is*Enabled flags never disable
            // these commands; only the view's bindings to those flags can.
            PostingCommand = new RelayCommand(Posting);
        }
        #endregion

        #region Commands
        public ICommand NewCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand PrintCommand { get; private set; }
        public ICommand PostingCommand { get; private set; }

        private void Print()
        {
            if (!IsPrintValid())
                return;
            // A non-null linked DataSet wins. The single table is used only when it is null. For
            // example, a null DataSet and a 3-row table give a new DataSet holding a copy of that
            // table.
            DataSet data = GetLinkedReportNativeDataSource();
            if (data == null)
            {
                DataTable table = GetReportNativeDataSource();
                if (table != null)
                {
                    data = new DataSet();
                    // A DataTable can belong to only one DataSet, and adding one that already has
                    // a DataSet throws, so a copy of the screen's table is added instead.
                    data.Tables.Add(table.Copy());
                }
            }
            // When both sources return null, data stays null and is passed on as null.
            ReportViewer.Show(ReportFileName, data, GetSubReportNativeDataSource(), FormulaFields);
        }
        #endregion

        #region Overridables
        public virtual void AdjustDefaultControl() { }
        public virtual void AdjustControl() { }
        public virtual void ProcessOnSubmit() { }
        /// <summary>
        /// By default, a screen is valid when no message has been set.
        /// </summary>
        public virtual bool IsValidOnSubmit() { return IsBaseValid; }
        public virtual void Posting() { }
        public virtual bool IsPrintValid() { return true; }
        protected virtual void PopulateReportParameters() { }
        protected virtual void PopulateFormulaFields() { }
        public virtual DataSet GetLinkedReportNativeDataSource() { return null; }
        public virtual DataTable GetReportNativeDataSource() { return null; }
        public virtual Dictionary<String, object> GetSubReportNativeDataSource() { return null; }
        #endregion

        #region Function
        public void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        // The view hides its progress indicator here, before a screen shows its message.
        public void OnProgressManagerHidden()
        {
            NotifyPropertyChanged("ProgressManagerHidden");
        }
        #endregion
    }

    /// <summary>
    /// Wraps one Action. CanExecute is always true, and CanExecuteChanged drops every handler, so
    /// the view is never told to re-query it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action execute;
        public RelayCommand(Action execute) { this.execute = execute; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter) { execute(); }
    }
}
