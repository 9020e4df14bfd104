namespace Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts
{
    // The contracts that the Garage DTOs implement; callers use the DTO classes themselves.
    public interface IContent
    {
    }

    public interface ICollection : IContent
    {
    }

    public interface IVehicle : IContent
    {
    }

    public interface IDashboard : IContent
    {
    }

    public interface IVoice : IContent
    {
    }

    public interface ITranslation
    {
    }
}
