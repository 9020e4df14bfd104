using System;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.MarineAccountService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
    /// <summary>
    /// One category of the marine devices that the customer registered with the account.
    /// </summary>
    public class DeviceCategoryViewModel : ViewModelBase
    {
        public delegate DeviceCategoryViewModel Factory(RegisteredDeviceCategory category);

        public DeviceCategoryViewModel(RegisteredDeviceCategory category)
        {
            Category = category ?? throw new ArgumentNullException(nameof(category));
        }

        public RegisteredDeviceCategory Category { get; }
    }
}
