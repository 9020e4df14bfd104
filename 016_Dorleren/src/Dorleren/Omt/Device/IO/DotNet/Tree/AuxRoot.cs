using PortableDeviceApiLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// An implementation of <see cref="IRoot{AuxRootContent}" /> for 'auxillary' content references (i.e. device memory).
    /// Attempts to return a <see cref="AuxRootContent" /> reference where the given representation name is found.
    /// If we were not given a name (i.e. auxVolId is blank or whitespace/null), we will return the 
    /// first AuxRootContent found which does not match a name extracted from our blacklist.
    /// </summary>
    internal class AuxRoot : IRoot<AuxRootContent>
    {
        private readonly string m_auxVolId;
        private AuxRootContent m_root;
        private bool m_initialized;
        private readonly bool m_mustMatchName;
        private readonly IEnumerable<string> m_blacklist;

        /// <inheritdoc />
        public AuxRootContent RootNode
        {
            get {
                // The flag, not m_root, marks completion, so a search that found nothing stays
                // cached as null and is not repeated.
                if (m_initialized)
                {
                    return m_root;
                }

                IPortableDeviceContent content;
                Device.Content(out content);
                IEnumPortableDeviceObjectIDs objEnum;
                content.EnumObjects(0u, "DEVICE", null, out objEnum);
                string curID;
                uint fetchedNum = 0u;

                // the _first_ object (should be only one) returned will be the the parent node
                objEnum.Next(1, out curID, ref fetchedNum);
                
                // this should be the very next item
                while (fetchedNum > 0u)
                {
                    objEnum.Next(1, out curID, ref fetchedNum);

                    if (fetchedNum > 0u)
                    {
                        // content is passed by ref, so the helper may replace it, and the
                        // replacement is what the created root receives.
                        var properties = curID.PropertiesFromContent(ref content);

                        // The name comparison is exact and case-sensitive; a null name is looked
                        // up as null.
                        if (m_blacklist.Contains(properties.Name))
                        {
                            // Example: RealTime/FIT data on Fenix 5. Major corruption risk -- do not allow.
                            continue;
                        }

                        // if name mattering is on, we need to uniquely match our found content first
                        if (m_mustMatchName)
                        {
                            // If the device reports a null name, this Equals throws
                            // NullReferenceException.
                            if (!properties.Name.Equals(m_auxVolId))
                            {
                                continue;
                            }

                            m_root = new AuxRootContent(curID, content);
                            break;
                        }

                        // if we were not given a name, we are allowed to grab the first non-blacklisted
                        if (string.IsNullOrWhiteSpace(m_auxVolId) || properties.Name.Equals(m_auxVolId))
                        {
                            m_root = new AuxRootContent(curID, content);
                            break;
                        }
                    }
                }

                // Set even when no match was found, so a volume attached later is not seen by this
                // instance.
                m_initialized = true;
                return m_root;
            }
        }

        /// <inheritdoc />
        public IPortableDevice Device { get; }

        /// <summary>
        /// Named Constructor creates a <see cref="AuxRoot" /> object given the specified parameters.
        /// Note: passing a mustMatchName of true and a null/empty auxVolId will yield a root with null data.
        /// </summary>
        /// <param name="device">
        /// The device to use for content; cannot be null.
        /// </param>
        /// <param name="auxVolId">
        /// The Volume ID to use.
        /// </param>
        /// <param name="mustMatchName">
        /// If true we will return the AuxRootContent only where the auxVolId matches its name.
        /// If false, we will return the first content which does not match a name in the blacklist. If auxVolId is null or a blank string,
        /// any non-blacklisted content will be returned from <see cref="RootNode" />.
        /// </param>
        /// <param name="blacklist">
        /// The blacklist; null YIELDS an empty enumerable.
        /// </param>
        /// <exception cref="ArgumentNullException">When <paramref name="device" /> is null.</exception>
        public AuxRoot(IPortableDevice device, string auxVolId, bool mustMatchName, IEnumerable<string> blacklist)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            Device = device;
            m_auxVolId = auxVolId;
            m_mustMatchName = mustMatchName;
            // Stored as given, not copied; later changes to the caller's collection affect
            // filtering until RootNode has run.
            m_blacklist = blacklist ?? Enumerable.Empty<string>();
        }
    }
}
