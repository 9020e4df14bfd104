using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;

namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// Runs a wizard's steps one after another. Steps are added by key under a bubble, the group
    /// that the progress bar shows; the subclass creates each step when MoveNextWizardStep is
    /// called and hands it to SetNewStep. A step that ends moves the wizard on, a canceled or
    /// aborted step aborts it, a failed step fails it; a null step finishes it.
    /// </summary>
    public abstract class WizardViewModelBase<T> : ViewModelBase, IWizardViewModel<T> where T : class, ICompletable
    {
        private readonly LinkedTable<string> m_steps = new LinkedTable<string>();
        private readonly List<string> m_bubbles = new List<string>();
        private readonly Dictionary<string, string> m_bubbleOfStep = new Dictionary<string, string>();
        private IKeyedStep<T> m_currentKeyedStep;

        public IKeyedStep<T> CurrentKeyedStep
        {
            get => m_currentKeyedStep;
            private set
            {
                Set(ref m_currentKeyedStep, value);
                RaisePropertyChanged(nameof(CurrentStep));
                RaisePropertyChanged(nameof(BubbleIndex));
            }
        }

        public T CurrentStep => CurrentKeyedStep?.Step;

        /// <summary>The key of the step that comes after the current one; null after the last.</summary>
        protected string NextStepKey => m_steps.NextValue;

        /// <summary>The keys of all the steps, in their order.</summary>
        protected IEnumerable<string> StepKeys => m_bubbles.SelectMany(b => m_bubbleOfStep.Where(s => s.Value == b).Select(s => s.Key));

        public IEnumerable<string> BubbleTitles => m_bubbles.Select(GetBubbleTitle).ToList();

        public int BubbleIndex => CurrentKeyedStep == null ? 0 : GetBubbleIndex(CurrentKeyedStep.Key);

        /// <summary>Whether the wizard shows its step bubbles; a wizard may hide them.</summary>
        public bool AreBubblesVisible { get; protected set; } = true;

        /// <summary>The steps from the current one (or the first, before any) to the last.</summary>
        protected int StepsRemaining => StepKeys.SkipWhile(k => CurrentKeyedStep != null && k != CurrentKeyedStep.Key).Count();

        /// <summary>Adds steps at the end, in the bubble given, which becomes the last bubble if it is new.</summary>
        protected void AddStep(string bubbleKey, params string[] stepKeys)
        {
            foreach (var stepKey in stepKeys)
            {
                if (m_bubbles.LastOrDefault() == bubbleKey)
                {
                    m_steps.AddAfter(m_bubbleOfStep.Last(s => s.Value == bubbleKey).Key, stepKey);
                }
                else
                {
                    m_bubbles.Add(bubbleKey);
                    m_steps.AddColumn(stepKey);
                }

                m_bubbleOfStep[stepKey] = bubbleKey;
            }

            RaisePropertyChanged(nameof(BubbleTitles));
        }

        /// <summary>Adds a step right after another, in that step's bubble.</summary>
        protected void AddStepAfter(string afterStepKey, string stepKey)
        {
            if (m_steps.AddAfter(afterStepKey, stepKey))
            {
                m_bubbleOfStep[stepKey] = m_bubbleOfStep[afterStepKey];
            }
        }

        protected void RemoveStep(string stepKey)
        {
            if (!m_steps.Remove(stepKey))
            {
                return;
            }

            var bubble = m_bubbleOfStep[stepKey];
            m_bubbleOfStep.Remove(stepKey);
            if (!m_bubbleOfStep.ContainsValue(bubble))
            {
                m_bubbles.Remove(bubble);
                RaisePropertyChanged(nameof(BubbleTitles));
            }
        }

        protected int GetBubbleIndex(string stepKey) =>
            stepKey != null && m_bubbleOfStep.TryGetValue(stepKey, out var bubble) ? m_bubbles.IndexOf(bubble) : -1;

        /// <summary>
        /// Makes the step current, moving the wizard's place to its key; a null step finishes the
        /// wizard.
        /// </summary>
        protected void SetNewStep(IKeyedStep<T> step)
        {
            if (CurrentStep != null)
            {
                CurrentStep.Completed -= OnStepCompleted;
            }

            if (step?.Step == null)
            {
                OnFinished();
                return;
            }

            while (m_steps.Value != step.Key && m_steps.NextValue != null)
            {
                if (!m_steps.MoveNextRow())
                {
                    m_steps.MoveNextColumn();
                }
            }

            CurrentKeyedStep = step;
            step.Step.Completed += OnStepCompleted;
        }

        protected abstract string GetBubbleTitle(string bubbleKey);

        /// <summary>Creates the next step and hands it to SetNewStep.</summary>
        protected abstract void MoveNextWizardStep();

        protected abstract void OnFinished();

        protected abstract void OnAborted();

        protected abstract void OnFailed(Exception exception);

        private void OnStepCompleted(object sender, EventArgs e)
        {
            var step = (ICompletable)sender;
            if (!ReferenceEquals(step, CurrentStep))
            {
                return;
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                switch (step.Status)
                {
                    case CompletionStatus.RanToCompletion:
                        try
                        {
                            MoveNextWizardStep();
                        }
                        catch (Exception ex)
                        {
                            OnFailed(ex);
                        }

                        break;
                    case CompletionStatus.Failed:
                        OnFailed(step.Exception);
                        break;
                    default:
                        OnAborted();
                        break;
                }
            });
        }
    }
}
