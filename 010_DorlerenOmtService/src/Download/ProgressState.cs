using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Specifies the states of a progress.
    /// </summary>
    public enum ProgressState
    {
        /// <summary>
        /// Progress is not started.
        /// </summary>
        [EnumMember]
        NotStarted,

        /// <summary>
        /// Progress is working.
        /// </summary>
        [EnumMember]
        Working
    }
}
