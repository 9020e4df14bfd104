/*
 * Holds the merged settings from a read and exposes them only as an enumerable. The list is stored
 * as passed, not copied.
 */
using System.Collections.Generic;
using DeviceManagement.Fit;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    public class ReadFitSettingsResponse
    {
        private readonly List<FitSetting> m_settings;
        public IEnumerable<FitSetting> Settings => m_settings;

        public ReadFitSettingsResponse(List<FitSetting> settings)
        {
            m_settings = settings;
        }

    }
}
