/*
 * Picks a device nickname that no other unit uses, adding a numeric suffix when the requested one
 * is taken.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Dorleren.Omt.Express.Repositories;

namespace Dorleren.Omt.Express.UI.Util
{
    public class NicknameUtil
    {
        private readonly IDeviceRepository m_deviceRepository;

        public NicknameUtil(IDeviceRepository deviceRepository)
        {
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<string> FindUnusedNickname(string nickname, uint unitId)
        {
            var devices = await m_deviceRepository.GetAllDevicesAsync();
            if (devices.Any((x) => x.FriendlyName == nickname && x.UnitId != unitId))
            {
                // An existing " - N" suffix is stripped first. If another unit holds "Truck - 3",
                // the loop tries "Truck", then "Truck - 1", "Truck - 2" and so on. Devices with
                // the caller's unitId are ignored, so a unit keeps its own name.
                string nicknameBase = Regex.Replace(nickname, " - [0-9]+$", "");
                string potentialNickname = nicknameBase;
                int i = 0;
                while (devices.Any(x => x.FriendlyName == potentialNickname && x.UnitId != unitId))
                {
                    potentialNickname = nicknameBase + $" - {++i}";
                }

                return potentialNickname;
            }

            return nickname;
        }
    }
}
