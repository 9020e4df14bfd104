/*
 * Attached properties that let a ProgressBar move its Value smoothly toward a target between 0 and
 * 1. Setting SmoothValue passes the target on to the private AnimatedValue unless that would move
 * it backwards. Each AnimatedValue change starts an animation of the bar's Value toward it. The
 * target only moves forward, except for a reset from 1 to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Dorleren.Omt.Express.UI.Controls
{
    public static class ProgressBarExtensions
    {
        public static readonly DependencyProperty SmoothValueProperty =
            DependencyProperty.RegisterAttached(
                name: "SmoothValue",
                propertyType: typeof(double),
                ownerType: typeof(ProgressBarExtensions),
                defaultMetadata: new PropertyMetadata(0.0, SmoothValuePropertyChanged),
                validateValueCallback: ValidateSmoothValue);

        private static readonly DependencyProperty AnimatedValueProperty =
            DependencyProperty.RegisterAttached(
                name: "AnimatedValue",
                propertyType: typeof(double),
                ownerType: typeof(ProgressBarExtensions),
                defaultMetadata: new PropertyMetadata(0.0, AnimatedValuePropertyChanged));

        private static readonly TimeSpan AnimationDuration = TimeSpan.FromSeconds(1);

        public static double GetSmoothValue(DependencyObject obj)
        {
            return (double)obj.GetValue(SmoothValueProperty);
        }

        public static void SetSmoothValue(DependencyObject obj, double value)
        {
            obj.SetValue(SmoothValueProperty, value);
        }

        private static double GetAnimatedValue(DependencyObject obj)
        {
            return (double)obj.GetValue(AnimatedValueProperty);
        }

        private static void SetAnimatedValue(DependencyObject obj, double value)
        {
            obj.SetValue(AnimatedValueProperty, value);
        }

        /// <summary>
        /// d must be a ProgressBar; the cast throws for any other element. Example: 0.3 to 0.6
        /// animates over one second, while 0 to 0.2, or any change to 0, jumps at once because the
        /// duration is zero. SnapshotAndReplace starts from the current animated Value, so a change
        /// in the middle of an animation continues from where the bar is.
        /// </summary>
        private static void AnimatedValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (double)e.NewValue;
            var oldValue = (double)e.OldValue;

            var animation = new DoubleAnimation(newValue, newValue == 0 || oldValue == 0
                ? TimeSpan.Zero
                : AnimationDuration);

            ((ProgressBar)d).BeginAnimation(ProgressBar.ValueProperty, animation, HandoffBehavior.SnapshotAndReplace);
        }

        //When SmoothValue is changed, set the AnimatedValue to the SmoothValue.
        //This will cause a new animation that will go from the CurrentValue to the SmoothValue.
        private static void SmoothValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var animatedValue = GetAnimatedValue((ProgressBar)d);
            var smoothValue = (double)e.NewValue;

            // Example: at 1, a new 0 resets the bar; at 0.5, a new 0 or 0.4 is ignored and the bar
            // stays put; at 0.5, a new 0.7 animates forward.
            if (animatedValue == 1 && smoothValue == 0)
            {
                SetAnimatedValue(d, smoothValue);
            }
            else if (animatedValue > smoothValue)
            {
                return;
            }
            else
            {
                SetAnimatedValue(d, smoothValue);
            }
        }

        private static bool ValidateSmoothValue(object value)
        {
            var smoothValue = (double)value;

            // Values outside 0 to 1 fail validation, so SetSmoothValue throws ArgumentException
            // for them.
            return smoothValue >= 0 && smoothValue <= 1.0;
        }
    }
}
