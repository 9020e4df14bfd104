/*
 * Keeps one RenbeDexIOLink per ioPath in a static dictionary shared by all instances, and every
 * access locks that dictionary. Create returns a cached link if reading its UnitId succeeds and
 * evicts it on IOException. It then builds a UsbRenbeDexIOLink, retrying once after a first
 * IOException. Remove evicts a path so the next Create builds a fresh link.
 */
using System.Collections.Generic;
using RenbeDex;

namespace Dorleren.Omt.Device.IO.DotNet.RenbeDex
{
    public class RenbeDexIoLinks
    {
        private static readonly Dictionary<string, RenbeDexIOLink> ExistingLinks = new Dictionary<string, RenbeDexIOLink>();

        public RenbeDexIOLink Create(string ioPath)
        {
            lock (ExistingLinks)
            {
                if (ExistingLinks.ContainsKey(ioPath))
                {
                    var previousLink = ExistingLinks[ioPath];
                    try
                    {
                        // Reading UnitId acts as a liveness probe: an IOException here marks the
                        // cached link unusable.
                        System.Console.Write(previousLink.UnitId);
                        return previousLink;
                    }
                    catch (System.IO.IOException e)
                    {
                        System.Console.WriteLine("Unable to get unit id from existing RenbeDexIoLink.\n{0}", e);
                        ExistingLinks.Remove(ioPath);
                    }
                }

                try
                {
                    ExistingLinks[ioPath] = new UsbRenbeDexIOLink(ioPath);
                }
                catch (System.IO.IOException e)
                {
                    System.Console.WriteLine("Unable to create RenbeDexIoLink on first try.\n{0}", e);
                    // If this second attempt also throws, the exception escapes and no entry
                    // remains for ioPath.
                    ExistingLinks[ioPath] = new UsbRenbeDexIOLink(ioPath);
                }

                return ExistingLinks[ioPath];
            }
        }

        public void Remove(string ioPath)
        {
            lock (ExistingLinks)
            {
                ExistingLinks.Remove(ioPath);
            }
        }
    }
}
