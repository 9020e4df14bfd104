/*
 * Immutable record linking a FitDataType value to its FIT name and TCX name;
 * DeviceExtensions.SupportsTrueUp reads FitName from a Constants.FitDataTypes entry to match a
 * device data type key.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public class FitDataTypeEntry
    {
        private readonly FitDataType m_fitType;
        private readonly string m_fitName;
        private readonly string m_tcxName;

        public FitDataType FitType
        {
            get { return m_fitType; }
        }

        public string FitName
        {
            get { return m_fitName; }
        }

        public string TcxName
        {
            get { return m_tcxName; }
        }

        public FitDataTypeEntry(FitDataType type, string fitName, string tcxName )
        {
            m_fitType = type;
            m_fitName = fitName;
            m_tcxName = tcxName;
        }
    }
}
