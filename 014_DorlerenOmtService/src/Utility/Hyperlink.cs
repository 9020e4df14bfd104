using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// Represents a hyperlink.
    /// </summary>
    [DataContract]
    public class Hyperlink : IHyperlink
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(Description))]
        private readonly string m_description;

        /// <summary>
        /// Gets the URL.
        /// </summary>
        [DataMember(Order = 1, Name = nameof(Url))]
        private readonly Uri m_url;

        /// <inheritdoc />
        public string Description => m_description;

        /// <inheritdoc />
        public Uri Url => m_url;

        /// <summary>
        /// Initializes a <see cref="Hyperlink"/> instance.
        /// </summary>
        /// <param name="description">The hyperlink description.</param>
        /// <param name="url">The target of the hyperlink.</param>
        public Hyperlink(string description, Uri url)
        {
            m_description = description;
            m_url = url;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash is 31 * (31 + hash of Description) + hash of Url; a null Description or Url
            // throws here.
            var hash = 1;

            hash = (31 * hash) + Description.GetHashCode();
            hash = (31 * hash) + Url.GetHashCode();

            return hash;
        }

        /// <inheritdoc />
        public bool Equals(Hyperlink other)
        {
            if (other is null)
            {
                return false;
            }

            // Urls compare with Uri equality, and two null pairs count as equal.
            return Description == other.Description && Url == other.Url;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
            => Equals(obj as Hyperlink);
    }
}
