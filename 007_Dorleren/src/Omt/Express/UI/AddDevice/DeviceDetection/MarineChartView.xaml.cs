namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for MarineChartView.xaml
    /// </summary>
    public partial class MarineChartView
    {
        /// <summary>
        /// Code-behind only loads the XAML layout.
        /// </summary>
        public MarineChartView()
        {
            InitializeComponent();
        }
    }
}
