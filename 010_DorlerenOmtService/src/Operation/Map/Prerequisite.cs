/*
 * Immutable description of one condition, picked by a PrerequisiteType, that the update responses
 * report; an empty prerequisite list there counts as complete. Each static factory sets only the
 * fields its type uses and leaves the rest at zero or empty. All factories go through one private
 * constructor, which turns null lists into empty ones and copies given ones. The SD factories
 * carry minimum and maximum capacity, content size and at most one region. The other factories
 * carry a region list, locales or a size to remove.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class Prerequisite
    {
        private readonly PrerequisiteType m_prerequisiteType;
        private readonly long m_minSize;
        private readonly long m_maxSize;
        private readonly List<Locale> m_locales;
        private readonly List<string> m_availableRegionPartNumbers;
        /// <summary>
        /// Content size, set by the SD factories and CreateConfirmInternal and zero for the other
        /// types.
        /// </summary>
        private readonly long m_size;

        public PrerequisiteType PrerequisiteType => m_prerequisiteType;
        public long MinSize => m_minSize;
        public long MaxSize => m_maxSize;
        public long SizeToRemove => m_sizeToRemove;
        public long Size => m_size;
        public IReadOnlyList<Locale> Locales => m_locales.AsReadOnly();
        public IReadOnlyList<string> AvailableRegions => m_availableRegionPartNumbers.AsReadOnly();
        /// <summary>
        /// Set only by CreateRemoveMedia; every other factory leaves it at zero.
        /// </summary>
        private readonly long m_sizeToRemove;

        /// <summary>
        /// The region sequence is passed as given; a null argument becomes an empty list in the
        /// constructor.
        /// </summary>
        public static Prerequisite CreateSmallerRegion(IEnumerable<string> installableSmallerRegionPartNumbers)
        {
            return new Prerequisite(PrerequisiteType.SmallerRegion, availableRegionPartNumbers: installableSmallerRegionPartNumbers);
        }

        public static Prerequisite CreateInsertSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            // A null or empty region leaves the list empty, so AvailableRegions has zero or one
            // entry. For example, CreateInsertSd(8, 32, 5, "R1") gives MinSize 8, MaxSize 32, Size
            // 5, SizeToRemove 0, no locales and AvailableRegions ["R1"].
            if (!string.IsNullOrEmpty(region))
            {
                regions.Add(region);
            }

            // Passes zero for sizeToRemove and null for locales by position; the constructor turns
            // that null into an empty list.
            return new Prerequisite(PrerequisiteType.InsertSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateInvalidSdSize(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.InvalidSdSize, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateSdTooSmall(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            // Here, and in CreateSdTooLarge, a whitespace-only region is also left out; the other
            // SD factories keep such a region because they check only for null or empty.
            if (!string.IsNullOrWhiteSpace(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.SdTooSmall, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateSdTooLarge(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            if (!string.IsNullOrWhiteSpace(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.SdTooLarge, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        public static Prerequisite CreateLockedSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.LockedSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        /// <summary>
        /// No capacities are passed, so MinSize and MaxSize stay zero; only the content size and
        /// the region are set.
        /// </summary>
        public static Prerequisite CreateConfirmInternal(long contentSize, string region)
        {
            List<string> regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.ConfirmInternal, size: contentSize, availableRegionPartNumbers: regions);
        }

        public static Prerequisite CreateConfirmSd(long minCapacity, long maxCapacity, long contentSize, string region)
        {
            List<string> regions = new List<string>();
            if (!string.IsNullOrEmpty(region))
            {
                regions.Add(region);
            }
            return new Prerequisite(PrerequisiteType.ConfirmSd, minCapacity, maxCapacity, contentSize, 0, null, regions);
        }

        /// <summary>
        /// Only locales are set; a null argument becomes an empty list.
        /// </summary>
        public static Prerequisite CreateRemoveFiles(IEnumerable<Locale> locales)
        {
            return new Prerequisite(PrerequisiteType.RemoveFiles, locales: locales);
        }

        /// <summary>
        /// Only the size to remove is set. For example, CreateRemoveMedia(1024) gives SizeToRemove
        /// 1024 and zero for every other number.
        /// </summary>
        public static Prerequisite CreateRemoveMedia(long spaceToRemove)
        {
            return new Prerequisite(PrerequisiteType.RemoveMedia, sizeToRemove: spaceToRemove);
        }

        /// <summary>
        /// The defaults let each factory name just the fields it needs. Nothing is validated, so
        /// negative sizes, or a minimum above the maximum, pass through unchanged.
        /// </summary>
        private Prerequisite(PrerequisiteType prerequisiteType, long minCapacity = 0, long maxCapacity = 0, long size = 0, long sizeToRemove = 0, IEnumerable<Locale> locales = null, IEnumerable<string> availableRegionPartNumbers = null)
        {
            m_prerequisiteType = prerequisiteType;
            m_size = size;
            m_minSize = minCapacity;
            m_maxSize = maxCapacity;
            m_sizeToRemove = sizeToRemove;
            // Null lists become empty and given ones are copied, so Locales and AvailableRegions
            // never return null and later changes to the caller's sequences don't reach this
            // object.
            locales = locales ?? Enumerable.Empty<Locale>();
            m_locales = locales.ToList();
            availableRegionPartNumbers = availableRegionPartNumbers ?? Enumerable.Empty<string>();
            m_availableRegionPartNumbers = availableRegionPartNumbers.ToList();
        }
    }
}
