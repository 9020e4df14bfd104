/*
 * Holds update-related request and response messages and UpdateKey, the identifier that ties an
 * update to its type. UpdateKey builds its Id string once in a constructor, with the type name as
 * a prefix. It bases equality and hashing on Id and type together, so keys work in sets and
 * dictionaries.
 */
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.Map;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Service.Update
{
    [DataContract]
    public class CompletedDownloadResponse
    {
        [DataMember(Order = 0, Name = "CompletedBytes")]
        private readonly long m_completedBytes;
        public long CompletedBytes { get { return m_completedBytes; } }

        public CompletedDownloadResponse(long bytes)
        {
            m_completedBytes = bytes;
        }
    }

    public class CompletedDownloadRequest
    {
        public DetailedMapUpdate Update { get; set; }
        public bool IncludeImages { get; set; }
    }

    public class SetCompletedGeminiUpdatesRequest
    {
        public IDevice Device { get; set; }
        public IEnumerable<GeminiMapSection> Sections { get; set; }
    }

    public class ClearCompletedUpdatesRequest
    {
        public IDevice Device { get; set; }
    }

    [DataContract]
    public class UpdateKey : IUpdateKey, IEquatable<UpdateKey>, IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Id")]
        private readonly string m_id;
        [DataMember(Order = 1, Name = "UpdateType")]
        private readonly UpdateType m_updateType;

        public string Id { get { return m_id; } }
        public UpdateType UpdateType { get { return m_updateType; } }

        #region Extra
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        /// <summary>
        /// A null product group becomes "--". For example, UpdateKey(UpdateType.LanguagePack, null,
        /// 3, 1) gives Id "LanguagePack.--.3.1", with the enum formatted by name.
        /// </summary>
        public UpdateKey(UpdateType updateType, string productGroup, int major, int minor)
        {
            productGroup = productGroup ?? "--";
            m_id = string.Format("{0}.{1}.{2}.{3}", updateType, productGroup, major, minor);
            m_updateType = updateType;
        }

        public UpdateKey(UpdateType updateType, string identifier)
        {
            m_id = string.Format("{0}.{1}", updateType, identifier);
            m_updateType = updateType;
        }

        public override bool Equals(object obj)
        {
            // The as-cast makes any object that is not an UpdateKey unequal, including other
            // IUpdateKey implementations.
            return obj != null && Equals(obj as UpdateKey);
        }

        public bool Equals(UpdateKey other)
        {
            if (other == null)
            {
                return false;
            }

            return other.Id == Id && other.UpdateType == UpdateType;
        }

        public override int GetHashCode()
        {
            // Uses the same two values as Equals, so equal keys hash alike. Id must be non-null
            // here.
            return 31 * Id.GetHashCode() + UpdateType.GetHashCode();
        }

        public override string ToString()
        {
            // The type appears twice, as in "LanguagePack_LanguagePack.DE.3", because Id already
            // starts with it.
            return string.Format("{0}_{1}", UpdateType, Id);
        }
    }
}
