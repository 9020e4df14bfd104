/*
 * Pairs a server embedded-unlock record with the local download key.
 */
namespace Dorleren.Omt.Service.Operation.Dlc
{
    public class EmbeddedUnlock
    {
        public Networking.Omt.Dto.Common.EmbeddedUnlock EmbeddedUnlockInfo { get; set; }
        public string Key { get; set; }
    }
}
