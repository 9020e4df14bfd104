using System;
using System.Collections.Generic;
using System.IO;

using RenbeDex;

namespace Dorleren.Omt.Device.IO.DotNet.RenbeDex
{
    //This is supposed to be the default factory created in almost all instances.
    //It will handle taking care of multiple connections to the same device.
    public static class RenbeDexIoLinkFactory
    {
        //Here is where we keep track of existing links    
        private static readonly Dictionary<string, RenbeDexIOLink> ExistingLinks = new Dictionary<string, RenbeDexIOLink>();

        /// <summary>
        /// Returns the same instance to every caller of a given path while it still answers.
        /// </summary>
        public static RenbeDexIOLink Create(string ioPath)
        {
            // The lock serializes lookup, probe and creation, so two callers on one path never
            // open two links at once.
            lock(ExistingLinks)
            {
                //Check to see if we already have a connection to that path
                if(ExistingLinks.ContainsKey(ioPath))
                {
                    RenbeDexIOLink gmIoLink  = ExistingLinks[ioPath];

                    //Attempt to use the link and see if it's still valid.
                    try
                    {
                        // Reading UnitId is the liveness probe; only an IOException counts as a
                        // dead link, any other exception escapes.
                        uint testAccess = gmIoLink.UnitId;

                        //If no exception was thrown, it's still valid
                        //and we can return it.
                        Console.Write(testAccess);
                        return gmIoLink;
                    }
                    catch(IOException ioExcepException)
                    {
                        Console.WriteLine("Unable to get unit id from existing RenbeDexIoLink.\n{0}", ioExcepException);

                        //If the link is no longer valid, remove it from our
                        // list and continue to create a new link
                        ExistingLinks.Remove(ioPath);
                    }
                }

                //Attempt to make the link.
                try
                {
                    // Assigning through the indexer replaces any entry, so a stale link removed
                    // above is never kept.
                    ExistingLinks[ioPath] = new UsbRenbeDexIOLink(ioPath);
                }

                //The first link attempt seems to time out sometimes, so give it a second 
                //try before actually giving up
                catch(IOException x)
                {
                    Console.WriteLine("Unable to create RenbeDexIoLink on first try.\n{0}", x);
                    // A second IOException here is not caught and propagates to the caller; the
                    // dictionary then holds no entry for this path.
                    ExistingLinks[ioPath] = new UsbRenbeDexIOLink(ioPath);
                }

                return ExistingLinks[ioPath];
            }
        }
    }
}
