/*
 * Nickname editing: a length limit, the previous and current nickname, and an asynchronous save
 * that reports validation error, error or success.
 */
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public enum SaveNicknameResponse
    {
        ValidationError,
        Error,
        Success
    }

    public interface INameEntryViewModel
    {
        int MaxLength { get; }
        string PreviousNickname { get; }
        string Nickname { get; set; }
        Task<SaveNicknameResponse> SaveNickname(bool isAddDeviceFlow = false);
    }
}
