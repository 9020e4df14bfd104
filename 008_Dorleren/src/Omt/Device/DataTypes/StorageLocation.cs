/*
 * Where a file is stored: internal memory is 0, SD card 1 and media 2.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public enum StorageLocation
    {
        Internal = 0,
        Sd,
        Media
    }
}
