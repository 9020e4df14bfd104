using System;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// One bought product in the purchased content tab that is not yet tied to this device, or an
    /// order still being processed (IsProcessing), which the tab activates once it arrives.
    /// </summary>
    public class UnassociatedPurchaseViewModel : ViewModelBase, IDlcItem
    {
        private bool m_isNew;

        public UnassociatedPurchaseViewModel(ProductDetails product)
            : this(product.PartNumber, Guid.Empty, product.Name, false, product.ProductType)
        {
        }

        public UnassociatedPurchaseViewModel(string productPartNumber, Guid customerGuid, string name, bool isProcessing, ProductType productType)
        {
            ProductPartNumber = productPartNumber ?? throw new ArgumentNullException(nameof(productPartNumber));
            CustomerGuid = customerGuid;
            Name = name;
            IsProcessing = isProcessing;
            ProductType = productType;
        }

        public string ProductPartNumber { get; }

        public Guid CustomerGuid { get; }

        public string Name { get; }

        public bool IsProcessing { get; }

        public ProductType ProductType { get; }

        public bool IsNew
        {
            get => m_isNew;
            set => Set(() => IsNew, ref m_isNew, value);
        }
    }
}
