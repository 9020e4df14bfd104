using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents an individual unit of chart content.
    /// Combines a certain license key (<see cref="UpdateKey"/>), <see cref="IContentDeliverable"/>, and
    /// any <see cref="ChartAddition"/>s (i.e. supplemental chart packages contained within this <see cref="IContentDeliverable"/>.)
    /// </summary>
    public class ChartImage : ILicensed
    {
        /// <summary>
        /// The key, part number and deliverable are required; the constructor rejects a null key or
        /// deliverable and a blank part number, so after construction none of these three is
        /// missing.
        /// </summary>
        private readonly IUpdateKey m_updateKey;
        private readonly IContentDeliverable m_deliverable;
        private readonly List<ChartAddition> m_additions;
        private readonly string m_partNumber;
        private readonly List<Uri> m_eulas;
        private readonly Uri m_previewUrl;

        public IUpdateKey UpdateKey
        {
            get { return m_updateKey; }
        }

        public string PartNumber
        {
            get { return m_partNumber; }
        }

        public IContentDeliverable Deliverable
        {
            get { return m_deliverable; }
        }

        public IReadOnlyList<ChartAddition> Additions
        {
            // Wraps the list in a new read-only view on each call, so callers cannot add or remove
            // additions.
            get { return m_additions.AsReadOnly(); }
        }

        public Uri PreviewUrl
        {
            get { return m_previewUrl; }
        }

        public IReadOnlyList<Uri> EulaUrls
        {
            get { return m_eulas; }
        }

        /// <summary>
        /// Creates and returns a new instance of <see cref="ChartImage"/> class.
        /// </summary>
        /// <param name="updateKey">The unique identifier of the content.</param>
        /// <param name="partNumber">Unique Dorleren part number. This could be either the chart number or the part number.</param>
        /// <param name="deliverable">Chart content information.</param>
        /// <param name="eulas">Collection of end-user license agreements urls.</param>
        /// <param name="preview">Preview image url.</param>
        /// <param name="additions">chart content additions.</param>
        /// <exception cref="ArgumentNullException"> updateKey, deliverable are null.</exception>
        /// <exception cref="ArgumentException"> partNumber is empty or white space.</exception>
        public ChartImage(IUpdateKey updateKey, string partNumber, IContentDeliverable deliverable, IEnumerable<Uri> eulas, Uri preview, IEnumerable<ChartAddition> additions)
        {
            if (updateKey == null)
            {
                throw new ArgumentNullException("updateKey");
            }

            if (string.IsNullOrWhiteSpace(partNumber))
            {
                throw new ArgumentException("partNumber can not be empty");
            }

            if (deliverable == null)
            {
                throw new ArgumentNullException("deliverable");
            }

            m_updateKey = updateKey;
            m_partNumber = partNumber;
            m_deliverable = deliverable;
            // A null additions or EULA sequence becomes an empty list, so Additions and EulaUrls
            // never return null. Both inputs are copied with ToList, so later changes to the
            // caller's sequence are not seen here.
            m_additions = additions != null ? additions.ToList() : new List<ChartAddition>();
            // The preview URL is optional and stays null when not given.
            m_previewUrl = preview;
            m_eulas = eulas != null ? eulas.ToList() : new List<Uri>();
        }
    }
}
