/*
 * Keeps a bounded window of the most recent double samples and reports their average, minimum and
 * maximum. AddSample enqueues a sample and then trims from the front, so the queue never holds
 * more than Capacity items; lowering Capacity trims at once. Every access takes m_lock. TrimBuffer
 * and the Capacity getter lock it again, which works because a C# lock is re-entrant for the same
 * thread.
 */
using System.Linq;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.GLib
{
    public class SampleBuffer
    {
        #region constants
        /// <summary>
        /// Used by the parameterless constructor, which starts with an empty queue rather than a
        /// pre-filled one.
        /// </summary>
        public static readonly int DefaultCapacity = 60;
        #endregion constants

        #region member variables
        private readonly object m_lock = new object();
        private readonly Queue<double> m_buffer;

        private int m_capacity = DefaultCapacity;
        #endregion member variables

        #region properties
        public int Capacity
        {
            get
            {
                lock (m_lock)
                {
                    return m_capacity;
                }
            }

            set
            {
                lock (m_lock)
                {
                    m_capacity = value;
                    // Shrinking drops the oldest samples immediately; growing keeps the existing
                    // samples and lets more accumulate.
                    TrimBuffer();
                }
            }
        }

        public double Average
        {
            get
            {
                lock (m_lock)
                {
                    // Enumerable.Average, Min and Max throw on an empty sequence, so each getter
                    // checks Any first and returns 0 instead. A result of 0 can therefore mean
                    // either an empty buffer or real samples.
                    return m_buffer.Any() ? m_buffer.Average() : 0;
                }
            }
        }

        public double Minimum
        {
            get
            {
                lock (m_lock)
                {
                    return m_buffer.Any() ? m_buffer.Min() : 0;
                }
            }
        }

        public double Maximum
        {
            get
            {
                lock (m_lock)
                {
                    return m_buffer.Any() ? m_buffer.Max() : 0;
                }
            }
        }
        #endregion properties

        #region public methods
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleBuffer"/> class.
        /// </summary>
        public SampleBuffer()
        {
            m_buffer = new Queue<double>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleBuffer"/> class.
        /// </summary>
        public SampleBuffer(int capacity, double initialValue = 0)
        {
            // This constructor pre-fills the queue with capacity copies of initialValue, so the
            // statistics start at that value. For example, capacity 3 and value 5 give Average 5;
            // AddSample(8) then drops one 5, leaving 5,5,8 with an average of 6.
            m_capacity = capacity;
            m_buffer = new Queue<double>(capacity);
            for (var i = 0; i < capacity; ++i)
            {
                m_buffer.Enqueue(initialValue);
            }
        }

        public void AddSample(double sample)
        {
            lock (m_lock)
            {
                m_buffer.Enqueue(sample);
                // Trimming after the enqueue keeps the newest samples: with capacity 60 and 60
                // stored, the 61st sample evicts the oldest.
                TrimBuffer();
            }
        }

        public void Clear()
        {
            lock (m_lock)
            {
                // Capacity is kept, so the statistics read 0 until new samples arrive.
                m_buffer.Clear();
            }
        }

        private void TrimBuffer()
        {
            lock (m_lock)
            {
                // With Capacity 0, each added sample is removed again at once.
                while (m_buffer.Count > Capacity)
                {
                    m_buffer.Dequeue();
                }
            }
        }
        #endregion public methods
    }
}
