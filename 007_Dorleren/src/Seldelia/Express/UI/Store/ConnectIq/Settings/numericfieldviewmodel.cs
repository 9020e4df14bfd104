using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    /// View model for a ConnectIq numeric setting
    /// </summary>
    public class NumericFieldViewModel : ViewModelBase, IAppSettingViewModel, INotifyDataErrorInfo, IDisposable, FocusableItemsControl.IFocusableItem
    {
        private readonly IIqSetting m_setting;
        /// <summary>
        /// An integer is an optional leading minus followed by digits, with no plus sign and no
        /// spaces.
        /// </summary>
        private const string IntRegexPattern = "^(?:[\\-])?\\d+$";
        /// <summary>
        /// A float may use either a dot or a comma as the decimal separator, but it needs digits on
        /// both sides, so "1." and ".5" are rejected.
        /// </summary>
        private const string FloatRegexPattern = "^(?:[\\-])?\\d+(?:[\\.\\,]\\d+)?$";

        private readonly Regex m_numericValueRegex;
        private readonly ErrorValidations m_errorValidations;
        /// <summary>
        /// The absolute limits are stored as float, so int.MaxValue is rounded to 2147483648.
        /// </summary>
        private readonly float m_absoluteMax;
        private readonly float m_absoluteMin;
        private string m_numericValue;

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
        /// Gets the maximum length of the m_numericValue field.
        /// </summary>
        /// <value>The maximum length value.</value>
        public long MaxLengthValue => m_setting.ConfigMaxLength ?? double.MaxValue.ToString("#").Length;

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string StringValue
        {
            get { return m_numericValue; }
            set
            {
                if (m_numericValue != value)
                {
                    m_numericValue = value;
                    RaisePropertyChanged(() => StringValue);
                    // inline validation
                    ValidateField(true, true);
                }
            }
        }

        /// <summary>
        /// Gets the value to be sent back to the CIQ app
        /// </summary>
        /// <value>The value.</value>
        public object Value
        {
            get
            {
                // An empty optional field returns the setting's existing value instead of an empty
                // string. Otherwise the text is returned as typed.
                if (!m_setting.ConfigRequired && string.IsNullOrEmpty(m_numericValue))
                {
                    return m_setting.Value;
                }

                return m_numericValue;
            }
        }

        /// <summary>
        /// Occurs when a component gets focus
        /// </summary>
        public event EventHandler<EventArgs> HasReceivedFocus;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericFieldViewModel"/> class.
        /// </summary>
        /// <param name="setting">The setting.</param>
        public NumericFieldViewModel(IIqSetting setting)
        {
            m_setting = setting;
            // If Value is null this throws.
            m_numericValue = setting.Value.ToString();

            // Set the regular expression pattern for matching an int or float string (it can have a leading dash and a dot or comma for the decimal place.
            // Set the absolute minimum and maximum values allowed and the matching regular expression for validation
            switch (setting.SettingType)
            {
                // Any setting type other than Float, including Bool or Invalid, is validated as an
                // integer.
                case IqSettingType.Int:
                default:
                    m_numericValueRegex = new Regex(IntRegexPattern);
                    m_absoluteMax = int.MaxValue;
                    m_absoluteMin = int.MinValue;
                    break;

                case IqSettingType.Float:
                    m_numericValueRegex = new Regex(FloatRegexPattern);
                    m_absoluteMax = float.MaxValue;
                    m_absoluteMin = float.MinValue;
                    break;
            }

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
        /// <param name="forceErrorPopup">Force the displaying of popup to the user</param>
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
            if (!isInlineValidation)
            {
                m_errorValidations.RemoveErrors();
            }

            // An empty required field fails the regex check below, so it reports a not-numeric
            // error.
            if (!m_setting.ConfigRequired && string.IsNullOrEmpty(StringValue))
            {
                // Not required and is null or empty. Clear any errors for numeric field and return.
                HideNumericError();
                return true;
            }
            else if (!m_numericValueRegex.IsMatch(StringValue))
            {
                // Not a valid number
                DisplayNumericError(NumericErrorType.ErrorNotNumeric, forceErrorPopup);
                return false;
            }
            else
            {
                // All OK. Check max and min
                double numericValueDouble = double.Parse(m_numericValue.Replace(',', '.'), CultureInfo.InvariantCulture);

                // The range set by the app is checked before the absolute limits, so its message
                // takes priority.
                if ((m_setting.ConfigMin != null) && (numericValueDouble < m_setting.ConfigMin))
                {
                    // Less than ConfigMin
                    DisplayNumericError(NumericErrorType.ErrorOutsideConfigRange, forceErrorPopup);
                    return false;
                }

                if ((m_setting.ConfigMax != null) && (numericValueDouble > m_setting.ConfigMax))
                {
                    // More than ConfigMax
                    DisplayNumericError(NumericErrorType.ErrorOutsideConfigRange, forceErrorPopup);
                    return false;
                }

                // Integer limits are compared as doubles. A value of 2147483648 passes because the
                // float limit was rounded up to that number.
                if (numericValueDouble < m_absoluteMin)
                {
                    // Less than the absolute minimum
                    DisplayNumericError(NumericErrorType.ErrorBelowAbsoluteMinValue, forceErrorPopup);
                    return false;
                }

                if (numericValueDouble > m_absoluteMax)
                {
                    // Greater than the absolute maximum
                    DisplayNumericError(NumericErrorType.ErrorAboveAbsoluteMaxValue, forceErrorPopup);
                    return false;
                }
            }

            // No errors
            HideNumericError();
            return true;
        }

        private void DisplayNumericError(NumericErrorType errorType, bool forceErrorPopup)
        {
            // A ConfigError from the app overrides every specific message below.
            string errorMessage = string.Empty;

            // Use the config error if it exists.  Otherwise, use the error message for the type of error.
            if (!string.IsNullOrEmpty(m_setting.ConfigError))
            {
                errorMessage = m_setting.ConfigError;
            }
            else if (errorType == NumericErrorType.ErrorNotNumeric)
            {
                errorMessage = m_setting.SettingType == IqSettingType.Int ? Resources.AppSettingNumericNotIntegerError : Resources.AppSettingNumericNotNumberError;
            }
            else if (errorType == NumericErrorType.ErrorOutsideConfigRange)
            {
                if ((m_setting.ConfigMin != null) && (m_setting.ConfigMax != null))
                {
                    errorMessage = string.Format(Resources.AppSettingNumericRangeError, m_setting.ConfigMin, m_setting.ConfigMax);
                }
                else if (m_setting.ConfigMax != null)
                {
                    errorMessage = string.Format(Resources.AppSettingNumericMaxRangeError, m_setting.ConfigMax);
                }
                else
                {
                    errorMessage = string.Format(Resources.AppSettingNumericMinRangeError, m_setting.ConfigMin);
                }
            }
            else if (errorType == NumericErrorType.ErrorAboveAbsoluteMaxValue)
            {
                // The "#" format prints the limit with no decimal places.
                errorMessage = string.Format(Resources.AppSettingNumericMaxRangeError, m_absoluteMax.ToString("#"));
            }
            else if (errorType == NumericErrorType.ErrorBelowAbsoluteMinValue)
            {
                errorMessage = string.Format(Resources.AppSettingNumericMinRangeError, m_absoluteMin.ToString("#"));
            }

            m_errorValidations.AddError(nameof(StringValue), errorMessage, forceErrorPopup);
        }

        private void HideNumericError()
        {
            // Clear the binding
            m_errorValidations.RemoveErrors(nameof(StringValue));
        }

        private enum NumericErrorType
        {
            ErrorNotNumeric,
            ErrorOutsideConfigRange,
            ErrorBelowAbsoluteMinValue,
            ErrorAboveAbsoluteMaxValue
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);

            if (args is ErrorValidationsEventArgs eventArgs && eventArgs.IsFocused)
            {
                HasReceivedFocus?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
