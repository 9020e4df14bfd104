using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Services.Garage.GarageApi.Dto;

namespace Networking.Omt
{
    /// <summary>
    /// The garage's content: the vehicles and voices a device can take, and the collections that bundle them.
    /// </summary>
    public interface IGarageService
    {
        Task<List<Collection>> GetCollectionsAsync();

        Task<List<Vehicle>> GetVehiclesAsync();

        Task<List<Voice>> GetVoicesAsync();
    }

    public class GarageService : OmtClient, IGarageService
    {
        public GarageService(ClientInfo clientInfo)
            : base(clientInfo)
        {
        }

        public Task<List<Collection>> GetCollectionsAsync() => GetAsync<List<Collection>>("garage-service/collections");

        public Task<List<Vehicle>> GetVehiclesAsync() => GetAsync<List<Vehicle>>("garage-service/vehicles");

        public Task<List<Voice>> GetVoicesAsync() => GetAsync<List<Voice>>("garage-service/voices");
    }
}
