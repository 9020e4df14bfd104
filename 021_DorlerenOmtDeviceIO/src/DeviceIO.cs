/*
 * Routes each device operation to an IDeviceAgent for the mount point's unit. The agent is created
 * on demand by the injected factory and cached by unit id. Every method except KeepAlive first
 * resolves its agent through GetAgent, so a null mount point throws ArgumentNullException before
 * any device work starts. A cached agent is reused only while the mount type matches and the
 * caller's connection time is not newer than the cached one; otherwise the old agent is disposed
 * and replaced. KeepAlive skips the agents entirely and goes to the optional ANT manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Agents are created and disposed only inside GetAgent. Apart from the lock there, nothing in
    /// this class guards calls into an agent, so two callers can use the same agent at the same
    /// time.
    /// </summary>
    public sealed class DeviceIO : IDeviceIO
    {
        /// <summary>
        /// Required: the constructor throws on null, and GetAgent depends on it for every new or
        /// replaced agent.
        /// </summary>
        private readonly IDeviceAgentFactory m_factory;
        /// <summary>
        /// Optional and may be null; only KeepAlive reads it, and it checks for null first.
        /// </summary>
        private readonly IAntManager m_antManager;
        /// <summary>
        /// Keyed by IMountPoint.UnitId, so at most one agent exists per unit. The dictionary is
        /// also the lock object that serialises GetAgent.
        /// </summary>
        private readonly Dictionary<uint, AgentEntry> m_agents = new Dictionary<uint, AgentEntry>();

        /// <summary>
        /// The factory is mandatory; antManager may be null, which turns KeepAlive into a no-op.
        /// </summary>
        public DeviceIO(IDeviceAgentFactory factory, IAntManager antManager)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            m_factory = factory;
            // Not null-checked on purpose to match the null guard in KeepAlive.
            m_antManager = antManager;
        }

        /// <summary>
        /// The progress delegate is forwarded as given, so the agent can receive null here, unlike
        /// in EnumerateInternal.
        /// </summary>
        public IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path, bool recursive, ProgressDelegate progress = null)
        {
            return GetAgent(mp).EnumerateStorageLocation(storageLocation, path, recursive, progress);
        }

        public IEnumerable<string> EnumerateInternal(IMountPoint mp, string path, bool recursive, ProgressDelegate progress = null)
        {
            // The agent is resolved before the progress default is applied, so a null mount point
            // throws even when progress is also null.
            var agent = GetAgent(mp);
            // A null progress is replaced with a no-op lambda, so the agent's EnumerateInternal
            // always gets a delegate it can invoke without a null check.
            if (progress == null)
            {
                progress = (p) => { };
            }
            return agent.EnumerateInternal(path, recursive, progress);
        }

        public IEnumerable<string> EnumerateSD(IMountPoint mp, string path, bool recursive)
        {
            return GetAgent(mp).EnumerateSD(path, recursive);
        }

        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path, bool recursive)
        {
            return GetAgent(mp).EnumerateDirectoriesAtStorageLocation(storageLocation, path, recursive);
        }

        public IEnumerable<string> EnumerateDirectoriesInternal(IMountPoint mp, string path, bool recursive)
        {
            return GetAgent(mp).EnumerateDirectoriesInternal(path, recursive);
        }

        public IEnumerable<string> EnumerateDirectoriesSD(IMountPoint mp, string path, bool recursive)
        {
            return GetAgent(mp).EnumerateDirectoriesSD(path, recursive);
        }

        public bool FileExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return GetAgent(mp).FileExistsAtStorageLocation(storageLocation, path);
        }

        public bool FileExistsInternal(IMountPoint mp, string path)
        {
            return GetAgent(mp).FileExistsInternal(path);
        }

        public bool FileExistsSD(IMountPoint mp, string path)
        {
            return GetAgent(mp).FileExistsSD(path);
        }

        public bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return GetAgent(mp).DirectoryExistsAtStorageLocation(storageLocation, path);
        }

        public bool DirectoryExistsInternal(IMountPoint mp, string path)
        {
            return GetAgent(mp).DirectoryExistsInternal(path);
        }

        public bool DirectoryExistsSD(IMountPoint mp, string path)
        {
            return GetAgent(mp).DirectoryExistsSD(path);
        }

        public void RefreshSD(IMountPoint mp)
        {
            GetAgent(mp).RefreshSD();
        }

        /// <summary>
        /// Returns whatever device path the agent reports for the transferred file; this class adds
        /// no path handling of its own.
        /// </summary>
        public string TransferFile(IMountPoint mp, TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            return GetAgent(mp).TransferFile(transferObject, progressDelegate);
        }

        /// <summary>
        /// The whole list goes to a single agent, so every TransferObject in it must target the
        /// same mount point's unit.
        /// </summary>
        public void TransferFiles(IMountPoint mp, List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            GetAgent(mp).TransferFiles(transferObjects, progressDelegate);
        }

        public void DeleteFileAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteFileAtStorageLocation(storageLocation, path);
        }

        public void DeleteFileInternal(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteFileInternal(path);
        }

        public void DeleteFileSD(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteFileSD(path);
        }

        public void DeleteFileMedia(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteFileMedia(path);
        }

        public void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteDirectoryAtStorageLocation(storageLocation, path);
        }

        public void DeleteDirectoryInternal(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteDirectoryInternal(path);
        }

        public void DeleteDirectorySD(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteDirectorySD(path);
        }

        public void DeleteDirectoryMedia(IMountPoint mp, string path)
        {
            GetAgent(mp).DeleteDirectoryMedia(path);
        }

        /// <summary>
        /// Kept for existing callers and forwarded unchanged; the returned Stream comes from the
        /// agent.
        /// </summary>
        [Obsolete("Use TransferFile instead")]
        public Stream ReadFileInternal(IMountPoint mp, string path, ProgressDelegate progressDelegate = null)
        {
            return GetAgent(mp).ReadFileInternal(path, progressDelegate);
        }

        [Obsolete("Use TransferFile instead")]
        public Stream ReadFileSD(IMountPoint mp, string path)
        {
            return GetAgent(mp).ReadFileSD(path);
        }

        public long TotalCapacityOfStorageLocation(StorageLocation storageLocation, IMountPoint mp)
        {
            return GetAgent(mp).TotalCapacityOfStorageLocation(storageLocation);
        }

        public long TotalInternalCapacity(IMountPoint mp)
        {
            return GetAgent(mp).TotalInternalCapacity();
        }

        public long TotalSDCapacity(IMountPoint mp)
        {
            return GetAgent(mp).TotalSDCapacity();
        }

        public long FreeSpaceAtStorageLocation(StorageLocation storageLocation, IMountPoint mp)
        {
            return GetAgent(mp).FreeSpaceAtStorageLocation(storageLocation);
        }

        public long FreeInternalSpace(IMountPoint mp)
        {
            return GetAgent(mp).FreeInternalSpace();
        }

        public long FreeSDSpace(IMountPoint mp)
        {
            return GetAgent(mp).FreeSDSpace();
        }

        public long TotalMediaCapacity(IMountPoint mp)
        {
            return GetAgent(mp).TotalMediaCapacity();
        }

        public long FreeMediaSpace(IMountPoint mp)
        {
            return GetAgent(mp).FreeMediaSpace();
        }

        public long FileSizeAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return GetAgent(mp).FileSizeAtStorageLocation(storageLocation, path);
        }

        public long FileSizeInternal(IMountPoint mp, string path)
        {
            return GetAgent(mp).FileSizeInternal(path);
        }

        public long FileSizeSD(IMountPoint mp, string path)
        {
            return GetAgent(mp).FileSizeSD(path);
        }

        public bool IsSDCardLocked(IMountPoint mp)
        {
            return GetAgent(mp).IsSDCardLocked();
        }

        public bool CanRestartDevice(IMountPoint mp)
        {
            return GetAgent(mp).CanRestartDevice();
        }

        /// <summary>
        /// Only the command is forwarded; the cached agent is kept. A later call is served by a
        /// fresh agent only if the caller passes a mount point with a newer connection time or a
        /// different mount type.
        /// </summary>
        public void RestartDevice(IMountPoint mp)
        {
            GetAgent(mp).RestartDevice();
        }

        public bool CanFactoryReset(IMountPoint mp)
        {
            return GetAgent(mp).CanFactoryReset();
        }

        public void FactoryReset(IMountPoint mp)
        {
            GetAgent(mp).FactoryReset();
        }

        public bool NeedsAuthentication(IMountPoint mp)
        {
            return GetAgent(mp).NeedsAuthentication();
        }

        public bool Authenticate(IMountPoint mp, string clientName)
        {
            return GetAgent(mp).Authenticate(clientName);
        }

        public IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return GetAgent(mp).GetFileAttributesAtStorageLocation(storageLocation, path);
        }

        public IOFileAttributes GetFileAttributesInternal(IMountPoint mp, string path)
        {
            return GetAgent(mp).GetFileAttributesInternal(path);
        }

        public IOFileAttributes GetFileAttributesSD(IMountPoint mp, string path)
        {
            return GetAgent(mp).GetFileAttributesSD(path);
        }

        public IOFileAttributes GetFileAttributesMedia(IMountPoint mp, string path)
        {
            return GetAgent(mp).GetFileAttributesMedia(path);
        }

        public bool SupportsRemount(IMountPoint mp, MountType mountType)
        {
            return GetAgent(mp).SupportsRemount(mountType);
        }

        /// <summary>
        /// The cached entry still records the old mount type, so the next call that passes the
        /// remounted mount point's new type gets a new agent.
        /// </summary>
        public void RemountDevice(IMountPoint mp, MountType mountType)
        {
            GetAgent(mp).RemountDevice(mountType);
        }

        public bool SupportsSetTime(IMountPoint mp)
        {
            return GetAgent(mp).SupportsSetTime();
        }

        public void SetTime(IMountPoint mp, DateTime time)
        {
            GetAgent(mp).SetTime(time);
        }

        public bool SupportsSetLocalTime(IMountPoint mp)
        {
            return GetAgent(mp).SupportsSetLocalTime();
        }

        public void SetLocalTime(IMountPoint mp)
        {
            GetAgent(mp).SetLocalTime();
        }

        public Stream ReadWifiConfiguration(IMountPoint mp, string path)
        {
            return GetAgent(mp).ReadWifiConfiguration(path);
        }

        public Stream ValidateWifiConfiguration(IMountPoint mp, string path)
        {
            return GetAgent(mp).ValidateWifiConfiguration(path);
        }

        public void WriteWifiConfiguration(IMountPoint mp, byte[] protoData, string path)
        {
            GetAgent(mp).WriteWifiConfiguration(protoData, path);
        }

        public DeviceMediaContentTypes GetMediaTypes(IMountPoint mp)
        {
            return GetAgent(mp).GetMediaTypes();
        }

        /// <summary>
        /// Takes no mount point and never touches the agent cache. With no ANT manager the call
        /// silently does nothing.
        /// </summary>
        public void KeepAlive(bool enable, TimeSpan timeout)
        {
            if (m_antManager != null)
            {
                m_antManager.KeepAlive(enable, timeout);
            }
        }

        /// <summary>
        /// The agent lookup happens synchronously and the agent's task is returned as is. Nothing
        /// removes the cache entry after the eject, so the same mount point keeps mapping to this
        /// agent.
        /// </summary>
        public Task<bool> EjectAsync(IMountPoint mountPoint)
        {
            return GetAgent(mountPoint).EjectAsync();
        }

        /// <summary>
        /// Returns the cached agent for mountPoint.UnitId, or builds a new one when there is none
        /// or the cached one is stale. This is the single path through which agents are created,
        /// replaced and disposed.
        /// </summary>
        private IDeviceAgent GetAgent(IMountPoint mountPoint)
        {
            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }

            // Holding the lock across lookup, dispose, factory call and insert keeps two threads
            // with the same unit from creating duplicate agents or disposing one another's. A slow
            // factory call therefore blocks lookups for all units.
            lock (m_agents)
            {
                AgentEntry entry;
                // Reuse check, for example: cached entry with mount type M and connected at time
                // T. A request with type M at T, or at any earlier time, reuses the agent. A
                // request with type M at T plus one second, or a request of any other type, falls
                // through to replacement.
                if (m_agents.TryGetValue(mountPoint.UnitId, out entry)
                    && entry.MountType == mountPoint.MountType
                    && entry.ConnectionTime >= mountPoint.ConnectionTime)
                {
                    return entry.Agent;
                }

                // entry is null when the unit has never been seen. Otherwise it holds the stale
                // entry, whose agent is disposed before its replacement is created.
                entry?.Dispose();

                var agent = m_factory.CreateDeviceAgent(mountPoint);
                // The assignment overwrites the stale entry, so the dictionary keeps exactly one
                // entry per unit id.
                m_agents[mountPoint.UnitId] = new AgentEntry(mountPoint, agent);
                return agent;
            }
        }

        /// <summary>
        /// Pairs an agent with the mount type and connection time captured when it was created.
        /// GetAgent compares these against later IMountPoint instances for the same unit.
        /// </summary>
        private class AgentEntry : IDisposable
        {
            public DateTime ConnectionTime { get; }
            public MountType MountType { get; }
            public IDeviceAgent Agent { get; }

            public AgentEntry(IMountPoint mountPoint, IDeviceAgent agent)
            {
                // The values are captured at creation, so later lookups are measured against the
                // connection the agent was built for.
                ConnectionTime = mountPoint.ConnectionTime;
                MountType = mountPoint.MountType;
                Agent = agent;
            }

            public void Dispose()
            {
                // The null-conditional covers the case where the factory returned a null agent.
                Agent?.Dispose(); 
            }
        }
    }
}
