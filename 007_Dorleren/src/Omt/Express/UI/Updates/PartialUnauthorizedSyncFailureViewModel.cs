/*
 * Builds a dialog reporting that some map files failed to sync. It lists each failed file name,
 * adding a short reason when the HTTP status is Unauthorized or Forbidden. The constructor
 * requires a non-empty failure list and turns it into display strings once. OkCommand closes the
 * dialog. OpenManualCommand opens a help page and tries a second, more general address when the
 * first cannot be opened.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Updates
{    
    public class PartialUnauthorizedSyncFailureViewModel : DialogViewModelBase
    {
        private const string DefaultHelpUrl = "https://support.mapvendor.example/sas/express/?productId=168768&contentId=dbTnrB6ojz2m9Hlhorgaa9";
        private const string FallbackHelpUrl = "https://www.mapvendor.example/support";
        private readonly ILinkProcess _linkProcess;
        
        public string TitleText => Resources.PartialSyncTitle;
        public string BodyText { get; }
        public string LinkButtonText { get; }
        public string OkButtonText => Resources.TryAgain;
        /// <summary>
        /// List of failed map files as filenames
        /// </summary>
        public List<string> FailedFiles { get; }
        public RelayCommand OkCommand { get; }
        public RelayCommand OpenManualCommand { get; }

        public PartialUnauthorizedSyncFailureViewModel(ILinkProcess linkProcess, List<KeyValuePair<string, HttpStatusCode?>> failedFileList)
        {
            // An empty list throws ArgumentException, and this check runs before linkProcess is
            // checked.
            if (!failedFileList.Any())
            {
                throw new ArgumentException(nameof(failedFileList));
            }

            _linkProcess = linkProcess ?? throw new ArgumentNullException(paramName: nameof(linkProcess));
            FailedFiles = GetFilesWithErrorMessage(failedFileList);
            OkCommand = new RelayCommand(this.CloseDialog);
            OpenManualCommand = new RelayCommand(StartOpenManual);
            BodyText = Resources.PartialUnauthorizedSyncBody;
            LinkButtonText = Resources.HowToRemoveFilesLink;
        }

        private void StartOpenManual()
        {
            // TryStart reports success as a bool. Only a false result leads to the fallback
            // address, and the fallback's own result is not checked.
            var openResult = _linkProcess.TryStart(DefaultHelpUrl);

            if (!openResult)
            {
                _linkProcess.TryStart(FallbackHelpUrl);
            }
        }

        private List<string> GetFilesWithErrorMessage(IEnumerable<KeyValuePair<string, HttpStatusCode?>> failedFileList)
        {
            List<string> filesWithError = new List<string>();
            foreach (var failedItem in failedFileList)
            {
                // Null and every other status code map to null, which leaves the file name without
                // a suffix.
                string errorType = failedItem.Value switch
                {
                    HttpStatusCode.Unauthorized => Resources.ErrorCodeUnauthorized,
                    HttpStatusCode.Forbidden => Resources.ErrorCodeForbidden,
                    _ => null
                };
                // E.g. ("a.img", Forbidden) becomes "a.img (<forbidden text>)", while ("b.img",
                // null) stays "b.img"; the output keeps the input order.
                filesWithError.Add(string.IsNullOrEmpty(errorType) ? failedItem.Key : $"{failedItem.Key} ({errorType})");
            }
            return filesWithError;
        }
    }
}
