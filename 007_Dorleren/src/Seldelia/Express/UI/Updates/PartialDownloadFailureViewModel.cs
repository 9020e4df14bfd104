/*
 * View model for a dialog that reports downloads which failed during a sync, optionally including
 * a failed true-up. The constructor chooses title and body resources based on whether the true-up
 * failed, then builds the list of failed entries with a readable error appended where one is
 * known. The OK command closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;
using NLog;
using Dorleren.Omt.Service.Sync;
using ProrateResources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class PartialDownloadFailureViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public string TitleText { get; }
        public string BodyText { get; }
        public string LinkButtonText => null;
        public string OkButtonText => ProrateResources.OkButton;
        public List<string> FailedFiles { get; }

        public RelayCommand OkCommand { get; private set; }

        public PartialDownloadFailureViewModel(IEnumerable<KeyValuePair<string, DownloadError>> failedDownloadList, bool failedTrueUp)
        {
            // A true-up failure on its own is enough; without it, the list must be non-null and
            // non-empty, and the null check comes first so that Any below never sees null.
            if (!failedTrueUp && failedDownloadList == null)
            {
                throw new ArgumentException("Must have at least one failed download item, or failed true up");
            }

            if (!failedTrueUp && !failedDownloadList.Any())
            {
                throw new ArgumentException("Must have at least one failed download item, or failed true up");
            }

            // A failed true-up takes priority for the title and body even when failed downloads
            // are present too.
            if (failedTrueUp)
            {
                TitleText = ProrateResources.TrueUpFailureTitle;
                BodyText = ProrateResources.TrueUpFailureMessage;
            }
            else
            {
                TitleText = ProrateResources.PartialSyncDownloadTitle;
            }
            FailedFiles = GetDownloadFilesWithErrorMessage(failedDownloadList, failedTrueUp);
            OkCommand = new RelayCommand(CloseDialog);
        }

        //Convert type of files from a list of string to a list of string values with the error code appended
        private List<string> GetDownloadFilesWithErrorMessage(IEnumerable<KeyValuePair<string, DownloadError>> failedDownloadList, bool failedTrueUp = false)
        {
            // Builds the display strings: the true-up entry comes first, then one entry per failed
            // download in input order.
            List<string> extendedFailedDownloadList = new List<string>();
            if(failedTrueUp)
            {
                extendedFailedDownloadList.Add(ProrateResources.LatestStepWellnessData +" ("+ProrateResources.ErrorServerBusy+")");
            }

            // A null list is only possible here when failedTrueUp is true, because the constructor
            // rejected it otherwise.
            if (failedDownloadList == null)
            {
                return extendedFailedDownloadList;
            }

            foreach (var singleFailedDownloadItem in failedDownloadList)
            {
                string failureErrorString = null;
                // Only NotCompatible and TransferError get a suffix, and any other error leaves
                // the text null.
                switch (singleFailedDownloadItem.Value)
                {
                    case DownloadError.NotCompatible:
                        failureErrorString = ProrateResources.ErrorNotCompatible;
                        break;
                    case DownloadError.TransferError:
                        failureErrorString = ProrateResources.ErrorTransferError;
                        break;
                }

                // For example, ("a.fit", TransferError) becomes "a.fit (" + ErrorTransferError +
                // ")", while an unmatched error yields just "a.fit".
                if (string.IsNullOrEmpty(failureErrorString))
                {
                    extendedFailedDownloadList.Add(singleFailedDownloadItem.Key);
                }
                else
                {
                    extendedFailedDownloadList.Add(singleFailedDownloadItem.Key + " (" + failureErrorString + ")");
                }
            }

            return extendedFailedDownloadList;
        }
    }
}
