/*
 * Backs a user-maintenance form. It holds one SY109031 record that is being created, edited or
 * deleted, and keeps its company, plant, business-area and sales-point codes in step with three
 * cascading selections. It also exposes paging lookups that forward to Common.service.
 * AdjustDefaultControl resets the form to browse mode, AdjustControl sets buttons and inputs for
 * New or Edit, and ProcessOnSubmit dispatches to add, edit or delete by State. The selection
 * setters write straight into CurrentMasterUser, so that object must be assigned before any of
 * them run.
 */
using DAL.DomainObject;
using System;
using System.Windows;
using System.Windows.Forms;
using WPF.Common;

namespace NorreVex.ViewModel
{
    public class MasterUserViewModel : ViewModelBase
    {

        private SY109031 currentMasterUser;

        /// <summary>
        /// Setting this only replaces the reference and notifies. It does not update CurrentPlant,
        /// CurrentBusinessArea or CurrentSalesPoint, so the selections can differ from the codes on
        /// the record.
        /// </summary>
        public SY109031 CurrentMasterUser
        {
            get { return currentMasterUser; }
            set
            {
                currentMasterUser = value;
                NotifyPropertyChanged("CurrentMasterUser");
            }
        }



        private Mig_SY101010_S_Result currentPlant;

        public Mig_SY101010_S_Result CurrentPlant
        {
            get { return currentPlant; }
            // Copies the plant's company and plant codes into CurrentMasterUser, or nulls both
            // when cleared, then clears the business area and sales point. Throws
            // NullReferenceException if CurrentMasterUser is null.
            set
            {
                currentPlant = value;
                if (currentPlant != null)
                {
                    CurrentMasterUser.COMPANYCD = currentPlant.COMPANYCD;
                    CurrentMasterUser.PLANTCD = currentPlant.PLANTCD;
                }
                else
                {
                    CurrentMasterUser.COMPANYCD = null;
                    CurrentMasterUser.PLANTCD = null;
                }
                // Clearing these runs their setters, which also null BACD and SALESPOINTCD on the
                // record, so a plant change never leaves codes from the previous hierarchy.
                CurrentBusinessArea = null;
                CurrentSalesPoint = null;
                NotifyPropertyChanged("CurrentPlant");
            }

        }


        private Mig_SY102010_S_Result currentBusinessArea;

        public Mig_SY102010_S_Result CurrentBusinessArea
        {
            get { return currentBusinessArea; }
            // Copies BACD into the record and clears the sales point. The plant codes on the
            // record are left unchanged.
            set
            {
                currentBusinessArea = value;
                if (currentBusinessArea != null)
                {
                    CurrentMasterUser.BACD = currentBusinessArea.BACD;
                }
                else
                {
                    CurrentMasterUser.BACD = null;
                }
                CurrentSalesPoint = null;
                NotifyPropertyChanged("CurrentBusinessArea");
            }

        }

        private Mig_SY103010_S_Result currentSalesPoint;

        public Mig_SY103010_S_Result CurrentSalesPoint
        {
            get { return currentSalesPoint; }
            set
            {
                // AdjustDefaultInputState runs before the new value is stored. In New state it
                // therefore copies the previous sales point's code together with the plant and
                // business-area codes, and the lines below then overwrite SALESPOINTCD with the
                // new value. Net effect: company, plant and BA codes are resynced from the current
                // selections. Assigning an equal value skips the call.
                if (!object.Equals(currentSalesPoint, value))
                {
                    AdjustDefaultInputState();
                }
                currentSalesPoint = value;
                if (currentSalesPoint != null)
                {
                    CurrentMasterUser.SALESPOINTCD = currentSalesPoint.SALESPOINTCD;
                }
                else
                {
                    CurrentMasterUser.SALESPOINTCD = null;
                }
                NotifyPropertyChanged("CurrentSalesPoint");
            }

        }


        private Mig_SY109031_S_Result currentLookMasterUser;

