/*
 * Drives a maintenance screen for a block record (OE001030) that belongs to a rayon and to the
 * login company and plant, moving between the Normal, New, Edit and Delete states held by the base
 * view model. AdjustControl and ProcessOnSubmit dispatch on State. The state methods set the
 * button and input flags, build a fresh CurrentBlock, stamp company and plant onto it through
 * AdjustHierarchy and CurrentPlant, then reset CurrentRayon. CurrentBlock_PropertyChanged reacts
 * to edits: in Normal state a typed block code loads the stored record, and in other states it
 * rejects existing codes and resolves the rayon. Submits validate, fill audit fields, call the
 * service and return to Normal, while the report methods fill parameters and name the returned
 * tables.
 */
using System;
using System.Linq.Expressions;
using DAL.DomainObject;
using System.ComponentModel;
using System.Linq;
using WPF.Common;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;

namespace NorreVex.ViewModel
{
    public class OEM03ViewModel : ViewModelBase
    {

        #region Declaration
        /// <summary>
        /// The record being shown or edited; the CurrentRayon and CurrentPlant setters write
        /// through it, so it must be non-null before either is assigned.
        /// </summary>
        OE001030 currentBlock;
        Mig_OE001020_S_Result currentRayon;
        Mig_SY101010_S_Result currentPlant;
        bool isPrimaryLookupControlEnabled;
        bool isRayonEnabled;
        #endregion

        #region Public Properties
        public OE001030 CurrentBlock
        {
            get { return currentBlock; }
            set
            {
                currentBlock = value;
                // Edit and Delete are switched only in Normal state, and turn on only when both
                // code and name are filled, which is the case once a stored block has been loaded;
                // in other states the flags stay as the state methods left them.
                if (currentBlock != null && State == StateForm.Normal)
                {
                    if (!string.IsNullOrEmpty(currentBlock.BLOKCD) && !string.IsNullOrEmpty(currentBlock.BLOKNM))
                    {
                        IsEditEnabled = true;
                        IsDeleteEnabled = true;
                    }
                    else
                    {
                        IsEditEnabled = false;
                        IsDeleteEnabled = false;
                    }
                }
                NotifyPropertyChanged("CurrentBlock");
            }
        }
        public Mig_OE001020_S_Result CurrentRayon
        {
            get { return currentRayon; }
            set
            {
                currentRayon = value;
                // The handler is removed around the write so copying RAYONCD does not re-enter
                // CurrentBlock_PropertyChanged, which on RAYONCD would look the rayon up and
                // assign CurrentRayon again. The code is copied only outside Normal state, where
                // the rayon only mirrors the loaded block.
                CurrentBlock.RemoveEventHandlerPropertyChanged();
                if (currentRayon != null && State != StateForm.Normal)
                {
                    CurrentBlock.RAYONCD = currentRayon.RAYONCD;
                }
                // Reattached after every assignment, even when nothing was copied, so the block
                // keeps reporting its later edits.
                CurrentBlock.AddEventHandlerPropertyChanged(CurrentBlock_PropertyChanged);
                NotifyPropertyChanged("CurrentRayon");
            }
        }
        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            set
            {
                currentPlant = value;
                // Detached for the same reason as in CurrentRayon: writing COMPANYCD and PLANTCD
                // must not fire the block change handler. CurrentBlock must already exist, so
                // AdjustHierarchy is always called after CurrentBlock is replaced.
                CurrentBlock.RemoveEventHandlerPropertyChanged();
                if (currentPlant != null)
                {
                    CurrentBlock.COMPANYCD = currentPlant.COMPANYCD;
                    CurrentBlock.PLANTCD = currentPlant.PLANTCD;
                }
                CurrentBlock.AddEventHandlerPropertyChanged(CurrentBlock_PropertyChanged);
                NotifyPropertyChanged("CurrentPlant");
            }
        }
        /// <summary>
        /// True only in Normal state, where a block is searched; New and Edit turn it off.
        /// </summary>
        public bool IsPrimaryLookupControlEnabled
        {
            get { return isPrimaryLookupControlEnabled; }
            set
            {
                isPrimaryLookupControlEnabled = value;
                NotifyPropertyChanged("IsPrimaryLookupControlEnabled");
            }
        }
        /// <summary>
        /// The rayon can be chosen only in New state; Normal and Edit lock it, so an existing
        /// block's rayon is not changed from this screen.
        /// </summary>
        public bool IsRayonEnabled
        {
            get { return isRayonEnabled; }
            set
            {
                isRayonEnabled = value;
                NotifyPropertyChanged("IsRayonEnabled");
            }
        }
        #endregion

