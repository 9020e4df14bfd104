using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Garage;
using Dorleren.Omt.Service.Update.Garage;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Store.Vehicles
{
    /// <summary>
    /// One vehicle, voice or bundle of the garage, with whether the device holds it; installs it
    /// through the service's garage install and deletes its file from the device.
    /// </summary>
    public class GarageItemViewModel : ViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly IOperationService m_operationService;
        private bool m_isInstalled;

        public GarageItemViewModel(IGarageUpdate update, bool isInstalled, IClientDevice device, IOperationService operationService)
        {
            Update = update ?? throw new ArgumentNullException(nameof(update));
            m_isInstalled = isInstalled;
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
        }

        public IGarageUpdate Update { get; }

        public string Title => Update.DisplayName;

        public string Description => Update.Description;

        public Uri ImageUrl => Update.ImageUrl;

        public GarageContentType Type => Update.ContentType;

        /// <summary>
        /// Whether the device holds the item; set again when it or a related item is installed
        /// or deleted.
        /// </summary>
        public bool IsInstalled
        {
            get => m_isInstalled;
            set => Set(() => IsInstalled, ref m_isInstalled, value);
        }

        public async Task InstallItemAsync(CancellationToken token)
        {
            var response = m_operationService.StartInstallGarageAsync(new InstallGarageRequest { Device = m_device.Device, Update = Update });
            await m_operationService.WhenCompleteAsync(new OperationsRequest(response.Token));
            IsInstalled = true;
        }

        /// <summary>
        /// Deletes the file where the garage install writes it: the item's data type folder on the
        /// device and the file name of its download.
        /// </summary>
        public async Task DeleteItemAsync(CancellationToken token)
        {
            var dataType = m_device.Device.DataTypes[Update.DataTypeName].First(x => x.FilePath != null);
            var filePath = Path.Combine(dataType.FilePath, Path.GetFileName(Update.DeliverablePathAndQuery.ToString()));
            var response = m_operationService.StartDeleteFileAsync(new DeleteFileRequest { Device = m_device.Device, FilePath = filePath });
            await m_operationService.WhenCompleteAsync(new OperationsRequest(response.Token));
            IsInstalled = false;
        }
    }
}
