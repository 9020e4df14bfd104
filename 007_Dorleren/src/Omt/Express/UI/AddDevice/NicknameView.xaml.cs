using CefSharp;
using CefSharp.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
	/// <summary>
	/// Interaction logic for NicknameView.xaml
	/// </summary>
	public partial class NicknameView : UserControl
	{
		/// <summary>
		/// Has no code of its own; the Next button and other elements come from NicknameView.xaml
		/// through InitializeComponent.
		/// </summary>
		public NicknameView()
		{
			InitializeComponent();
		}
	}
}
