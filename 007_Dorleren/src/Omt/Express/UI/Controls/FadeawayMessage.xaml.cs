/*
 * Shows an image and text that hide themselves a set time after becoming visible. Changing
 * Visibility to Visible with a positive FadeawayDuration arms a one-shot System.Threading timer.
 * Its tick queues a change to Collapsed on the application dispatcher, and that change passes back
 * through OnPropertyChanged, which stops the timer. Visibility binds two-way by default, so a
 * bound source also sees the self-collapse.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorleren.Omt.Express.UI.Controls
{
    public partial class FadeawayMessage
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(
                nameof(ImageSource),
                typeof(ImageSource),
                typeof(FadeawayMessage),
                new PropertyMetadata(null));


        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(FadeawayMessage),
                new PropertyMetadata(null));


        /// <summary>
        /// No default value is given, so FadeawayDuration starts at TimeSpan.Zero and the message
        /// does not fade until a positive duration is set.
        /// </summary>
        public static readonly DependencyProperty FadeawayDurationProperty =
            DependencyProperty.Register(
                nameof(FadeawayDuration),
                typeof(TimeSpan),
                typeof(FadeawayMessage),
                new PropertyMetadata());

        private readonly Timer m_fadeawayTimer;

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TimeSpan FadeawayDuration
        {
            get => (TimeSpan)GetValue(FadeawayDurationProperty);
            set => SetValue(FadeawayDurationProperty, value);
        }

        static FadeawayMessage()
        {
            VisibilityProperty.OverrideMetadata(
                typeof(FadeawayMessage), new FrameworkPropertyMetadata(
                    Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        }

        public FadeawayMessage()
        {
            InitializeComponent();
            m_fadeawayTimer = new Timer(OnFadeawayTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == VisibilityProperty)
            {
                // A Visibility left at its default Visible never reaches this branch, so the
                // countdown starts only on a change to Visible. Example: with a 3 s duration,
                // setting Visible collapses the message about 3 s later; setting Hidden before
                // then stops the timer.
                if (((Visibility)e.NewValue == Visibility.Visible) && FadeawayDuration > TimeSpan.Zero)
                {
                    m_fadeawayTimer.Change(FadeawayDuration, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    m_fadeawayTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }

            base.OnPropertyChanged(e);
        }

        private void OnFadeawayTick(object state)
        {
            if (Application.Current != null)
            {
                // BeginInvoke queues the change without blocking the timer thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => Visibility = Visibility.Collapsed));
            }
        }
    }
}
