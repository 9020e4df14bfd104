/*
 * A reusable discount-code input that hands validation to a bound ValidateCommand and exposes its
 * progress through IsValidatingCode, IsDiscountCodeValid and HasDiscountCode. Applying a code runs
 * ValidateCommand with a one-element list and uses its bool Result both as validity and as whether
 * a code is held. Removing a code runs ValidateCommand with an empty list and clears the text box
 * only when Result is true. ResetCommand lets an owner clear the entry locally, without calling
 * the validator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Adapters;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Interaction logic for DiscountCodeEntry.xaml
    /// </summary>
    public partial class DiscountCodeEntry : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ValidateCommandProperty = DependencyProperty.Register(
            nameof(ValidateCommand), typeof(AsyncCommand<IEnumerable<string>, bool>), typeof(DiscountCodeEntry));

        /// <summary>
        /// A metadata default is one object shared by every instance, so it cannot hold a
        /// particular instance's Reset. The marker type signals that no instance command is set,
        /// and the change callback replaces any such value with a command bound to that instance.
        /// </summary>
        public static readonly DependencyProperty ResetCommandProperty = DependencyProperty.Register(
            nameof(ResetCommand), typeof(ICommand), typeof(DiscountCodeEntry), new PropertyMetadata(
                new DefaultValueMarker(), OnResetCommandChanged));

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            nameof(Label), typeof(string), typeof(DiscountCodeEntry));

        public static readonly DependencyProperty ActionLabelProperty = DependencyProperty.Register(
            nameof(ActionLabel), typeof(string), typeof(DiscountCodeEntry));

        /// <summary>
        /// Nullable, but this class only sets it to true or false; true is the neutral state shown
        /// while a code is typed or checked.
        /// </summary>
        private bool? m_isDiscountCodeValid;
        private bool m_isValidatingCode;
        private bool m_hasDiscountCode;

        private static void OnResetCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entry = d as DiscountCodeEntry; //wont be null
            if (e.NewValue is DefaultValueMarker)
            {
                entry.SetValue(ResetCommandProperty, new RelayCommand(entry.Reset));
            }
        }

        public AsyncCommand<IEnumerable<string>, bool> ValidateCommand
        {
            get => (AsyncCommand<IEnumerable<string>, bool>)GetValue(ValidateCommandProperty);
            set => SetValue(ValidateCommandProperty, value);
        }

        public ICommand ResetCommand
        {
            get => (RelayCommand)GetValue(ResetCommandProperty);
            set => SetValue(ResetCommandProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string ActionLabel
        {
            get => (string)GetValue(ActionLabelProperty);
            set => SetValue(ActionLabelProperty, value);
        }

        public bool? IsDiscountCodeValid
        {
            get => m_isDiscountCodeValid;
            private set
            {
                m_isDiscountCodeValid = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDiscountCodeValid)));
            }
        }

        public bool HasDiscountCode
        {
            get => m_hasDiscountCode;
            private set
            {
                m_hasDiscountCode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasDiscountCode)));
            }
        }

        public bool IsValidatingCode
        {
            get => m_isValidatingCode;
            private set
            {
                m_isValidatingCode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValidatingCode)));
            }
        }

        public IAsyncCommand<string> ApplyDiscountCodeCommand { get; }

        public ICommand RemoveDiscountCodeCommand { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public DiscountCodeEntry()
        {
            InitializeComponent();

            ApplyDiscountCodeCommand = new AsyncCommand<string>(ApplyDiscountCodeAsync);
            RemoveDiscountCodeCommand = new AsyncCommand(RemoveDiscountCodeAsync);
            // Gives each instance a working reset command even when no owner binds ResetCommand.
            ResetCommand = new RelayCommand(Reset);
        }

        private async Task ApplyDiscountCodeAsync(string discountCode, CancellationToken token)
        {
            // A missing validator or blank or whitespace input is ignored and leaves all state
            // unchanged.
            if (ValidateCommand is null || string.IsNullOrWhiteSpace(discountCode))
            {
                return;
            }

            IsValidatingCode = true;
            // Set to true before validating, so an earlier invalid-code indication hides while the
            // new code is checked.
            IsDiscountCodeValid = true;

            // For a code such as SAVE10, a true Result sets both HasDiscountCode and
            // IsDiscountCodeValid to true. A false Result sets both to false, so a rejected code
            // also clears a previously held one.
            await ValidateCommand.ExecuteAsync(new List<string> { discountCode });
            HasDiscountCode = ValidateCommand.Result;
            IsDiscountCodeValid = ValidateCommand.Result;

            // Not reached if ExecuteAsync throws, in which case IsValidatingCode stays true.
            IsValidatingCode = false;
        }

        private async Task RemoveDiscountCodeAsync(CancellationToken token)
        {
            if (ValidateCommand is null)
            {
                return;
            }

            IsDiscountCodeValid = true;
            IsValidatingCode = true;

            // An empty list asks the validator to apply no codes. A true Result clears the text
            // box and HasDiscountCode; a false Result leaves both as they were.
            await ValidateCommand.ExecuteAsync(Enumerable.Empty<string>());

            if (ValidateCommand.Result)
            {
                ui_DiscountCodeEntry_DiscountCodeTextBox.Text = string.Empty;
                HasDiscountCode = false;
            }

            IsValidatingCode = false;
        }

        private void OnDiscountCodeMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the field clears any invalid-code indication before the user edits.
            IsDiscountCodeValid = true;
        }

        private void Reset()
        {
            // Unlike removal, this only clears local state and never calls the validator.
            ui_DiscountCodeEntry_DiscountCodeTextBox.Text = string.Empty;
            IsDiscountCodeValid = true;
            HasDiscountCode = false;
        }

        /// <summary>
        /// Only its type matters: OnResetCommandChanged checks for it, and its empty action does
        /// nothing.
        /// </summary>
        private class DefaultValueMarker : RelayCommand
        {
            public DefaultValueMarker() : base(() => { }) { }
        }
    }
}
