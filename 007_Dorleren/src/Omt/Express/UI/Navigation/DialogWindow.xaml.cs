using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;

namespace Dorleren.Omt.Express.UI.Navigation;

/// <summary>
///     A generic window that shows the dialog view model assigned as its data context.
///     A 'WLC' window can be resized down to a minimum size; any other window is a 'modal' of fixed size.
/// </summary>
public partial class DialogWindow
{
    private readonly ModalType _modalType;

    public DialogWindow(ModalType modalType)
    {
        _modalType = modalType;
        if (modalType == ModalType.WLC)
        {
            ResizeMode = ResizeMode.CanResize;
            MinHeight = 640;
            MinWidth = 900;
        }
        else
            ResizeMode = ResizeMode.NoResize;

        // Either the formatting or the UI culture being right-to-left flips the whole window.
        if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft || CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            FlowDirection = FlowDirection.RightToLeft;

        // Runs after ResizeMode and FlowDirection are set so the loaded XAML does not see defaults
        // first.
        InitializeComponent();
    }

    /// <summary>
    ///     A slight work around to the cefsharp rendering issues on lower end hardware
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
        // Only the resizable WLC kind renders in software; fixed modals keep hardware rendering.
        if (_modalType == ModalType.WLC)
            if (PresentationSource.FromVisual(this) is HwndSource presentationSource)
                presentationSource.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;

        base.OnSourceInitialized(e);
    }

    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The old view model is unhooked so a replaced data context cannot close this window.
        if (e.OldValue is ICloseable oldCloseable)
            oldCloseable.RequestClose -= DialogRequestClose;

        if (!(e.NewValue is ICloseable newCloseable))
            return;
        newCloseable.RequestClose += DialogRequestClose;
    }

    private void DialogRequestClose(object sender, RequestCloseEventArgs e)
    {
        // Only the first close request counts; setting DialogResult also closes the window, so
        // later requests are ignored.
        if (!DialogResult.HasValue)
            DialogResult = e.DialogResult;
    }

    private void Window_OnClose(object sender, CancelEventArgs e)
    {
        if (!(DataContext is ICloseableView viewModel))
            return;

        // Even when closing is cancelled, OnClose is still called.
        if (!viewModel.CanClose)
            e.Cancel = true;

        viewModel.OnClose();
    }
}
