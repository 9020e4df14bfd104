/*
 * A settings menu field that wraps a FitMenuField with a value, an enabled flag and a description
 * indicator, and converts itself into a FitSetting.
 */
using System.ComponentModel;
using DeviceManagement.Fit;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    public interface ISettingsMenuField : INotifyPropertyChanged
    {
        FitMenuField Field { get; }
        object Value { get; }
        bool IsEnabled { get; set; }
        string DescriptionIndicator { get; }
        FitSetting AsFitSetting();
    }
}
