using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    ///     Encapsulates the information needed to uniquely identify an update of a specific <see cref="UpdateType" />.
    /// </summary>
    [DataContract]
    public class UpdateKey : IUpdateKey, IEquatable<UpdateKey>, IExtensibleDataObject
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(Id))]
        private readonly string m_id;

        /// <summary>
        /// Gets the type.
        /// </summary>
        [DataMember(Order = 1, Name = nameof(UpdateType))]
        private readonly UpdateType m_updateType;

        /// <inheritdoc />
        public string Id => m_id;

        /// <inheritdoc />
        public UpdateType UpdateType => m_updateType;

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Initializes a <see cref="UpdateKey"/> instance.
        /// </summary>
        /// <param name="updateType">The update type.</param>
        /// <param name="productGroup">Product group for the product.</param>
        /// <param name="major">Product software major version.</param>
        /// <param name="minor">Product software minor version.</param>
        public UpdateKey(UpdateType updateType, string productGroup, int major, int minor)
        {
            // A null product group becomes "--", so the id stays four dot-separated parts, e.g.
            // Map.--.3.1.
            productGroup = productGroup ?? "--";
            m_id = $"{updateType}.{productGroup}.{major}.{minor}";
            m_updateType = updateType;
        }

        public UpdateKey(UpdateType updateType, string identifier)
        {
            // The id starts with the update type, so equal identifiers under different types give
            // different ids.
            m_id = $"{updateType}.{identifier}";
            m_updateType = updateType;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
            => Equals(obj as UpdateKey);

        /// <inheritdoc />
        public bool Equals(UpdateKey other)
        {
            if (other is null)
            {
                return false;
            }

            // The id already embeds the type, yet both are compared, so keys built from serialized
            // data with mismatched fields stay unequal.
            return other.Id == Id && other.UpdateType == UpdateType;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null Id, possible after deserialization, throws here.
            return (31 * Id.GetHashCode()) + UpdateType.GetHashCode();
        }

        public override string ToString()
        {
            // Unlike Id, this uses an underscore, so the type appears twice, e.g. Map_Map.--.3.1.
            return $"{UpdateType}_{Id}";
        }
    }
}
