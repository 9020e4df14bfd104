/*
 * Draws a horizontal usage bar by scaling byte counts to the control's ActualWidth against
 * Capacity. Changing any long-valued property, or the control becoming visible, calls Draw. Draw
 * sizes the other-space, map-space and hover rectangles, and paints the map rectangle with
 * ErrorBrush when the combined total exceeds Capacity. The brush properties have no change
 * callback, so changing a brush alone does not redraw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorleren.Omt.Express.UI.Util
{
    public partial class SuperBar : UserControl
    {
        public SuperBar()
        {
            this.InitializeComponent();
        }

        public static readonly DependencyProperty CapacityProperty =
            DependencyProperty.Register("Capacity", typeof(long), typeof(SuperBar), new PropertyMetadata(OnPropertyChanged));

        public long Capacity
        {
            get { return (long)GetValue(CapacityProperty); }
            set { SetValue(CapacityProperty, value); }
        }

        public static readonly DependencyProperty NonMapUsedSpaceProperty =
            DependencyProperty.Register("NonMapUsedSpace", typeof(long), typeof(SuperBar), new PropertyMetadata(OnPropertyChanged));

        public long NonMapUsedSpace
        {
            get { return (long)GetValue(NonMapUsedSpaceProperty); }
            set { SetValue(NonMapUsedSpaceProperty, value); }
        }

        public static readonly DependencyProperty NonMapUsedSpaceBrushProperty =
            DependencyProperty.Register("NonMapUsedSpaceBrush", typeof(Brush), typeof(SuperBar));

        public Brush NonMapUsedSpaceBrush
        {
            get { return (Brush)GetValue(NonMapUsedSpaceBrushProperty); }
            set { SetValue(NonMapUsedSpaceBrushProperty, value); }
        }

        public static readonly DependencyProperty MapUsedSpaceProperty =
            DependencyProperty.Register("MapUsedSpace", typeof(long), typeof(SuperBar), new PropertyMetadata(OnPropertyChanged));

        public long MapUsedSpace
        {
            get { return (long)GetValue(MapUsedSpaceProperty); }
            set { SetValue(MapUsedSpaceProperty, value); }
        }

        public static readonly DependencyProperty MapUsedSpaceBrushProperty =
            DependencyProperty.Register("MapUsedSpaceBrush", typeof(Brush), typeof(SuperBar));
        public Brush MapUsedSpaceBrush
        {
            get { return (Brush)GetValue(MapUsedSpaceBrushProperty); }
            set { SetValue(MapUsedSpaceBrushProperty, value); }
        }

        public static readonly DependencyProperty ExistingMapSizesDeltaProperty =
            DependencyProperty.Register("ExistingMapSizesDelta", typeof(long), typeof(SuperBar), new PropertyMetadata(OnPropertyChanged));

        public long ExistingMapSizesDelta
        {
            get { return (long)GetValue(ExistingMapSizesDeltaProperty); }
            set { SetValue(ExistingMapSizesDeltaProperty, value); }
        }

        public static readonly DependencyProperty HoverDeltaProperty =
            DependencyProperty.Register("HoverDelta", typeof(long), typeof(SuperBar), new PropertyMetadata(OnPropertyChanged));

        public long HoverDelta
        {
            get { return (long)GetValue(HoverDeltaProperty); }
            set { SetValue(HoverDeltaProperty, value); }
        }

        public static readonly DependencyProperty HoverDeltaBrushProperty =
            DependencyProperty.Register("HoverDeltaBrush", typeof(Brush), typeof(SuperBar));

        public Brush HoverDeltaBrush
        {
            get { return (Brush)GetValue(HoverDeltaBrushProperty); }
            set { SetValue(HoverDeltaBrushProperty, value); }
        }

        public static readonly DependencyProperty ErrorBrushProperty =
            DependencyProperty.Register("ErrorBrush", typeof(Brush), typeof(SuperBar));

        public Brush ErrorBrush
        {
            get { return (Brush)GetValue(ErrorBrushProperty); }
            set { SetValue(ErrorBrushProperty, value); }
        }
        
        /// <summary>
        /// Only SuperBar properties register this callback, so the cast always holds.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SuperBar)d).Draw();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ActualWidth is zero until layout, so widths computed while hidden collapse.
            // Redrawing when the control turns visible uses the real width.
            if ((bool)e.NewValue)
            {
                this.Draw();
            }
        }

        private void Draw()
        {
            // Capacity is the divisor in GetWidth. A zero or negative value leaves the rectangles
            // at their previous widths instead of dividing by it.
            if (Capacity <= 0)
            {
                return;
            }

            this.OtherSpaceRect.Width = this.GetWidth(this.NonMapUsedSpace);
            
            // A non-negative hover delta is drawn as its own segment. A negative one is taken out
            // of the map segment, and the hover rectangle shows the removed amount. For example,
            // Capacity 100, ActualWidth 200, MapUsedSpace 40, ExistingMapSizesDelta 0 and
            // HoverDelta -10 give MapSpaceRect 60 and HoverRect 20.
            if (this.HoverDelta >= 0)
            {
                this.MapSpaceRect.Width = this.GetWidth(this.MapUsedSpace + this.ExistingMapSizesDelta);
                this.HoverRect.Width = this.GetWidth(this.HoverDelta);
            }
            else
            {
                this.MapSpaceRect.Width = this.GetWidth(this.MapUsedSpace + this.ExistingMapSizesDelta + this.HoverDelta);
                this.HoverRect.Width = this.GetWidth(-this.HoverDelta);
            }

            // The sum includes both deltas. For example, NonMapUsedSpace 30, MapUsedSpace 40,
            // ExistingMapSizesDelta 0 and HoverDelta 40 total 110, which is over a Capacity of
            // 100, so the map segment turns ErrorBrush.
            if (this.NonMapUsedSpace + this.MapUsedSpace + this.ExistingMapSizesDelta + this.HoverDelta > this.Capacity)
            {
                this.MapSpaceRect.Fill = ErrorBrush;
            }
            else
            {
                this.MapSpaceRect.Fill = this.MapUsedSpaceBrush;
            }
        }
        /// <summary>
        /// Because bytes is a double, the long values are divided in floating point instead of
        /// being truncated by integer division. Negative results clamp to zero width.
        /// </summary>
        private double GetWidth(double bytes)
        {
            return Math.Max(0, bytes / this.Capacity * this.ActualWidth);
        }
    }
}
