/*
 * WPF user control whose only logic is loading its layout, defined in the paired XAML markup.
 */
using CefSharp;
using CefSharp.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
	/// <summary>
	/// Interaction logic for ConnectProfileView.xaml
	/// </summary>
	public partial class ConnectProfileView : UserControl
	{
		public ConnectProfileView()
		{
			// Builds the XAML-declared elements; they don't exist before this call.
			InitializeComponent();
		}
	}
}
