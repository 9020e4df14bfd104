using System;
using System.Collections.Generic;
using System.Linq;


namespace Dorleren.Omt.Service.Util
{
	/// <summary>
	/// Represents an aggregator for IProgress.
	/// This allows a method to offer up a progress indicator that is reported from child threads. Those children will
	/// each manage their own separate progress. This gives the aggregator the ability to properly report the overall progress.
	/// </summary>
	public abstract class ProgressAggregator<T> : IDisposable where T : struct, IComparable<T>
	{
		private readonly object _lock = new object();
		private readonly Action<T> _aggregate;
		/// <summary>
		/// Holds the highest value reported so far for each child progress. The aggregate is
		/// computed from these values.
		/// </summary>
		private readonly Dictionary<Progress<T>, T> _progressDictionary;

		protected ProgressAggregator(Action<T> aggregate)
		{
			_aggregate = aggregate;
			_progressDictionary = new Dictionary<Progress<T>, T>();
		}

		/// <summary>
		/// Dispose only detaches handlers. Reports already queued may still arrive, and they still
		/// update the aggregate.
		/// </summary>
		public void Dispose()
		{
			lock (_lock)
			{
				foreach (Progress<T> progress in _progressDictionary.Keys)
				{
					progress.ProgressChanged -= OnProgressChanged;
				}
			}
		}

		/// <summary>
		/// Retrieve a new instance of IProgress to be passed around different threads
		/// </summary>
		/// <returns>The progress instance to be reported to</returns>
		public IProgress<T> GetInstance()
		{
			lock (_lock)
			{
				// Progress<T> raises ProgressChanged on the synchronisation context captured here,
				// or on the thread pool when there is none.
				var progress = new Progress<T>();

				// Initialize the instance to raise no progress
				_progressDictionary[progress] = default(T);

				progress.ProgressChanged += OnProgressChanged;

				return progress;
			}
		}

		/// <summary>
		/// This method is thread-safe
		/// </summary>
		private void OnProgressChanged(object sender, T e)
		{
			lock (_lock)
			{
				var progressSender = (Progress<T>) sender;
				T lastValue = _progressDictionary[progressSender];
				// Values never go down for a child, so a late or out-of-order lower report is
				// ignored.
				var maxValue = Max(lastValue, e);
				_progressDictionary[progressSender] = maxValue;
				// The callback runs while the lock is held, so it must not call back into this
				// aggregator from another thread.
				_aggregate(CalculateAggregate(_progressDictionary.Values));
			}
		}

		protected abstract T CalculateAggregate(IEnumerable<T> values);

		private static T Max(T x, T y)
		{
			if (Comparer<T>.Default.Compare(x, y) <= 0)
			{
				return y;
			}

			return x;
		}
	}

	/// <summary>
	/// A progress aggregator that will sum the values.
	/// </summary>
	public class ProgressAggregatorSum : ProgressAggregator<long>
	{
		public ProgressAggregatorSum(Action<long> aggregate)
			: base(aggregate)
		{
		}

		/// <summary>
		/// Sums absolute amounts, such as bytes, across children.
		/// </summary>
		protected override long CalculateAggregate(IEnumerable<long> values)
		{
			return values.Sum();
		}
	}

	/// <summary>
	/// A progress aggregator for percentages. It will average the given percentages for each individual progress.
	/// </summary>
	public class ProgressAggregatorPct : ProgressAggregator<double>
	{
		public ProgressAggregatorPct(Action<double> aggregate)
			: base(aggregate)
		{
		}

		/// <summary>
		/// Each child counts equally in the average, whatever the size of its work.
		/// </summary>
		protected override double CalculateAggregate(IEnumerable<double> values)
		{
			return values.Average();
		}
	}
}
