/*
 * View model for a dialog that lists files whose upload failed during a sync. The constructor
 * checks its inputs and annotates each file with a message mapped from its HTTP status. It then
 * chooses the OK text, the body text and an optional link label based on whether the device is
 * ANT, whether it is an ANT activity tracker, and whether any fault is an activity acknowledgment.
 * The open-manual command tries help links in order and stops at the first that starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.UnitService;
using NLog;
using ProrateResources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class PartialSyncFailureViewModel : DialogViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Help page tried first for non-ANT devices.
        /// </summary>
        private const string DefaultHelpUrl = "https://support.vendor.example/en-US/?faq=remove-files";

        /// <summary>
        /// Last link tried when every earlier attempt failed or did not apply.
        /// </summary>
        private const string FallbackHelpUrl = "https://www.vendor.example/support";

        private readonly IClientDevice _device;
        private readonly IClientSyncHelper _syncHelper;
        private readonly ILinkProcess _linkProcess;
        private readonly List<string> _failedFiles;
        private readonly string _bodyText;
        private readonly string _linkButtonText;
        private readonly string _okButtonText;
        private readonly IUnitService _unitService;

        public string TitleText => ProrateResources.PartialSyncTitle;

        public string BodyText => _bodyText;

        public string LinkButtonText => _linkButtonText;

        public List<string> FailedFiles => _failedFiles;

        public string OkButtonText => _okButtonText;

        public RelayCommand OkCommand { get; private set; }

        public ICommand OpenManualCommand { get; private set; }

        public PartialSyncFailureViewModel(IClientDevice device, IClientSyncHelper syncHelper, IUnitService unitService, ILinkProcess linkProcess, IEnumerable<KeyValuePair<string, Dorleren.Omt.Service.Sync.SyncUploadFaultInfo>> failedFileList)
        {
            // The list must be non-null and contain at least one entry.
            if (failedFileList == null)
            {
                throw new ArgumentNullException("failedFileList");
            }
            if (!failedFileList.Any())
            {
                throw new ArgumentException("failedFileList");
            }
            _device = device ?? throw new ArgumentNullException("device");
            _syncHelper = syncHelper ?? throw new ArgumentNullException("syncHelper");
            _linkProcess = linkProcess ?? throw new ArgumentNullException("linkProcess");
            _failedFiles = GetFilesWithErrorMessage(failedFileList);
            _okButtonText = ProrateResources.OkButton;
            this._unitService = unitService;
            OkCommand = new RelayCommand(CloseDialog);
            OpenManualCommand = new AsyncCommand(StartOpenManual, null);
            // True when at least one fault is an activity acknowledgment; it changes the OK text
            // and, in most branches, the body.
            bool hasActivityFailure = failedFileList.Count((KeyValuePair<string, Dorleren.Omt.Service.Sync.SyncUploadFaultInfo> f) => f.Value.FaultType == Dorleren.Omt.Service.Sync.SyncUploadFaultInfoType.ActivityAcknowledgment) > 0;
            if (hasActivityFailure)
            {
                _okButtonText = ProrateResources.CloseButtonText;
            }
            // ANT activity trackers always get their own body, ahead of the acknowledgment check.
            // A link label is set only in the plain ANT and plain non-ANT cases, and it stays null
            // otherwise.
            if (device.IsAnt())
            {
                if (device.Capabilities.IsAntActivityTracker)
                {
                    _bodyText = ProrateResources.PartialSyncBodyVivo;
                    return;
                }
                if (hasActivityFailure)
                {
                    _bodyText = ProrateResources.PartialSyncBodyActivityAck;
                    return;
                }
                _bodyText = ProrateResources.PartialSyncBodyAnt;
                _linkButtonText = ProrateResources.OwnersManual;
                return;
            }
            else
            {
                if (hasActivityFailure)
                {
                    _bodyText = ProrateResources.PartialSyncBodyActivityAck;
                    return;
                }
                _bodyText = ProrateResources.PartialSyncBody;
                _linkButtonText = ProrateResources.HowToRemoveFilesLink;
                return;
            }
        }

        /// <summary>
        /// Tries links in order and stops at the first that starts. Non-ANT devices try the default
        /// help page. ANT devices with device details try an owner's manual from the unit service,
        /// then the device support page. The fallback comes last.
        /// </summary>
        private async Task StartOpenManual(CancellationToken cancellationToken)
        {
            // If the default page fails to start, a non-ANT device skips the ANT block and goes
            // straight to the fallback.
            if (!_device.IsAnt() && _linkProcess.TryStart(DefaultHelpUrl, null))
            {
                return;
            }

            if (_device.IsAnt()&& _device.Device !=null)
            {
               IReadOnlyList<UnitManual> unitManuals =await _unitService.GetUnitManualsAsync();
                foreach (UnitManual unitManual in unitManuals)
                {
                    // Only a manual named "Owner's Manual", matched case-insensitively, is opened,
                    // and the first one that starts ends the search.
                    if (unitManual.Name.Equals("Owner's Manual", StringComparison.CurrentCultureIgnoreCase) && _linkProcess.TryStart(unitManual.Url.AbsoluteUri))
                    {
                        return;
                    }
                }
                if (_device.Device.SupportPageUrl != null && _linkProcess.TryStart(_device.Device.SupportPageUrl.AbsoluteUri))
                {
                    return;
                }
            }
            _linkProcess.TryStart(FallbackHelpUrl);
        }

        /// <summary>
        /// Keeps the input order, adding a suffix only for known statuses; NotAcceptable and
        /// UnsupportedMediaType share one message, and any other status leaves the bare file name.
        /// </summary>
        private List<string> GetFilesWithErrorMessage(IEnumerable<KeyValuePair<string, Dorleren.Omt.Service.Sync.SyncUploadFaultInfo>> failedFileList)
        {
            List<string> filesWithErrors = new List<string>();
            foreach (KeyValuePair<string, Dorleren.Omt.Service.Sync.SyncUploadFaultInfo> failedFile in failedFileList)
            {
                string errorText = null;
                switch (failedFile.Value.StatusCode)
                {
                    case HttpStatusCode.BadRequest:
                        errorText = ProrateResources.ErrorCodeInvalidFile;
                        break;
                    case HttpStatusCode.RequestEntityTooLarge:
                        errorText = ProrateResources.ErrorCodeExceedsSizeLimit;
                        break;
                    case HttpStatusCode.NotAcceptable:
                    case HttpStatusCode.UnsupportedMediaType:
                        errorText = ProrateResources.ErrorCodeUnsupportedFile;
                        break;
                }
                if (string.IsNullOrEmpty(errorText))
                {
                    filesWithErrors.Add(failedFile.Key);
                }
                else
                {
                    filesWithErrors.Add(failedFile.Key + " (" + errorText + ")");
                }
            }
            return filesWithErrors;
        }
    }
}
