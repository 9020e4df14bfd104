/*
 * Serializable record of a custom audio file's path and friendly name. Both values are set once
 * and checked as non-blank in the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.UI.Hunting
{
    [DataContract]
    public class CustomAudioFile
    {
        /// <summary>
        /// Data contract serialization writes these private readonly fields under the property
        /// names, path first. DataContractSerializer does not run the constructor when
        /// deserializing, so its checks do not apply to loaded data.
        /// </summary>
        [DataMember(Name = nameof(FilePath), Order = 0)]
        private readonly string m_filePath;
        [DataMember(Name = nameof(FriendlyName), Order = 1)]
        private readonly string m_friendlyName;

        public string FilePath => m_filePath;
        public string FriendlyName => m_friendlyName;

        public CustomAudioFile(string filePath, string friendlyName)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("filePath can not be empty");
            }

            if (string.IsNullOrWhiteSpace(friendlyName))
            {
                throw new ArgumentException("friendlyName can not be empty");
            }

            m_filePath = filePath;
            m_friendlyName = friendlyName;
        }
    }
}
