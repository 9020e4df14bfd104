/*
 * Pairs a description with a URI as a serializable link whose equality and hash code depend on
 * both values.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Utility
{
    [DataContract]
    public class Hyperlink : IHyperlink
    {
        [DataMember(Order = 0, Name = "Description")]
        private readonly string m_description;

        [DataMember(Order = 1, Name = "Url")]
        private readonly Uri m_url;

        public string Description { get { return m_description; } }

        public Uri Url { get { return m_url; } }

        public Hyperlink(string description, Uri url)
        {
            m_description = description;
            m_url = url;
        }

        public override int GetHashCode()
        {
            int hash = 1;
            // Each step multiplies by 31 before adding, so the order of the two fields matters. A
            // null Description or Url throws here.
            hash = hash * 31 + Description.GetHashCode();
            hash = hash * 31 + Url.GetHashCode();
            return hash;
        }

        public bool Equals(Hyperlink other)
        {
            if (other == null)
            {
                return false;
            }

            return Description == other.Description && Url == other.Url;
        }

        public override bool Equals(object obj)
        {
            // Only Hyperlink instances can be equal; anything else returns false.
            return obj != null && Equals(obj as Hyperlink);
        }
    }
}
