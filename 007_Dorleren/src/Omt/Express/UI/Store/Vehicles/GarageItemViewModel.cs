using System;
using Dorleren.Omt.Service.Update.Garage;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Store.Vehicles
{
    /// <summary>
    /// One vehicle, voice or bundle of the garage, with whether the device holds it.
    /// </summary>
    public class GarageItemViewModel : ViewModelBase
    {
        private bool m_isInstalled;

        public GarageItemViewModel(IGarageUpdate update, bool isInstalled)
        {
            Update = update ?? throw new ArgumentNullException(nameof(update));
            m_isInstalled = isInstalled;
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
    }
}
