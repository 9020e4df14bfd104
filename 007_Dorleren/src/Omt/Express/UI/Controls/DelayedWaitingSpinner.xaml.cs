/*
 * Shows a waiting spinner whose delay text appears only after the spinner has stayed visible for
 * DelayTime, which is five seconds by default. A System.Threading timer is created stopped. It is
 * armed as a one-shot when Visibility becomes Visible or when the control loads already visible.
 * Every Visibility change disarms it and hides the text. Its callback runs on a thread-pool
 * thread, so it moves to the application dispatcher before touching the text element.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Controls
{
    public partial class DelayedWaitingSpinner
    {
        public static readonly DependencyProperty SpinnerSizeProperty =
            DependencyProperty.Register(
                name: nameof(SpinnerSize),
                propertyType: typeof(SpinnerSize),
                ownerType: typeof(DelayedWaitingSpinner),
                typeMetadata: new PropertyMetadata(SpinnerSize.Normal));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                name: nameof(Text),
                propertyType: typeof(string),
                ownerType: typeof(DelayedWaitingSpinner),
                typeMetadata: new PropertyMetadata(null));

        public static readonly DependencyProperty DelayTimeProperty =
            DependencyProperty.Register(
                name: nameof(DelayTime),
                propertyType: typeof(TimeSpan),
                ownerType: typeof(DelayedWaitingSpinner),
                typeMetadata: new PropertyMetadata(TimeSpan.FromSeconds(5)));

        private readonly Timer m_delayedTextTimer;


        public SpinnerSize SpinnerSize
        {
            get { return (SpinnerSize)GetValue(SpinnerSizeProperty); }
            set { SetValue(SpinnerSizeProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TimeSpan DelayTime
        {
            get { return (TimeSpan)GetValue(DelayTimeProperty); }
            set { SetValue(DelayTimeProperty, value); }
        }

        public DelayedWaitingSpinner()
        {
            InitializeComponent();
            // Both due time and period are Infinite, so the timer does nothing until Change arms
            // it.
            m_delayedTextTimer = new Timer(OnDelayedTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == VisibilityProperty)
            {
                if (e.NewValue != e.OldValue)
                {
                    // Stopping the timer and hiding the text first means each show starts a fresh
                    // wait: hiding and showing again restarts the full DelayTime rather than
                    // continuing an earlier countdown.
                    m_delayedTextTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    ui_DelayedWaitingSpinner_DelayText.Visibility = Visibility.Hidden;
                    if ((Visibility) e.NewValue == Visibility.Visible)
                    {
                        // A period of InfiniteTimeSpan makes this a single tick after DelayTime.
                        m_delayedTextTimer.Change(DelayTime, Timeout.InfiniteTimeSpan);
                    }
                }
            }

            if (e.Property == DelayTimeProperty)
            {
                // Once the text is visible the delay has already passed, so a new DelayTime only
                // reschedules a tick that has not fired yet.
                if (e.NewValue != e.OldValue && ui_DelayedWaitingSpinner_DelayText.Visibility != Visibility.Visible)
                {
                    m_delayedTextTimer.Change((TimeSpan) e.NewValue, Timeout.InfiniteTimeSpan);
                }
            }

            base.OnPropertyChanged(e);
        }

        private void OnDelayedTimerTick(object state)
        {
            if (Application.Current != null)
            {
                // Invoke blocks the timer thread until the UI thread has shown the text; when
                // there is no current Application the tick is dropped.
                Application.Current.Dispatcher.Invoke(() =>
                {
                            ui_DelayedWaitingSpinner_DelayText.Visibility = Visibility.Visible;
                });
            }
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // A control that is Visible from the start gets no Visibility change, so its first
            // countdown has to be started here.
            if (Visibility == Visibility.Visible)
            {
                m_delayedTextTimer.Change(DelayTime, Timeout.InfiniteTimeSpan);
            }
        }
    }
}
