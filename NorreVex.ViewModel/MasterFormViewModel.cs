/*
 * Maintains single form records (SY109010) with no detail grid. Picking an entry in
 * CurrentLookForm loads the full record by FORMCD and enables Edit and Delete. AdjustControl sets
 * the buttons and inputs for the Add or Edit state. ProcessOnSubmit converts CurrentForm with
 * Utility.GetConversionResult and calls the matching add, update or delete service, then resets to
 * idle through AdjustDefaultControl.
 */
using System;
using DAL.DomainObject;
using WPF.Common;
using System.Windows.Forms;

namespace NorreVex.ViewModel
{
    public class MasterFormViewModel : ViewModelBase
    {
        #region Header
        private SY109010 currentForm;

        public SY109010 CurrentForm
        {
            get { return currentForm; }
            set
            {
                currentForm = value;
                this.NotifyPropertyChanged("CurrentForm");
            }
        }

        private Mig_SY109010_S_Result currentLookForm;

        public Mig_SY109010_S_Result CurrentLookForm
        {
            get { return currentLookForm; }
            // Unlike the by-user screen, no other selection is needed: any non-null entry loads
            // the record. Assigning null keeps the previous CurrentForm.
            set
            {
                currentLookForm = value;
                if (currentLookForm != null)
                {
                    CurrentForm = Common.service.GetSY109010ByID(currentLookForm.FORMCD);
                    IsEditEnabled = true;
                    IsDeleteEnabled = true;
                }
                this.NotifyPropertyChanged("CurrentLookForm");
            }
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
        #endregion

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

            // Clearing CurrentForm makes IsValidOnSubmit fail until a new record is created or
            // loaded.
            CurrentForm = null;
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
        /// A fresh empty record is bound before the inputs open, so Save validates only what the
        /// user entered. The lookup is locked while adding.
        /// </summary>
        private void AdjustControlStateNew()
        {
            CurrentForm = new SY109010();
            IsNewEnabled = false;
            IsEditEnabled = false;
            IsDeleteEnabled = false;
            IsSaveEnabled = true;
            IsCancelEnabled = true;
            IsPrimaryInputControlEnabled = true;
            IsAllInputControlEnabled = true;
            IsLookUpMasterEnable = false;
        }

        /// <summary>
        /// Primary inputs stay disabled while the other inputs are enabled, and the lookup is
        /// locked so the loaded record cannot be swapped mid-edit.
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
            IsAllInputControlEnabled = true;
            IsLookUpMasterEnable = false;
        }

        public int LookupFormProcessCount(string Where)
        {
            return Common.service.Mig_SY109010_C(Where);
        }

        public object LookupFormProcessFilter(int RowStart, int RowFinish, string Where, string OrderBy)
        {
            return Common.service.Mig_SY109010_S(RowStart, RowFinish, Where, OrderBy);
        }

        /// <summary>
        /// Fails on a null form or on one whose Validate leaves IsValid false; Validate runs before
        /// IsValid is read.
        /// </summary>
        private bool IsValidOnSubmit()
        {
            if (CurrentForm != null)
            {
                CurrentForm.Validate();
                if (!CurrentForm.IsValid)
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
            return true;

        }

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
                if (IsValidOnSubmit())
                {
                    // IsValid is checked again on the converted copy, and only a copy that passes
                    // is sent.
                    SY109010 inHeader = Utility.GetConversionResult<SY109010>(CurrentForm);

                    if (inHeader.IsValid)
                    {
                        Common.service.AddSY109010(inHeader);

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

        private void ProcessEdit()
        {
            try
            {
                if (IsValidOnSubmit())
                {
                    SY109010 item = Utility.GetConversionResult<SY109010>(currentForm);
                    // The edit is stamped with the logged-in user's code and local time on the
                    // copy, not on CurrentForm.
                    item.MODIFYBY = LoginInstance.UserCD;
                    item.MODIFYDT = DateTime.Now;

                    if (item.IsValid)
                    {
                        Common.service.UpdateSY109010(item);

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
                    SY109010 inHeader = Utility.GetConversionResult<SY109010>(CurrentForm);

                    if (inHeader.IsValid)
                    {
                        // Only the form code is sent; the rest of the record is used only for
                        // validation.
                        Common.service.DeleteSY109010(inHeader.FORMCD);

                        OnProgressManagerHidden();
                        System.Windows.Forms.MessageBox.Show("Your data has been deleted");

                        AdjustDefaultControl();
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the message is shown through ValidationMessage and State stays as it
                // was, so the user can retry.
                ValidationMessage = ex.Message;
            }
        }
    }
}
