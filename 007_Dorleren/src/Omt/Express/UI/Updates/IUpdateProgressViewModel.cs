/*
 * An update progress view: a title plus the aggregated progress it displays.
 */
using Dorleren.Omt.Express.Progress;

namespace Dorleren.Omt.Express.UI.Updates
{
    public interface IUpdateProgressViewModel
    {
        string Title { get; }

        IProgressAggregator Progress { get; }
    }
}