        #region Constructor
        public OEM03ViewModel()
            : base()
        {
            // The screen code and report file are fixed here; both dictionaries are replaced on
            // each report run by the Populate methods.
            TCODEType = TCODEType.OEM03;
            ReportFileName = "rptOEM03.rpt";
            ReportParameters = new Dictionary<string, object>();
            FormulaFields = new Dictionary<string, object>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each lookup is a pair passed straight to the service: the count of rows matching Where,
        /// and the rows between RowStart and RowFinish in OrderBy order.
        /// </summary>
        public int LookupBlockProcessCount(string Where)
        {
            return Common.service.Mig_OE001030_C(Where);
        }

        public object LookupBlockProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001030_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupRayonProcessCount(string Where)
        {
            return Common.service.Mig_OE001020_C(Where);
        }

        public object LookupRayonProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_OE001020_S(RowStart, RowFinish, Where, OrderBy);
        }

        public int LookupPlantProcessCount(string Where)
        {
            return Common.service.Mig_SY101010_C(Where);
        }

        public object LookupPlantProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY101010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Runs after every successful save or delete, and whenever AdjustControl sees Normal
        /// state, leaving only New and the primary lookup and input live.
        /// </summary>
        public override void AdjustDefaultControl()
        {
            State = StateForm.Normal;
            IsNewEnabled = true;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = false;
            IsCancelEnabled = false;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = true;
            IsAllInputControlEnabled = false;
            IsRayonEnabled = false;
            // The order matters: a new block first, then AdjustHierarchy stamps the login company
            // and plant onto it through CurrentPlant, then CurrentRayon is reset against that same
            // block.
            CurrentBlock = new OE001030();
            AdjustHierarchy();
            CurrentRayon = new Mig_OE001020_S_Result();
        }

