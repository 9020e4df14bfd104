/*
 * Close request carrying the dialog result: true for accept, false for cancel.
 */
using System;
namespace Dorleren.Omt.Express.UI.Navigation;

public class RequestCloseEventArgs : EventArgs
{
    private readonly bool m_dialogResult;

    public RequestCloseEventArgs(bool dialogResult) => m_dialogResult = dialogResult;

    public bool DialogResult => m_dialogResult;
}