        public Mig_SY109031_S_Result CurrentLookMasterUser
        {
            get { return currentLookMasterUser; }
            // For a non-null pick, the full record is fetched by its five key codes instead of
            // being taken from the lookup row. Assigning null only stores and notifies, leaving
            // CurrentMasterUser and the button flags unchanged.
            set
            {
                currentLookMasterUser = value;
                if (currentLookMasterUser != null)
                {
                    CurrentMasterUser = Common.service.GetSY109031ByID(currentLookMasterUser.USERCD, currentLookMasterUser.COMPANYCD, currentLookMasterUser.PLANTCD, currentLookMasterUser.BACD, currentLookMasterUser.SALESPOINTCD);
                    // Prefilling the confirmation with the stored password lets IsValidOnSubmit
                    // pass on edit or delete without the user retyping it.
                    RetypePassword = CurrentMasterUser.USERPASS;


                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }
                NotifyPropertyChanged("CurrentLookMasterUser");
            }
        }

        private string retypePassword; 
        public string RetypePassword
        {
            get { return retypePassword; }
            set
            {
                retypePassword = value;
                NotifyPropertyChanged("RetypePassword");
            }
        }

        private bool isLookUpMasterEnable; 
        /// <summary>
        /// True in browse mode and false in New or Edit, so a record can be picked from the lookup
        /// only while no change is under way.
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
     
        public MasterUserViewModel()
        {
        }

        public override void AdjustDefaultControl()
        {
            ValidationMessage = ""; State = StateForm.Browse;

            IsNewEnabled = true; IsEditEnabled = false; IsDeleteEnabled = false; 
            IsSaveEnabled = false; IsCancelEnabled = false;

            IsPrimaryInputControlEnabled = false; IsAllInputControlEnabled = false; IsLookUpMasterEnable = true;

            // A fresh record is assigned before the selections are cleared, because those setters
            // write into it. AdjustHierarchy then refills the selections from the login.
            CurrentMasterUser = new SY109031(); CurrentPlant = null; CurrentBusinessArea = null; CurrentSalesPoint = null;
            RetypePassword = null; 

            AdjustHierarchy();
        }

        public override void AdjustControl()
        {
            // Only New and Edit change the controls. Delete, Browse and Saved leave them as they
            // are.
            switch (State)
            {
                case StateForm.New: AdjustControlStateNew(); break;
                case StateForm.Delete: break;
                case StateForm.Edit: AdjustControlStateEdit(); break;
                case StateForm.Browse: break;
                case StateForm.Saved: break;
            }

        }

        private void AdjustControlStateNew()
        {
            IsNewEnabled = false; IsEditEnabled = false; IsDeleteEnabled = false; 
            IsSaveEnabled = true; IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = true; IsAllInputControlEnabled = true; IsLookUpMasterEnable = false;

            // The new record replaces any loaded one, and AdjustHierarchy writes the login's codes
            // into it through the selection setters.
            CurrentMasterUser = new SY109031();
            AdjustHierarchy();
        }

        private void AdjustControlStateEdit()
        {
            IsNewEnabled = false; IsEditEnabled = false; IsDeleteEnabled = false; IsCancelEnabled = false; 
            IsSaveEnabled = true; IsCancelEnabled = true;
            // Unlike New, primary inputs stay locked in Edit while the other inputs are editable.
            IsPrimaryInputControlEnabled = false; IsAllInputControlEnabled = true; IsLookUpMasterEnable = false;
        }