        public override void AdjustControl()
        {
            // Delete and BrowseLookup change no flags here.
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
                case StateForm.Normal:
                    AdjustDefaultControl();
                    break;
                case StateForm.BrowseLookup:
                    break;
            }
        }

        void AdjustControlStateNew()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = true;
            IsPrimaryLookupControlEnabled = false;
            IsAllInputControlEnabled = true;
            IsRayonEnabled = true;
            CurrentBlock = new OE001030();
            // Every new block starts with RUSE set to "N".
            CurrentBlock.RUSE = "N";
            AdjustHierarchy();
            CurrentRayon = new Mig_OE001020_S_Result();
            // Reattaches the change handler after the rayon reset, as SetBlock does, so later
            // edits of BLOKCD and RAYONCD on the new block reach CurrentBlock_PropertyChanged.
            CurrentBlock.RemoveEventHandlerPropertyChanged();
            CurrentBlock.AddEventHandlerPropertyChanged(CurrentBlock_PropertyChanged);
        }

        /// <summary>
        /// Keeps the loaded CurrentBlock, unlike New; primary input and rayon are locked, so the
        /// key fields stay as loaded while the other inputs become editable.
        /// </summary>
        void AdjustControlStateEdit()
        {
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsCancelEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = false;
            IsPrimaryLookupControlEnabled = false;
            IsAllInputControlEnabled = true;
            IsRayonEnabled = false;
        }

        void AdjustHierarchy()
        {
            // The plant is built from the login session and assigned through CurrentPlant, whose
            // setter copies COMPANYCD and PLANTCD onto CurrentBlock.
            Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = plant;
            // Users that are neither HO nor cabang get company, plant, business area and sales
            // point inputs disabled; either flag enables plant input and leaves the other input
            // flags as they were.
            if (!(LoginInstance.isHO || LoginInstance.isCabang))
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
                    IsPlantInputEnabled = true;
                }
                else
                {
                    IsPlantInputEnabled = true;
                }
            }
        }

        /// <summary>
        /// A null block fails. In New or Edit the audit fields are filled before Validate so it
        /// sees them; the error text is shown only while IsBaseValid holds, but a false result
        /// blocks the submit either way.
        /// </summary>
        bool IsValidOnSubmit()
        {
            if (CurrentBlock != null)
            {
                if (State == StateForm.New || State == StateForm.Edit)
                {
                    MappingHeader();
                }

                CurrentBlock.Validate();
                if (!CurrentBlock.IsValid)
                {
                    if (IsBaseValid)
                    {
                        ValidationMessage = CurrentBlock.GetErrors();
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        public override void ProcessOnSubmit()
        {
            // Normal and BrowseLookup submit nothing.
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
                case StateForm.Normal:
                    break;
                case StateForm.BrowseLookup:
                    break;
            }
        }

        void ProcessAdd()
        {
            if (IsValidOnSubmit())
            {
                // A null or empty message from the service means success; any other text is shown
                // and the form stays in New state with the entered data.
                string msg = Common.service.OEM03Add(CurrentBlock);
                if (string.IsNullOrEmpty(msg))
                {
                    OnProgressManagerHidden();
                    MessageBox.Show("Your data has been saved");
                    AdjustDefaultControl();
                }
                else
                    ValidationMessage = msg;
            }
        }

        void ProcessEdit()
        {
            if (IsValidOnSubmit())
            {
                // No result is read from the edit call; once validation passes the form reports
                // success and resets.
                Common.service.OEM03Edit(CurrentBlock);

                OnProgressManagerHidden();
                MessageBox.Show("Your data has been saved");
                AdjustDefaultControl();
            }
        }

        void ProcessDelete()
        {
            // Skips IsValidOnSubmit, so the block is sent as loaded; a non-empty message keeps the
            // form as it is and shows the text.
            string msg = Common.service.OEM03Delete(CurrentBlock);
            if (!string.IsNullOrEmpty(msg))
                ValidationMessage = msg;
            else
            {
                OnProgressManagerHidden();
                MessageBox.Show("Your data has been deleted");
                AdjustDefaultControl();
            }
        }

        static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, e.g. O'B
            // becomes O''B; null is returned as null, which string.Format renders as empty.
            return value == null ? null : value.Replace("'", "''");
        }

        void CurrentBlock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OE001030 block = (OE001030)sender;
            // In Normal state a typed block code is a search by login company, current plant and
            // code: a hit loads the full record through SetBlock, a miss shows a message and swaps
            // in an empty block.
            if (State == StateForm.Normal)
            {
                if (e.PropertyName == "BLOKCD" && !string.IsNullOrEmpty(block.BLOKCD) && CurrentPlant != null)
                {
                    string selectedPlant = string.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD;
                    string Where = string.Format("COMPANYCD = '{0}' AND PLANTCD = '{1}' AND BLOKCD = '{2}' ", EscapeSql(LoginInstance.CompanyCD), EscapeSql(selectedPlant), EscapeSql(block.BLOKCD));
                    // Null bounds and order are passed here, while the checks below ask for rows 0
                    // to 1; only the first row is used either way.
                    Mig_OE001030_S_Result blok = Common.service.Mig_OE001030_S(null, null, Where, null).FirstOrDefault();
                    if (blok != null)
                        SetBlock(blok);
                    else
                    {
                        ValidationMessage = "Block not found!";
                        // The empty block has no code or name, so the CurrentBlock setter turns
                        // Edit and Delete off; the handler is added so the next typed code is
                        // searched again.
                        CurrentBlock = new OE001030();
                        CurrentBlock.PropertyChanged += CurrentBlock_PropertyChanged;
                    }
                }
            }

            // Outside Normal state BLOKCD is a uniqueness check: a row with that code in the same
            // company and plant clears the code and shows a message. If clearing raises the event
            // again, the empty-code test ends it.
            if (State != StateForm.Normal)
            {
                if (e.PropertyName == "BLOKCD" && !string.IsNullOrEmpty(block.BLOKCD) && CurrentPlant != null)
                {
                    string selectedPlant = string.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD;
                    string Where = string.Format("COMPANYCD = '{0}' AND PLANTCD = '{1}' AND BLOKCD = '{2}'", EscapeSql(LoginInstance.CompanyCD), EscapeSql(selectedPlant), EscapeSql(block.BLOKCD));
                    Mig_OE001030_S_Result blok = Common.service.Mig_OE001030_S(0, 1, Where, null).FirstOrDefault();
                    if (blok != null)
                    {
                        ValidationMessage = "Block code already exist";
                        block.BLOKCD = null;
                    }
                }

                // RAYONCD resolves the rayon: a hit is assigned to CurrentRayon, which copies its
                // code back with the handler removed; a miss assigns an empty rayon, whose code
                // then replaces the typed one on the block.
                if (e.PropertyName == "RAYONCD" && !string.IsNullOrEmpty(block.RAYONCD) && currentPlant != null)
                {
                    string selectedPlant = string.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD;
                    string Where = string.Format("COMPANYCD = '{0}' AND PLANTCD = '{1}' AND RAYONCD = '{2}' ", EscapeSql(LoginInstance.CompanyCD), EscapeSql(selectedPlant), EscapeSql(block.RAYONCD));
                    Mig_OE001020_S_Result rayon = Common.service.Mig_OE001020_S(0, 1, Where, null).FirstOrDefault();
                    if (rayon != null)
                        CurrentRayon = rayon;
                    else
                    {
                        ValidationMessage = "Rayon not found!";
                        CurrentRayon = new Mig_OE001020_S_Result();
                    }
                }
            }
        }

        public void SetBlock(object block)
        {
            // The conversion goes through dynamic, so a row of another type fails at run time.
            Mig_OE001030_S_Result result = (Mig_OE001030_S_Result)(dynamic)block;
            string selectedPlant = string.IsNullOrEmpty(CurrentPlant.PLANTCD) ? "" : CurrentPlant.PLANTCD;
            // The full record is fetched by login company, current plant, block code and rayon
            // code; when nothing comes back, CurrentBlock and CurrentRayon stay unchanged.
            MIG_OEM03_GetData_H_Result item = Common.service.MIG_OEM03_GetData_H(LoginInstance.CompanyCD, selectedPlant, result.BLOKCD, result.RAYONCD).FirstOrDefault();
            if (item != null)
            {
                // CurrentBlock is replaced before CurrentRayon because the rayon setter writes
                // through it; in Normal state the block setter also enables Edit and Delete when
                // code and name are present.
                CurrentBlock = Utility.GetConversionResult<OE001030>(item);
                // The rayon is rebuilt from the record's own code and name rather than looked up
                // again.
                Mig_OE001020_S_Result rayon = new Mig_OE001020_S_Result();
                rayon.RAYONCD = item.RAYONCD;
                rayon.RAYONNM = item.RAYONNM;
                CurrentRayon = rayon;
                CurrentBlock.RemoveEventHandlerPropertyChanged();
                CurrentBlock.AddEventHandlerPropertyChanged(CurrentBlock_PropertyChanged);
            }
        }

        void MappingHeader()
        {
            // Both dates come from the active profile's OpenDT, not the clock; New sets creator
            // and modifier alike, Edit only the modifier.
            if (State == StateForm.New)
            {
                CurrentBlock.CREATEBY = LoginInstance.UserCD;
                CurrentBlock.MODIFYBY = LoginInstance.UserCD;
                CurrentBlock.CREATEDT = LoginInstance.activeProfile.OpenDT;
                CurrentBlock.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
            else if (State == StateForm.Edit)
            {
                CurrentBlock.MODIFYBY = LoginInstance.UserCD;
                CurrentBlock.MODIFYDT = LoginInstance.activeProfile.OpenDT;
            }
        }
        #endregion

        #region Implement Abstract Method
        /// <summary>
        /// Get this value if print is valid or not
        /// </summary>
        public override bool IsPrintValid()
        {
            // Printing is never blocked.
            return true;
        }

        /// <summary>
        /// This method is used for populating parameters for report
        /// </summary>
        protected override void PopulateReportParameters()
        {
            // A fresh dictionary on each call so repeated prints do not throw on duplicate keys
            // from Add.
            ReportParameters = new Dictionary<string, object>();
            ReportParameters.Add("COMPANYCD", LoginInstance.CompanyCD);
        }

        /// <summary>
        /// This method is used for populating formula fields for report
        /// </summary>
        protected override void PopulateFormulaFields()
        {
            FormulaFields = new Dictionary<string, object>();
            FormulaFields.Add("strusrid", LoginInstance.UserCD);
            FormulaFields.Add("companynm", LoginInstance.CompanyNM);
            CompanySetting dataSY100010 = Common.service.GetSY100010ByID(LoginInstance.CompanyCD);
            // Address fields are added only when the company setting is found; otherwise the
            // report gets just the user and company name.
            if (dataSY100010 != null)
            {
                FormulaFields.Add("address1", dataSY100010.ADDRESS1);
                FormulaFields.Add("address2", dataSY100010.ADDRESS2);
                FormulaFields.Add("City", dataSY100010.CITY);
                FormulaFields.Add("postcode", dataSY100010.POSTCODE);
            }
        }

        /// <summary>
        /// This method is used for populating datasource for report
        /// </summary>
        public override System.Data.DataSet GetLinkedReportNativeDataSource()
        {
            // Parameters are filled first because ReportParameters is passed to the query below.
            PopulateReportParameters();
            PopulateFormulaFields();

            DataSet dataSource = Common.service.ExecuteSQLLinkReport(LoginInstance.isSettingChanged, "Mig_RptOEM03", ReportParameters);
            // Tables are named by position, so the result sets must come back in this order; fewer
            // than four throws here.
            dataSource.Tables[0].TableName = "OE001030";
            dataSource.Tables[1].TableName = "OE001010";
            dataSource.Tables[2].TableName = "OE001020";
            dataSource.Tables[3].TableName = "SY100010";
            return dataSource;
        }

        #endregion
    }
}
