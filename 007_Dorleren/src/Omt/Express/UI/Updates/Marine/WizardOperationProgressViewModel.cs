/*
 * Wizard step that wraps an already running operation and its progress view model. The constructor
 * reads whether the operation can be canceled, wires the cancel command to the aborted outcome and
 * starts watching the operation without waiting. When the operation's completion task finishes,
 * the step reports completed, failed or aborted through the Completable base. The title shows the
 * step position once both step numbers are set.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Operation;
using Dorleren.Omt.Express.Wizard;
using Operations;
using Dorleren.Omt.Service.Marine;
using Networking.Omt.Dto.DeviceSoftware;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class WizardOperationProgressViewModel : Completable
    {
        private int m_stepNumber;
        private int m_totalSteps;
        private readonly ICommand m_cancelCommand;
        public bool IsCancelable { get; set; }
        public ICommand CancelCommand => m_cancelCommand;
        public WizardOperationProgressViewModel(Operations.Operation operation, GenericProgressViewModel progressVm)
        {
            Operation = operation;
            Progress = progressVm;

            // Read once at construction; IsCancelable is not refreshed from the operation
            // afterwards.
            IsCancelable = Operation.CanCancel;

            // The cancel command maps straight to OnAborted and does not call Cancel on the
            // operation itself.
            m_cancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(OnAborted);
            RunAsync();
        }

        public Operations.Operation Operation { get; }
        public GenericProgressViewModel Progress { get; }


        /// <summary>
        /// Example: StepNumber 2 and TotalSteps 2 give the step-title format with 2, 2 and the
        /// installing text; a zero in either gives only the installing text.
        /// </summary>
        public string Title => StepNumber > 0 && TotalSteps > 0 ? string.Format(Resources.StepTitleFormat, StepNumber, TotalSteps, Resources.WizardInstalling) : Resources.WizardInstalling;

        public int StepNumber
        {
            get => m_stepNumber;
            set
            {
                Set(() => StepNumber, ref m_stepNumber, value);
                RaisePropertyChanged(() => Title);
            }
        }

        public int TotalSteps
        {
            get => m_totalSteps;
            set
            {
                Set(() => TotalSteps, ref m_totalSteps, value);
                RaisePropertyChanged(() => Title);
            }
        }

        private async Task RunAsync()
        {
            try
            {
                // Any exception thrown while awaiting, including a cancellation exception from the
                // completion task, goes to the catch below and is reported as a failure, not an
                // abort.
                await Operation.Completion;
                // A finished operation that neither completed nor carries an exception is reported
                // as aborted below.
                if (Operation.Status == OperationStatus.Completed)
                {
                    OnCompleted();
                    return;
                }
                else if (Operation.Exception != null)
                {
                    OnFailed(Operation.Exception);
                    return;
                }
            }
            catch (Exception e)
            {
                OnFailed(e);
                return;
            }

            // Runs only when the operation neither completed nor failed, such as after cancellation.
            OnAborted();
        }
    }
}
