/*
 * Draws a storage usage bar whose filled width and colour state follow a percentage from 0 to 100.
 * A change to the percentage reaches SetProgressBarColor and SetProgressBarWidth through a
 * property callback. A change to the control's width or to the warning flag reaches them through
 * OnPropertyChanged. Only that override stores ActualWidth into m_controlWidth, which
 * SetProgressBarWidth scales by the percentage.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Controls
{
    public partial class StorageSpaceProgressBar
    {
        /// <summary>
        /// Defaults to 0, which means an empty bar in the Normal state. Every change runs the
        /// callback that recolours and resizes the bar.
        /// </summary>
        public static readonly DependencyProperty StorageSpacePercentFullProperty = DependencyProperty.Register("StorageSpacePercentFull", typeof(double), typeof(StorageSpaceProgressBar),
            new PropertyMetadata(0d, OnStorageSpacePercentFullPropertyChanged));

        public static readonly DependencyProperty StorageTitleProperty = DependencyProperty.Register("StorageTitle", typeof(string), typeof(StorageSpaceProgressBar),
            new PropertyMetadata());

        public static readonly DependencyProperty StorageSpaceFreeProperty = DependencyProperty.Register("StorageSpaceFree", typeof(double), typeof(StorageSpaceProgressBar),
            new PropertyMetadata(0d));

        /// <summary>
        /// Defaults to true. Changing it re-runs the colour logic so the warning element's
        /// visibility follows at once.
        /// </summary>
        public static readonly DependencyProperty ShouldShowStorageFullWarningProperty = DependencyProperty.Register("ShouldShowStorageFullWarning", typeof(bool), typeof(StorageSpaceProgressBar),
            new PropertyMetadata(true));

        public static readonly DependencyProperty StorageWarningProperty = DependencyProperty.Register("StorageWarning", typeof(string), typeof(StorageSpaceProgressBar),
            new PropertyMetadata());

        /// <summary>
        /// Written by SetProgressBarColor from the percentage thresholds.
        /// </summary>
        public static readonly DependencyProperty ProgressStateProperty = DependencyProperty.Register("ProgressState", typeof(ProgressStatusState), typeof(StorageSpaceProgressBar),
            new PropertyMetadata(ProgressStatusState.Normal));

        /// <summary>
        /// Stays 0 until ActualWidth or ShouldShowStorageFullWarning changes, so a percentage set
        /// before layout yields a zero-width fill until then.
        /// </summary>
        private double m_controlWidth;

        public double StorageSpacePercentFull
        {
            get => (double) GetValue(StorageSpacePercentFullProperty);
            set => SetValue(StorageSpacePercentFullProperty, value);
        }

        public string StorageTitle
        {
            get => (string) GetValue(StorageTitleProperty);
            set => SetValue(StorageTitleProperty, value);
        }

        public double StorageSpaceFree
        {
            get => (double) GetValue(StorageSpaceFreeProperty);
            set => SetValue(StorageSpaceFreeProperty, value);
        }

        public bool ShouldShowStorageFullWarning
        {
            get => (bool) GetValue(ShouldShowStorageFullWarningProperty);
            set => SetValue(ShouldShowStorageFullWarningProperty, value);
        }

        public string StorageWarning
        {
            get => (string) GetValue(StorageWarningProperty);
            set => SetValue(StorageWarningProperty, value);
        }

        public ProgressStatusState ProgressState
        {
            get => (ProgressStatusState) GetValue(ProgressStateProperty);
            set => SetValue(ProgressStateProperty, value);
        }

        public StorageSpaceProgressBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores sources that are not this control and uses the incoming value directly.
        /// </summary>
        private static void OnStorageSpacePercentFullPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (!(source is StorageSpaceProgressBar control))
            {
                return;
            }

            var newValue = (double) e.NewValue;
            control.SetProgressBarColor(newValue);
            control.SetProgressBarWidth(newValue);
        }

        /// <summary>
        /// The width is captured here because the percentage callback does not read ActualWidth.
        /// Resizing therefore re-scales the fill against the new width.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == ActualWidthProperty || e.Property == ShouldShowStorageFullWarningProperty)
            {
                m_controlWidth = ActualWidth;
                SetProgressBarColor(StorageSpacePercentFull);
                SetProgressBarWidth(StorageSpacePercentFull);
            }

            // The base call runs for every property so that normal dependency-property handling
            // still happens.
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// At 90 or above the state is Alert, from 75 up to 90 it is Warning, and otherwise it is
        /// Normal. The warning element shows only at 75 or above when ShouldShowStorageFullWarning
        /// is true; for example, 80 gives Warning with the element visible.
        /// </summary>
        public void SetProgressBarColor(double value)
        {
            if (value >= 90)
            {
                ProgressState = ProgressStatusState.Alert;
                ui_StorageSpaceProgressBar_Warning.Visibility = ShouldShowStorageFullWarning ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value >= 75)
            {
                ProgressState = ProgressStatusState.Warning;
                ui_StorageSpaceProgressBar_Warning.Visibility = ShouldShowStorageFullWarning ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                ProgressState = ProgressStatusState.Normal;
                ui_StorageSpaceProgressBar_Warning.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The fill is proportional to the cached width; for example, a 400-wide control at 25
        /// gives 100. Negative or NaN results become 0.
        /// </summary>
        public void SetProgressBarWidth(double value)
        {
            var width = m_controlWidth * value / 100.0;
            ui_StorageSpaceProgressBar_Grid.Width = width > 0 ? width : 0;
        }
    }
}
