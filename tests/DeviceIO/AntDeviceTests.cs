/*
 * Two tests on ANT-FS mount points with no ANT stick plugged in. The first builds an AntManager
 * over a passkeys folder in the temp directory, gives that same manager to both the agent factory
 * and DeviceIO, and expects a file check to throw. The second checks that mount points for equal
 * identifiers are equal and hash alike, whether made twice by the factory method or sent through a
 * DataContractSerializer round trip.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Device.IO.DotNet.Ant;
using Xunit;

namespace Tests.DeviceIO
{
    /// <summary>
    /// An ANT-FS device read through DeviceIO while no ANT stick is plugged in.
    /// </summary>
    public class AntDeviceTests
    {
        [Fact]
        public void AntDeviceWithoutStickIsReportedDisconnectedAndItsReadsFail()
        {
            var antManager = new AntManager("Tests", Path.Combine(Path.GetTempPath(), "DeviceIOTests", "passkeys"));
            Assert.Equal(AntStickStatus.Disconnected, antManager.AntStickStatus);

            IDeviceIO io = new Dorleren.Omt.Device.IO.DeviceIO(new DeviceAgentFactory(antManager), antManager);
            var mountPoint = new AntFSMountPoint(new DeviceIdentifier(3871, 1, 2700, PairingStatus.PairingOn, "Forerunner"));

            // Assert.Throws matches the exact type, so the check must fail with IOException
            // itself, not a subclass and not a false result.
            Assert.Throws<IOException>(() => io.FileExistsInternal(mountPoint, "5"));
        }

        [Fact]
        public void AntMountPointsOfOneDeviceMatchWhenMadeApartOrSentOver()
        {
            // A local function, so each call builds a new identifier and equality can only come
            // from the values, never from a shared instance.
            DeviceIdentifier Forerunner() => new DeviceIdentifier(3871, 1, 2700, PairingStatus.PairingOn, "Forerunner");
            var made = DeviceMountPoint.CreateAntFSMountPoint(Forerunner());
            var sent = new AntFSMountPoint(Forerunner());
            var serializer = new DataContractSerializer(typeof(AntFSMountPoint));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, sent);
            // The stream is rewound after writing; otherwise ReadObject would start at its end.
            stream.Position = 0;
            var received = (AntFSMountPoint)serializer.ReadObject(stream);

            // The comparison is with a second factory call, so reference equality alone cannot
            // pass it.
            Assert.Equal(made, DeviceMountPoint.CreateAntFSMountPoint(Forerunner()));
            Assert.Equal(made.GetHashCode(), DeviceMountPoint.CreateAntFSMountPoint(Forerunner()).GetHashCode());
            Assert.Equal(sent, received);
            Assert.Equal(sent.GetHashCode(), received.GetHashCode());
        }
    }
}
