/*
 * WPF items control for a stepped progress display. It has Progress and Count dependency
 * properties and takes its default style from its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.Wizard.Progress
{
    public class StepProgressBar : ItemsControl
    {
        public static DependencyProperty ProgressProperty;
        public static DependencyProperty CountProperty;

        public int Progress
        {
            get => (int)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public int Count
        {
            get => (int)GetValue(CountProperty);
            set => SetValue(CountProperty, value);
        }

        /// <summary>
        /// Clamps Progress to the range 0 to 100 before it is stored, so 130 becomes 100 and -5
        /// becomes 0; Count has no such limit.
        /// </summary>
        private static object CoerceProgress(DependencyObject target, object value)
        {
            var val = (int)value;
            if (val < 0) val = 0;
            else if (val > 100) val = 100;
            return val;
        }

        static StepProgressBar()
        {
            ProgressProperty = DependencyProperty.Register("Progress", typeof(int),
                typeof(StepProgressBar),
                new FrameworkPropertyMetadata(0, null, CoerceProgress));

            CountProperty = DependencyProperty.Register("Count", typeof(int),
                typeof(StepProgressBar),
                new FrameworkPropertyMetadata(0, null));

            // Without this override the control would fall back to the ItemsControl style instead
            // of a style keyed to StepProgressBar.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StepProgressBar), new FrameworkPropertyMetadata(typeof(StepProgressBar)));
        }
    }
}
