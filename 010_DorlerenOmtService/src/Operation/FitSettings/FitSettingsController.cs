/*
 * Wraps the FIT settings read from a device; the list is stored as passed, not copied, and a null
 * list stays null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.FitSettings
{

    public class ReadFitSettingsResponse
    {
        private readonly List<FitSetting> m_settings; 

        public IEnumerable<FitSetting> Settings { get { return m_settings; } }

        public ReadFitSettingsResponse(List<FitSetting> settings)
        {
            m_settings = settings;
        }
    }

}
