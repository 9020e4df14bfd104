using System;
using System.Windows.Controls;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.UI.Util;
using System.Collections;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    /// View model for a ConnectIq date setting
    /// </summary>
    public class DateFieldViewModel : ViewModelBase, IAppSettingViewModel, INotifyDataErrorInfo, IDisposable, FocusableItemsControl.IFocusableItem
    {
        /// <summary>
        /// The constructor sets every field from the setting, and MinDate, MaxDate and the blackout
        /// list never change afterwards.
        /// </summary>
        private readonly IIqSetting m_setting;
        private readonly ErrorValidations m_errorValidations;
        private DateTime? m_dateValue;
        private System.Collections.Generic.List<CalendarDateRange> m_blackoutDates;
        private readonly DateTime m_minDate;
        private readonly DateTime m_maxDate;

        /// <summary>
        /// The setting
        /// </summary>
        public IIqSetting Setting => m_setting;

        /// <summary>
        /// Gets a value indicating whether this has errors.
        /// </summary>
        /// <value><c>true</c> if this has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>IEnumerable.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <summary>
        /// Event handler for error state change
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets or sets the date value.
        /// </summary>
        /// <value>The date value.</value>
        public DateTime? DateValue
        {
            get { return m_dateValue; }
            set
            {
                // The date is validated inline only when it actually changes, so assigning the
                // same date again raises no PropertyChanged and no validation.
                if(m_dateValue != value)
                {
                    m_dateValue = value;
                    RaisePropertyChanged(() => DateValue);
                    // inline validation
                    ValidateField(true, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the black out dates for the calendar.
        /// </summary>
        /// <value>The black out dates.</value>
        public System.Collections.Generic.List<CalendarDateRange> BlackOutDates
        {
            get { return m_blackoutDates; }
            set { Set(() => BlackOutDates, ref m_blackoutDates, value); }
        }

        /// <summary>
        /// Gets the minimum date the calendar should allow.
        /// </summary>
        /// <value>The minimum date of the calendar.</value>
        public DateTime MinDate => m_minDate;

        /// <summary>
        /// Gets the maximum date the calendar should allow.
        /// </summary>
        /// <value>The maximum date of the calendar.</value>
        public DateTime MaxDate => m_maxDate;

        /// <summary>
        /// Gets the value to be sent back to the CIQ app
        /// </summary>
        /// <value>The value.</value>
        public object Value => DateUtilities.GetLongFromUnixDate(m_dateValue);

        /// <summary>
        /// Occurs when a component gets focus
        /// </summary>
        public event EventHandler<EventArgs> HasReceivedFocus;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateFieldViewModel"/> class.
        /// </summary>
        /// <param name="setting">The setting.</param>
        public DateFieldViewModel(IIqSetting setting)
        {
            m_setting = setting;
            // Is the setting string a valid unix date number? If not, default to start of unix epoch.
            m_dateValue = long.TryParse(m_setting.Value.ToString(), out long unixDateValue)
                ? DateUtilities.GetUnixDateFromLong(unixDateValue)
                : DateUtilities.StartOfUnixEpoch;

            m_blackoutDates = new System.Collections.Generic.List<CalendarDateRange>();

            // A missing ConfigMin defaults to int.MinValue seconds, which is about 68 years before
            // the epoch. ".Date" drops the time so the bound is a whole calendar day.
            m_minDate = DateUtilities.GetUnixDateFromLong(m_setting.ConfigMin.GetValueOrDefault(int.MinValue)).Date;
            // The loaded value is clamped into range before the bounds are used. With min
            // 2020-01-01 and a stored epoch value, the date becomes 2020-01-01.
            if (DateTime.Compare(m_minDate, m_dateValue.Value) > 0)
            {
                m_dateValue = m_minDate;
            }
            // The blackout range has no Start, so it greys out every day from the earliest date up
            // to the day before MinDate.
            var preMinRange = new CalendarDateRange
            {
                End = m_minDate.AddDays(-1)
            };
            m_blackoutDates.Add(preMinRange);

            // A missing ConfigMax defaults to int.MaxValue seconds, which falls in early 2038.
            m_maxDate = DateUtilities.GetUnixDateFromLong(m_setting.ConfigMax.GetValueOrDefault(int.MaxValue)).Date;
            // The clamp to the maximum runs after the clamp to the minimum. If ConfigMin is
            // greater than ConfigMax, the value ends up at MaxDate.
            if (DateTime.Compare(m_dateValue.Value, m_maxDate) > 0)
            {
                m_dateValue = m_maxDate;
            }
            // The blackout range has no End, so it covers every day after MaxDate.
            var postMaxRange = new CalendarDateRange
            {
                Start = m_maxDate.AddDays(1)
            };
            m_blackoutDates.Add(postMaxRange);

            // The validator is created last, so the clamping above neither raises errors nor runs
            // validation.
            m_errorValidations = new ErrorValidations(false);
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        /// <summary>
        /// Validate field. Return false if field does not have a valid value.
        /// </summary>
        /// <param name="forceErrorPopup"> Force the displaying of popup to the user</param>
        public bool Validate(bool forceErrorPopup = false)
        {
            return ValidateField(forceErrorPopup);
        }

        /// <summary>
        /// Validate field. Return false if field does not have a valid value.
        /// </summary>
        /// <param name="forceErrorPopup"> Force the displaying of popup to the user</param>
        /// <param name="isInlineValidation"> Whether it is a True or False on inline validation</param>
        private bool ValidateField(bool forceErrorPopup = false, bool isInlineValidation = false)
        {
            // A full validation clears every earlier error first. Inline validation only updates
            // the DateValue entry.
            if (!isInlineValidation)
            {
                m_errorValidations.RemoveErrors();
            }

            // A blank date is reported as an error.
            if (!m_dateValue.HasValue)
            {
                // A ConfigError supplied by the app overrides the built-in message for an empty
                // date.
                m_errorValidations.AddError(nameof(DateValue), string.IsNullOrEmpty(m_setting.ConfigError) ? Resources.AppSettingDateEmptyError : m_setting.ConfigError, forceErrorPopup);
                return false;
            }

            // No errors
            m_errorValidations.RemoveErrors(nameof(DateValue));
            return true;
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);

            // The view model's own focus event is raised only when the validator marks the error
            // as focused.
            if (args is ErrorValidationsEventArgs eventArgs && eventArgs.IsFocused)
            {
                HasReceivedFocus?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
