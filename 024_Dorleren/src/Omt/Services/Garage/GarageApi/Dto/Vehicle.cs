/*
 * A vehicle data contract with no members of its own; only inherited Content members are
 * serialized.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts;
using Newtonsoft.Json;

namespace Dorleren.Omt.Services.Garage.GarageApi.Dto
{
    [DataContract(IsReference = true)]
    public class Vehicle : Content, IVehicle, IContent
    {
    }
}
