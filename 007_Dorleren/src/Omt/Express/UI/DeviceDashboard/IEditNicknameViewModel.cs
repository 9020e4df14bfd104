/*
 * Defines the bindable surface of a nickname editor: read-only display values and state, one
 * writable nickname field, and commands that save or cancel the edit.
 */
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Autofac;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public interface IEditNicknameViewModel
    {
        string HeaderTitle { get; }
        int MaxLengthValue { get; }
        /// <summary>
        /// This is the only member with a setter, so it is the one place a bound view can write the
        /// user's input.
        /// </summary>
        string NicknameField { get; set; }
        bool HasSpinner { get; }
        IAsyncCommand SaveCommand { get; }
        RelayCommand CancelCommand { get; }
    }
}
