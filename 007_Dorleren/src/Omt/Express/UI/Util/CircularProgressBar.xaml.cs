using System;
using System.Windows;
using System.Windows.Media;

namespace Dorleren.Omt.Express.UI.Util
{
    public partial class CircularProgressBar
    {
        #region Radius Property

        /// <summary>
        /// StrokeThickness has no change callback, so changing it alone does not re-render the arc;
        /// it takes effect on the next Radius, Angle or StartOffset change.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(CircularProgressBar), new PropertyMetadata(5.0));

        /// <summary>
        /// The default brush instance is shared by every control that does not set its own
        /// SegmentColor.
        /// </summary>
        public static readonly DependencyProperty SegmentColorProperty =
            DependencyProperty.Register("SegmentColor", typeof(Brush), typeof(CircularProgressBar),
                new PropertyMetadata(new SolidColorBrush(Colors.Red)));

        /// <summary>
        /// Radius, Angle and StartOffset re-render the arc whenever they change.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(CircularProgressBar),
                new PropertyMetadata(60.0, OnPropertyChanged));

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(CircularProgressBar),
                new PropertyMetadata(120.0, OnPropertyChanged));

        public static readonly DependencyProperty StartOffsetProperty =
            DependencyProperty.Register("StartOffset", typeof(double), typeof(CircularProgressBar),
                new PropertyMetadata(0.0, OnPropertyChanged));

        /// <summary>
        /// Gets or sets the radius for this instance.
        /// </summary>
        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        #endregion

        /// <summary>
        /// Gets or sets the color for this instance.
        /// </summary>
        public Brush SegmentColor
        {
            get { return (Brush)GetValue(SegmentColorProperty); }
            set { SetValue(SegmentColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the StrokeThickness of the arc edge.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Angle of the arc in degrees.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start offset of this instance.
        /// </summary>
        public double StartOffset
        {
            get { return (double)GetValue(StartOffsetProperty); }
            set { SetValue(StartOffsetProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CircularProgressBar"/> class.
        /// </summary>
        public CircularProgressBar()
        {
            InitializeComponent();
            // Renders once with the default values, because property callbacks do not fire for
            // defaults.
            RenderArc();
        }

        /// <summary>
        /// Computes the cartesian coordinate.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Point.</returns>
        private static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            var angleRad = (Math.PI / 180.0) * (angle - (90));

            // Subtracting 90 degrees moves zero to the top. Screen Y grows downward, so increasing
            // angles run clockwise, which matches the arc's Clockwise sweep.
            var x = radius * Math.Cos(angleRad);
            var y = radius * Math.Sin(angleRad);

            return new Point(x, y);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as CircularProgressBar)?.RenderArc();
        }

        /// <summary>
        /// Renders the arc.
        /// </summary>
        private void RenderArc()
        {
            // Radius is halved and then half the stroke is added. For example, Radius 60 and
            // stroke 5 give 32.5.
            var outerRadius = (Radius / 2.0) + (StrokeThickness / 2.0);

            var p0 = ComputeCartesianCoordinate(StartOffset, outerRadius);
            // Shifts the point from being centred on the origin into the path's positive space.
            // The centre lands at (outerRadius, outerRadius).
            p0.X += outerRadius;
            p0.Y += outerRadius;

            var p1 = ComputeCartesianCoordinate(Angle + StartOffset, outerRadius);
            p1.X += outerRadius;
            p1.Y += outerRadius;

            // setting to a fixed size of the parent control
            pathRoot.Width = outerRadius * 2 + StrokeThickness;
            // Sized with an extra stroke width, so an outer radius of 32.5 and a stroke of 5 give
            // 70.
            pathRoot.Height = outerRadius * 2 + StrokeThickness;
            pathRoot.Margin = new Thickness(StrokeThickness, StrokeThickness, 0, 0);

            pathFigure.StartPoint = p0;
            // When the start and end points are almost the same, as at Angle 0 or 360, the arc
            // would draw nothing. Nudging the end point keeps a visible arc, which becomes a
            // nearly full circle when IsLargeArc is set.
            if (Math.Abs(p0.X - p1.X) < 1.0 && Math.Abs(p0.Y - p1.Y) < 1.0)
            {
                p1.X -= .001;
            }
            arcSegment.Point = p1;
            arcSegment.Size = new Size(outerRadius, outerRadius);
            // Arcs over 180 degrees must take the long way round between the two points.
            arcSegment.IsLargeArc = Angle > 180.0;
        }
    }
}
