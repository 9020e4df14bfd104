using System;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Express.Progress
{
    /// <summary>
    /// Combines the InfoProgress, DataProgress, and FileOperationProgress service objects into a single progress object.
    /// </summary>
    public interface IProgressAggregator
    {
        /// <summary>
        /// Gets a number 0-100 representing the percent of the device that is being downloaded.
        /// </summary>
        double PercentComplete { get; }

        /// <summary>
        /// Gets a flag indicating whether PercentComplete is actually calculated.
        /// </summary>
        bool IsIndeterminate { get; }

        /// <summary>
        /// Gets the amount of time left before a device is downloaded.
        /// </summary>
        TimeSpan TimeRemaining { get; }

        /// <summary>
        /// Gets the sync rate.
        /// </summary>
        double Rate { get; }

        /// <summary>
        /// Gets the actual overall phase that the operation is running in
        /// </summary>
        Phase Phase { get; }

        /// <summary>
        /// Gets the average transfer rate. This is not the current transfer rate.
        /// </summary>
        double AverageTransferRate { get; }

        /// <summary>
        /// Gather the progress data from the IO
        /// </summary>
        /// <param name="operationStatus"></param>
        /// <returns></returns>
        Task UpdateProgressAsync(IOperationStatus operationStatus);
    }
}
