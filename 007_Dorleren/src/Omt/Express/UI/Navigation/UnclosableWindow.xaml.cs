/*
 * Hosts dialog view models in a WPF window with the system menu, and with it the title-bar close
 * button, removed through Win32 styles. The window mirrors for right-to-left cultures and forces
 * software rendering for the WLC modal type. Closing is driven by the DataContext: a RequestClose
 * event sets DialogResult, and any other close is cancelled while the view model's CanClose is
 * false.
 */
using Dorleren.Omt.Express.UI.Navigation;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public partial class UnclosableWindow : Window
    {
        /// <summary>
        /// The window-style index and system-menu bit passed to GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;
        private readonly ModalType _modalType;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public UnclosableWindow(ModalType modalType)
        {
            _modalType = modalType;

            // Either the current culture or the UI culture being right-to-left flips the window.
            if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft || CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }

            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // OnSourceInitialized is the first point where the HwndSource exists, so the render
            // mode is set here.
            if (_modalType == ModalType.WLC)
            {
                if (PresentationSource.FromVisual(this) is HwndSource hwndSrc)
                {
                    hwndSrc.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
                }
            }

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Moves the RequestClose subscription from the old DataContext to the new one, so only the
        /// current view model can close the window.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DialogViewModelBase dialogViewModelBase)
            {
                dialogViewModelBase.RequestClose -= DialogRequestClose;
            }
            
            if (e.NewValue is not DialogViewModelBase newViewModel)
            {
                return;
            }

            newViewModel.RequestClose += DialogRequestClose;
        }

        private void DialogRequestClose(object sender, RequestCloseEventArgs e)
        {
            // Assigning DialogResult closes a window shown with ShowDialog. The null check ignores
            // a second request once a result is set.
            if (DialogResult == null)
            {
                DialogResult = e.DialogResult;
            }
        }

        private void UnclosableWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var hWnd = new WindowInteropHelper(this).Handle;
            // Clears only the system-menu bit and keeps the other style bits. This runs on Loaded
            // because the window handle exists by then.
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void Window_OnClose(object sender, CancelEventArgs e)
        {
            var viewModel = DataContext as DialogViewModelBase;

            // With no view model, or CanClose true, the close proceeds.
            if (viewModel?.CanClose == false)
            {
                e.Cancel = true;
            }
        }
    }
}
