/*
 * Describes one condition that must be settled before a map update can continue, such as
 * inserting, confirming or replacing an SD card, confirming an internal install, removing files or
 * media, or picking a smaller region. Instances come only from the static Create methods, which
 * fill the fields their kind uses and leave the rest zero or empty. The fields are serialized as a
 * DataContract under fixed names and order, so renaming or reordering them changes the serialized
 * form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map
{
    [DataContract]
    public class Prerequisite
    {
        /// <summary>
        /// The Name values are the serialized names, so the m_ prefixes never reach the output.
        /// </summary>
        [DataMember(Order = 0, Name = "PrerequisiteType")]
        private readonly PrerequisiteType m_prerequisiteType;
        [DataMember(Order = 1, Name = "MinSize")]
        private readonly long m_minSize;
        [DataMember(Order = 2, Name = "MaxSize")]
        private readonly long m_maxSize;
        [DataMember(Order = 3, Name = "Locales")]
        private readonly List<Locale> m_locales;
        [DataMember(Order = 4, Name = "AvailableRegionPartNumbers")]
        private readonly List<string> m_availableRegionPartNumbers;
        [DataMember(Order = 5, Name = "Size")]
        private readonly long m_size;
        [DataMember(Order = 6, Name = "SizeToRemove")]
        private readonly long m_sizeToRemove;

        public PrerequisiteType PrerequisiteType => m_prerequisiteType;
        public long MinSize => m_minSize;
        public long MaxSize => m_maxSize;
        public long SizeToRemove => m_sizeToRemove;
        public long Size => m_size;
        /// <summary>
        /// Each read wraps the list in a new read-only view that callers cannot change.
        /// </summary>
        public IReadOnlyList<Locale> Locales => m_locales.AsReadOnly();
        public IReadOnlyList<string> AvailableRegions => m_availableRegionPartNumbers.AsReadOnly();

        /// <summary>
        /// Carries only the installable part numbers, and all sizes stay zero.
        /// </summary>
        public static Prerequisite CreateSmallerRegion(IEnumerable<string> installableSmallerRegionPartNumbers)
        {
            return new Prerequisite(PrerequisiteType.SmallerRegion, 0, 0, 0, 0, null, installableSmallerRegionPartNumbers);
        }

        /// <summary>
        /// minCapacity and maxCapacity become MinSize and MaxSize, and contentSize becomes Size; a
        /// null or empty region leaves the region list empty instead of adding a blank entry.
        /// </summary>
        public static Prerequisite CreateInsertSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.InsertSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateInvalidSdSize(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.InvalidSdSize, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        /// <summary>
        /// This method and CreateSdTooLarge also drop a whitespace-only region such as " ", which
        /// the IsNullOrEmpty factories would keep.
        /// </summary>
        public static Prerequisite CreateSdTooSmall(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrWhiteSpace(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.SdTooSmall, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateSdTooLarge(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrWhiteSpace(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.SdTooLarge, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateLockedSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.LockedSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        /// <summary>
        /// MinSize and MaxSize stay zero; only the content size and the region are carried.
        /// </summary>
        public static Prerequisite CreateConfirmInternal(long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.ConfirmInternal, 0, 0, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateConfirmSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            var regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
                regions.Add(region);

            return new Prerequisite(PrerequisiteType.ConfirmSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        /// <summary>
        /// Only the locales are kept; for example, three locales give a RemoveFiles entry with
        /// three Locales and zero for every size.
        /// </summary>
        public static Prerequisite CreateRemoveFiles(IEnumerable<Locale> locales)
        {
            return new Prerequisite(PrerequisiteType.RemoveFiles, 0, 0, 0, 0, locales, null);
        }

        /// <summary>
        /// spaceToRemove is stored as SizeToRemove, and Size stays zero.
        /// </summary>
        public static Prerequisite CreateRemoveMedia(long spaceToRemove)
        {
            return new Prerequisite(PrerequisiteType.RemoveMedia, 0, 0, 0, spaceToRemove, null, null);
        }


        /// <summary>
        /// Null locale or part-number inputs become empty lists, so Locales and AvailableRegions
        /// never return null here. ToList copies each input, so later changes to the caller's
        /// collection do not show.
        /// </summary>
        private Prerequisite(PrerequisiteType prerequisiteType, long minCapacity = 0, long maxCapacity = 0, long size = 0,
            long sizeToRemove = 0, IEnumerable<Locale> locales = null, IEnumerable<string> availableRegionPartNumbers = null)
        {
            m_prerequisiteType = prerequisiteType;
            m_size = size;
            m_minSize = minCapacity;
            m_maxSize = maxCapacity;
            m_sizeToRemove = sizeToRemove;
            locales = locales ?? Enumerable.Empty<Locale>();
            m_locales = locales.ToList();
            availableRegionPartNumbers = availableRegionPartNumbers ?? Enumerable.Empty<string>();
            m_availableRegionPartNumbers = availableRegionPartNumbers.ToList();
        }
    }
}
