using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.GLib
{
    /// <summary>
    /// The sample buffer.  This is used for filtering values.  One can set the number of values
    /// stored in this buffer and set the data type to use for the buffer.
    /// </summary>
    public class SampleBuffer
    {
        /// <summary>
        /// Gets or sets the capacity. 
        /// Note, when one sets the capacity, the data IS trimmed. 
        /// </summary>
        /// <value>
        /// The capacity.
        /// </value>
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
                    // Shrinking drops the oldest samples. Growing keeps the current ones and adds
                    // no padding.
                    TrimBuffer();
                }
            }
        }

        /// <summary>
        /// Gets the average of the values added to this object.
        /// This method returns zero if no values exist in the buffer.
        /// </summary>
        /// <value>
        /// The average.
        /// </value>
        public double Average
        {
            get
            {
                lock (m_lock)
                {
                    // Enumerable.Average, Min and Max throw on an empty sequence, so Any() is
                    // checked first to return zero.
                    return m_buffer.Any() ? m_buffer.Average() : 0;
                }
            }
        }

        /// <summary>
        /// Gets the minimum value in the buffer.  
        /// This method returns zero if no values exist in the buffer.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public double Minimum
        {
            get
            {
                lock(m_lock)
                {
                    return m_buffer.Any() ? m_buffer.Min() : 0;
                }
            }
        }

        /// <summary>
        /// The default capacity of buffer in this object.
        /// </summary>
        public static readonly int DefaultCapacity = 60;

        /// <summary>
        /// Gets the maximum value in the buffer. 
        /// This method returns zero if no values exist in the buffer.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public double Maximum
        {
            get
            {
                lock(m_lock)
                {
                    return m_buffer.Any() ? m_buffer.Max() : 0;
                }
            }
        }

        /// <summary>
        /// The buffer.
        /// </summary>
        private readonly Queue<double> m_buffer;

        /// <summary>
        /// The object lock.  This restricts access to this object.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// The capacity.  This denotes the number of samples that are stored in this object for filtering.
        /// </summary>
        private int m_capacity = DefaultCapacity;

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleBuffer"/> class.
        /// </summary>
        public SampleBuffer()
        {
            m_buffer = new Queue<double>(m_capacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SampleBuffer"/> class, using the specified capacity and initial value(default value is zero).
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        /// <param name="initialValue">The initial value.</param>
        public SampleBuffer(int capacity, double initialValue = 0f)
        {
            m_capacity = capacity;
            m_buffer = new Queue<double>(capacity);
            // Prefilling means the average starts at initialValue instead of following the first
            // few samples. With capacity 4 and initial 0, adding 8 gives an average of 2.
            for (var c = 0; c < capacity; c++)
            {
                m_buffer.Enqueue(initialValue);
            }
        }

        /// <summary>
        /// Adds a sample to be used in computing the filter values for this object.
        /// </summary>
        /// <param name="sample">The sample.</param>
        public void AddSample(double sample)
        {
            lock (m_lock)
            {
                // Enqueue comes before the trim, so the count never exceeds capacity once the call
                // returns. With capacity 3, adding 1, 2, 3, 4 leaves 2, 3, 4 with an average of 3.
                m_buffer.Enqueue(sample);
                TrimBuffer();
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (m_lock)
            {
                // The capacity is kept, but the initial values are not restored, so readings
                // return zero until samples are added.
                m_buffer.Clear();
            }
        }

        /// <summary>
        /// Trim the buffer based on current capacity.
        /// </summary>
        private void TrimBuffer()
        {
            lock (m_lock)
            {
                // Nesting is fine because C# locks are reentrant, and Capacity is already held by
                // the same thread here. Dequeue removes the oldest sample first. A negative
                // capacity makes this loop dequeue from an empty queue, which throws.
                while (m_buffer.Count > Capacity)
                {
                    m_buffer.Dequeue();
                }
            }
        }
    }
}
