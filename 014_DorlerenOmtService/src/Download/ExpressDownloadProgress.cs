/*
 * Progress reporter that passes every reported byte count to a callback without calling the base
 * Report. Setting ExistingBytes goes down the same path.
 */
using System;
using Networking.DownloadManager;

namespace Dorleren.Omt.Service.Download
{
    public class ExpressDownloadProgress : Networking.DownloadManager.DownloadProgress
    {
        private readonly Action<Int64> m_handler;

        protected internal Int64 ExistingBytes
        {
            set { Report(value); }
        }

        public ExpressDownloadProgress(Action<Int64> handler)
            : base(0)
        {
            // A null handler is refused, so Report never calls a null delegate.
            m_handler = handler ?? throw new ArgumentNullException("handler");
        }

        public override void Report(Int64 value)
        {
            m_handler(value);
        }
    }
}
