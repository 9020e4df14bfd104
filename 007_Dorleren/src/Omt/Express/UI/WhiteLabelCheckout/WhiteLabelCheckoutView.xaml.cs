/*
 * Code-behind for the checkout view that hosts a CefSharp browser. It replaces the browser's
 * context menu handler and exposes the browser's loading state as a bindable property.
 */
using CefSharp;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Interaction logic for WhiteLabelCheckoutView.xaml
    /// </summary>
    public partial class WhiteLabelCheckoutView : UserControl, INotifyPropertyChanged
    {
        public WhiteLabelCheckoutView()
        {
            this.InitializeComponent();
            this.webBrowser.MenuHandler = new Sso.EmptyContextMenuHandler();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBrowserLoading { get; set; }

        /// <summary>
        /// The auto-property raises no notification, so this handler raises PropertyChanged itself
        /// after each loading-state change.
        /// </summary>
        private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            this.IsBrowserLoading = e.IsLoading;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBrowserLoading"));
        }
    }
}
