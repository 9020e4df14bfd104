/*
 * Exposes a designer wizard's current step and bubble state through read-only properties that meet
 * IWizardViewModel for ICompletable steps.
 */
using System.Collections.Generic;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.Designer
{
    public class DesignWizardViewModel: IWizardViewModel<ICompletable>
    {
        public ICompletable CurrentStep { get; private set; }
        public IEnumerable<string> BubbleTitles { get; private set; }
        public int BubbleIndex { get; private set; }
        public bool AreBubblesVisible { get; private set; }
    }
}
