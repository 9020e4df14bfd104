/*
 * Turns progress-listener calls into transfer reports of current value, total and speed on the
 * supplied IProgress sink. A stopwatch measures time from the first non-zero update, and speed is
 * the current value divided by the elapsed seconds. A call to SetProgress(0) stops and zeroes the
 * stopwatch, so the next update restarts timing.
 */
using Dorleren.Cartography.Rmu.MapImage;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Util.Progress;
using System;
using System.Diagnostics;

namespace Dorleren.Omt.Service.Marine
{
	/// <summary>
	/// Listens and reports how products are being built.
	/// </summary>
	public class BuildProgressListener : IProgressListener
	{
		private readonly IProgress<ITransferProgress> m_progress;
		private readonly Stopwatch m_timer = new Stopwatch();
		int m_current;
		int m_total;

		public BuildProgressListener(IProgress<ITransferProgress> progress)
		{
			if (progress == null)
			{
				throw new ArgumentNullException(nameof(progress));
			}

			m_progress = progress;
		}

		public void SetProgressRange(int min, int max)
		{
			// The minimum is ignored; the reported total is only the maximum.
			m_total = max;
		}

		public void SetProgress(int value)
		{
			m_current = value;

			double speed = 0;

			if (value == 0)
			{
				// Stopwatch.Reset stops the timer as well as zeroing it, so the next non-zero
				// update takes the Start branch.
				m_timer?.Reset();
			}
			else if (!m_timer.IsRunning)
			{
				m_timer.Start();
			}
			else if (m_timer.Elapsed.TotalSeconds > 0)
			{
				// For example, 5000 units after 2 seconds reports a speed of 2500 per second.
				speed = m_current / m_timer.Elapsed.TotalSeconds;
			}

			m_progress.Report(new TransferProgressBytes(m_current, m_total, speed));
		}

		public void IncrementProgress(int delta)
		{
			// The most we can increment it to is the max value
			m_current = Math.Min(m_current + delta, m_total);

			double speed = 0;

			// Unlike SetProgress, this never resets timing, so speed keeps counting from the first
			// started update.
			if (!m_timer.IsRunning)
			{
				m_timer.Start();
			}
			else if (m_timer.Elapsed.TotalSeconds > 0)
			{
				speed = m_current / m_timer.Elapsed.TotalSeconds;
			}

			m_progress.Report(new TransferProgressBytes(m_current, m_total, speed));
		}
	}
}
