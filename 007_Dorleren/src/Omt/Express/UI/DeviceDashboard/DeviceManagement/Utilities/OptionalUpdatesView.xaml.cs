/*
 * Code-behind for the optional updates user control; its constructor only loads the markup-defined
 * layout through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight;
using Microsoft.ApplicationInsights;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities {
    /// <summary>
    /// Interaction logic for OptionalUpdatesView.xaml.
    /// </summary>
    public partial class OptionalUpdatesView : UserControl {
        public OptionalUpdatesView() {
            // Builds the elements declared in the matching XAML before the control is shown.
            InitializeComponent();
        }
    }
}
