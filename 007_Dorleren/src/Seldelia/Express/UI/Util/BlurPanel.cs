/*
 * A user control with a bindable IsBlurred flag that loads its resources from a packed XAML
 * dictionary in the application assembly when it is constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    public class BlurPanel : UserControl
    {
        /// <summary>
        /// No metadata is given, so the flag defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsBlurredProperty = DependencyProperty.Register("IsBlurred", typeof(bool), typeof(BlurPanel));

        public bool IsBlurred
        {
            get { return (bool)GetValue(IsBlurredProperty); }
            set { SetValue(IsBlurredProperty, value); }
        }

        public BlurPanel()
        {
            Resources = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/UI/Util/BlurPanel.xaml")
            };
        }
    }
}
