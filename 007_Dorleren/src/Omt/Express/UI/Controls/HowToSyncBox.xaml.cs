/*
 * Code-behind for a XAML control that adds only a bindable Device dependency property of type
 * IDetailedDevice, which is null until it is set.
 */
using System.Windows;
using System.Windows.Controls;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.Controls
{
    public partial class HowToSyncBox
    {
        public static readonly DependencyProperty DeviceProperty =
            DependencyProperty.Register(
                nameof(Device),
                typeof(IDetailedDevice),
                typeof(HowToSyncBox),
                new PropertyMetadata());

        public IDetailedDevice Device
        {
            get => (IDetailedDevice)GetValue(DeviceProperty);
            set => SetValue(DeviceProperty, value);
        }

        public HowToSyncBox()
        {
            InitializeComponent();
        }
    }
}