        /// <summary>
        /// Assigns plant, then business area, then sales point. The order matters because each
        /// earlier setter clears the later selections, so reversing it would leave them null.
        /// </summary>
        private void AdjustHierarchy()
        {
            Mig_SY101010_S_Result plant = new Mig_SY101010_S_Result();
            plant.PLANTCD = LoginInstance.PlantCD;
            plant.PLANTNM = LoginInstance.PlantNM;
            plant.COMPANYCD = LoginInstance.CompanyCD;
            CurrentPlant = plant;

            Mig_SY102010_S_Result businessArea = new Mig_SY102010_S_Result();
            businessArea.BACD = LoginInstance.BACD;
            businessArea.BANM = LoginInstance.BANM;
            CurrentBusinessArea = businessArea;

            Mig_SY103010_S_Result salesPoint = new Mig_SY103010_S_Result();
            salesPoint.PLANTCD = LoginInstance.PlantCD;
            salesPoint.SALESPOINTCD = LoginInstance.SalesPointCD;
            salesPoint.SALESPOINTNM = LoginInstance.SalesPointNM;
            CurrentSalesPoint = salesPoint;


            // Three cases: with neither flag set, all four inputs are locked; with isCabang set,
            // only the sales point can change; with isHO set alone, all four are open. If both
            // flags are true, the isCabang branch wins.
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

        private void AdjustDefaultInputState()
        {

            // Acts only in New state. In the other states, the record's codes change only through
            // the selection setters themselves.
            if (State == StateForm.New)
            {
                CurrentMasterUser.COMPANYCD = CurrentPlant == null ? null : CurrentPlant.COMPANYCD;
                CurrentMasterUser.PLANTCD = CurrentPlant == null ? null : CurrentPlant.PLANTCD;
                CurrentMasterUser.BACD = CurrentBusinessArea == null ? null : CurrentBusinessArea.BACD;
                CurrentMasterUser.SALESPOINTCD = CurrentSalesPoint == null ? null : CurrentSalesPoint.SALESPOINTCD;
            }

        }

        /// <summary>
        /// Each Lookup pair returns a total count for Where and one row range for paging. Arguments
        /// go to Common.service unchanged.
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

        private bool IsValidOnSubmit()
        {
            // All three selections must be present; otherwise the result is false and
            // ValidationMessage is not set.
            if (CurrentPlant != null && CurrentBusinessArea != null && CurrentSalesPoint != null)
            {
                // All three Validate calls run before IsValid is checked, so every selection is
                // validated even when the first one fails.
                CurrentPlant.Validate();
                CurrentBusinessArea.Validate();
                CurrentSalesPoint.Validate();
                if (CurrentPlant.IsValid && CurrentBusinessArea.IsValid && CurrentSalesPoint.IsValid)
                {
                    // Comparison is by string value, so two nulls match. This is the only failure
                    // in this method that sets ValidationMessage.
                    if (CurrentMasterUser.USERPASS != RetypePassword) { ValidationMessage = "'Confirm password' and 'Password' do not match"; return false; }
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

        public override void ProcessOnSubmit()
        {

            switch (State)
            {
                case StateForm.New: ProcessAdd(); break;
                case StateForm.Delete: ProcessDelete(); break;
                case StateForm.Edit: ProcessEdit(); break;
                case StateForm.Browse: break;
                case StateForm.Saved: break;
            }
        }

        /// <summary>
        /// On success the record is sent to the service, a message box confirms it and the form
        /// resets to browse mode. Any exception lands in ValidationMessage, and the form keeps its
        /// state and data so the user can retry. OnProgressManagerHidden is not called on that
        /// path.
        /// </summary>
        private void ProcessAdd()
        {
            try
            {
                if (CurrentMasterUser != null)
                {
                    if (IsValidOnSubmit() == true)
                    {
                        Common.service.SYMS001Add(CurrentMasterUser);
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
        /// Same flow as ProcessAdd, but sends the whole record to SYMS001Edit.
        /// </summary>
        private void ProcessEdit()
        {
            try
            {
                if (CurrentMasterUser != null)
                {
                    if (IsValidOnSubmit() == true)
                    {
                        Common.service.SYMS001Edit(CurrentMasterUser);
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
        /// Deletion also requires all three selections and a matching password confirmation. The
        /// service call receives the record's five key codes rather than the record itself.
        /// </summary>
        private void ProcessDelete()
        {
            try
            {
                if (CurrentMasterUser != null)
                {
                    if (IsValidOnSubmit() == true)
                    {
                        Common.service.SYMS001Delete(currentMasterUser.USERCD, currentMasterUser.COMPANYCD, currentMasterUser.PLANTCD, currentMasterUser.BACD, currentMasterUser.SALESPOINTCD);
                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Your data has been deleted");
                        AdjustDefaultControl();
                    }
                }
            }
            catch (Exception ex)
            {
                ValidationMessage = ex.Message;
            }
        }
    }
}
