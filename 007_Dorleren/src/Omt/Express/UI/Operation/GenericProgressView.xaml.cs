/*
 * Holds the code-behind for a generic progress view and a bindable model. The model has four
 * progress values, and each raises a change notification when it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Operation
{
    /// <summary>
    ///     Interaction logic for GenericProgressView.xaml
    /// </summary>
    public partial class GenericProgressView
    {
        public GenericProgressView()
        {
            InitializeComponent();
        }
    }

    public class GenericProgressViewModel : ObservableObject
    {
        /// <summary>
        /// Percent and remaining time can be null, while both rates start at 0.
        /// </summary>
        private double? _progressPct;
        private TimeSpan? _timeRemaining;
        private double _downloadRate = 0;
        private double _transferRate = 0;

        public double? PercentComplete
        {
            get => _progressPct;
            
            // Set raises change notification for the named property only when the value differs,
            // so repeating a value causes no rebinding.
            set => Set(nameof(PercentComplete), ref _progressPct, value);
        }

        public TimeSpan? TimeRemaining
        {
            get => _timeRemaining;

            set => Set(nameof(TimeRemaining), ref _timeRemaining, value);
        }

        public double DownloadRate
        {
            get => _downloadRate;

            set => Set(nameof(DownloadRate), ref _downloadRate, value);
        }

        public double TransferRate
        {
            get => _transferRate;

            set => Set(nameof(TransferRate), ref _transferRate, value);
        }
    }
}
