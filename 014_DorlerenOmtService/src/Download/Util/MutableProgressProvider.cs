/*
 * Combines byte progress from several concurrent downloads into one total and reports it, with an
 * averaged rate, to an IProgress. Each Update records a per-key high-water mark, adds only the
 * growth to a shared running total, adds a rate sample measured since the first update, then
 * reports. Updates that arrive after cancellation are dropped without reporting.
 */
using Dorleren.Omt.Service.GLib;
using Dorleren.Omt.Util.Progress;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace Dorleren.Omt.Service.Download.Util
{
   /// <summary>
   /// This class lets the caller know the byte progress while downloading
   /// multiple files.
   /// </summary>
   public class MutableProgressProvider
   {
      /// <summary>
      /// Highest byte count seen per download key, so that only increases are added to the running
      /// total.
      /// </summary>
      private readonly ConcurrentDictionary<string, long> m_completed;
      private readonly long m_totalSize;
      private long m_totalCompleted;
      private long m_firstSampleTime;
      private readonly CancellationToken m_cancelToken;
      private readonly SampleBuffer m_buffer;
      private readonly IProgress<ITransferProgress> m_provider;

      /// <summary>
      /// This propert is mostly for testing.
      /// </summary>
      public long LastCompletedProgress { get; private set; }

      public MutableProgressProvider(long totalSize, IProgress<ITransferProgress> provider, CancellationToken cancelToken)
      {
         m_totalSize = totalSize;
         m_provider = provider;
         // timespan setup.
         m_buffer = new SampleBuffer(60, 0);
         m_cancelToken = cancelToken;

         m_completed = new ConcurrentDictionary<string, long>();
         // MinValue ticks marks that no sample has been taken yet; the first UpdateRate call swaps
         // in the current time.
         m_firstSampleTime = DateTime.MinValue.Ticks;
      }

      /// <summary>
      /// The rate of download in bytes per second.
      /// </summary>
      public double GetRate() { return m_buffer?.Average ?? 0; }

      public void Update(string key, long complete)
      {
         // A cancelled provider neither counts nor reports, so the total freezes at its last
         // value.
         if (m_cancelToken.IsCancellationRequested)
         {
            return;
         }

         UpdateCompleted(key, complete);
         UpdateRate();

         LastCompletedProgress = m_totalCompleted;
         m_provider?.Report(new DownloadProgress(m_totalCompleted, m_totalSize, GetRate()));
      }

      private void UpdateCompleted(string key, long complete)
      {
         m_completed.AddOrUpdate(key,
            k =>
            {
               Interlocked.Add(ref m_totalCompleted, complete);
               return complete;
            },
            (k, oldComplete) =>
            {
               // Counts never go backwards: a lower report for a key, such as 500 after 800, adds
               // 0 to the total and keeps 800.
               var biggestComplete = Math.Max(oldComplete, complete);
               Interlocked.Add(ref m_totalCompleted, biggestComplete - oldComplete);
               return biggestComplete;
            });
      }

      private void UpdateRate()
      {
         if (m_buffer == null) { return; }

         var now = DateTime.Now.Ticks;
         // Only the first caller sets the start time, because the swap happens only while the
         // field still holds MinValue.
         Interlocked.CompareExchange(ref m_firstSampleTime, now, DateTime.MinValue.Ticks);
         var cTimeSinceStart = TimeSpan.FromTicks(now - Interlocked.Read(ref m_firstSampleTime)).TotalSeconds;

         // The very first update has zero elapsed time, so it is skipped to avoid dividing by
         // zero.
         if (cTimeSinceStart <= 0) { return; }
         // Each sample is the average rate since the start; for example, 3,000,000 bytes after 2
         // seconds gives 1,500,000 bytes per second, and GetRate returns the buffer's average of
         // these samples.
         var pRateNow = Interlocked.Read(ref m_totalCompleted) / cTimeSinceStart;

         m_buffer.AddSample(pRateNow);
      }
   }
}
