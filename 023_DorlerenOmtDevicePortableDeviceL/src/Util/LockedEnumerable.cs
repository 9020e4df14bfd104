/*
 * Wraps an enumerator so that each MoveNext runs while holding the given semaphore, letting a lazy
 * sequence share one lock with other users of that semaphore. The object is its own enumerator and
 * takes the source enumerator in the constructor, so it can be walked only once. Current, Reset
 * and Dispose run without taking the semaphore.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Dorleren.Omt.Device.PortableDeviceLib.Util
{
    public class LockedEnumerable<T> : IEnumerable<T>, IEnumerator<T>
    {
        public LockedEnumerable(IEnumerable<T> enumerable, Semaphore semaphore)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            if (semaphore == null)
                throw new ArgumentNullException("semaphore");
            m_enumerator = enumerable.GetEnumerator();
            m_semaphore = semaphore;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        public void Dispose()
        {
            m_enumerator.Dispose();
        }

        public bool MoveNext()
        {
            // The semaphore is released before the result returns, so no lock is held between
            // steps.
            using (m_semaphore.Lock())
            {
                return m_enumerator.MoveNext();
            }
        }

        public void Reset()
        {
            m_enumerator.Reset();
        }

        public T Current
        {
            get
            {
                return m_enumerator.Current;
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        readonly Semaphore m_semaphore;
        readonly IEnumerator<T> m_enumerator;
    }
}
