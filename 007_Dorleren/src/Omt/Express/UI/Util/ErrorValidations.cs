/*
 * Tracks validation messages per property name for INotifyDataErrorInfo binding. AddError keeps at
 * most one message per property, replacing any earlier one, and RemoveError and RemoveErrors drop
 * messages. Every change raises ErrorsChanged with an ErrorValidationsEventArgs that carries a
 * focus flag. The flag is set when forced, or when the first error appears while that option is
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Util
{
    public class ErrorValidations : INotifyDataErrorInfo
    {
        /// <summary>
        /// A key exists only while its list holds a message, so the dictionary's Count is the
        /// number of properties with errors.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_errors = new Dictionary<string, List<string>>();

        private readonly bool m_shouldOpenFirstError;

        public ErrorValidations(bool shouldOpenFirstError = true)
        {
            m_shouldOpenFirstError = shouldOpenFirstError;
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null for an empty name or an unknown property, otherwise the stored list
            // itself.
            return string.IsNullOrEmpty(propertyName) || !m_errors.ContainsKey(propertyName)
                ? null
                : m_errors[propertyName];
        }

        public bool HasErrors => m_errors.Count > 0;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public void AddError(string propertyName, string error, bool forceErrorPopup = false)
        {
            if (!m_errors.ContainsKey(propertyName))
            {
                m_errors[propertyName] = new List<string>();
            }

            // Adding a message the property already holds changes nothing and raises no event.
            if (!m_errors[propertyName].Contains(error))
            {
                // Clearing and notifying first lets listeners see the old message go before the
                // new one arrives in a second event.
                m_errors[propertyName].Clear();
                RaiseErrorsChanged(propertyName);

                m_errors[propertyName].Add(error);

                // Count == 1 means this is the only property with errors. For example, on a clean
                // form the first error is raised focused, but an error on a second property is not
                // unless forceErrorPopup is set.
                if (forceErrorPopup || (m_shouldOpenFirstError && m_errors.Count == 1))
                {
                    RaiseErrorsChanged(propertyName, true);
                }
                else
                {
                    RaiseErrorsChanged(propertyName);
                }
            }
        }

        public void RemoveError(string propertyName, string error)
        {
            if (m_errors.ContainsKey(propertyName) && m_errors[propertyName].Contains(error))
            {
                m_errors[propertyName].Remove(error);

                // Dropping the emptied key lets HasErrors turn false once the last message is
                // gone.
                if (m_errors[propertyName].Count == 0)
                {
                    m_errors.Remove(propertyName);
                }

                RaiseErrorsChanged(propertyName);
            }
        }

        public void RemoveErrors(string propertyName = null)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                // The names are copied before clearing so each one can still be notified
                // afterwards.
                var propertyNamesToRemove = m_errors.Select(x => x.Key).ToList();

                m_errors.Clear();
                foreach (var property in propertyNamesToRemove)
                {
                    RaiseErrorsChanged(property);
                }
            }
            else if (m_errors.ContainsKey(propertyName))
            {
                m_errors.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        private void RaiseErrorsChanged(string propertyName, bool isFocused = false)
        {
            ErrorsChanged?.Invoke(this, new ErrorValidationsEventArgs(propertyName, isFocused));
        }
    }
}
