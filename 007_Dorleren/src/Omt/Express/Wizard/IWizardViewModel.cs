/*
 * Exposes a wizard's current completable step, plus the titles and position of its progress
 * bubbles.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Express.Wizard
{
    public interface IWizardViewModel<out T> where T : ICompletable
    {
        T CurrentStep { get; }
        IEnumerable<string> BubbleTitles { get; }
        int BubbleIndex { get; }
    }
}
