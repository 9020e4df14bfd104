/*
 * Declares the contract for one file download that can be started, paused, awaited and polled for
 * state, errors, rate and bytes received. It also declares a factory that builds one from a source
 * location, its mirrors, a local file, a segment count and MD5 and overwrite options.
 */
using Dorleren.Cartography.MyDownloader.Core;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Defines a class that is capable of downloading a file.
    /// </summary>
    public interface IDownloader
    {
        ResourceLocation ResourceLocation { get; }
        DownloaderState State { get; }
        List<Exception> Errors { get; }

        string LocalFile { get; }

        double Rate { get; }
        long Transferred { get; }        // Total bytes received

        void Start();
        void Pause();

        void WaitForConclusion();
        bool IsComplete();
        bool IsWorking();
    }

    public interface IDownloaderFactory
    {
        IDownloader Create(
            ResourceLocation rl,
            ResourceLocation[] mirrors,
            String localFile,
            int segmentCount,
            bool doMd5Check,
            String md5Override,
            bool overwriteFile);
    }
}
