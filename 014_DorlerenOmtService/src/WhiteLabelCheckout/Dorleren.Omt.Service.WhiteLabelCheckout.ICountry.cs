/*
 * Describes a country by locale and name, with a United States flag.
 */
namespace Dorleren.Omt.Service.WhiteLabelCheckout
{
    public interface ICountry
    {
        bool IsUnitedStatesLocale { get; }

        string Locale { get; }

        string Name { get; }
    }
}
