/*
 * Scans removable drives for .gma files in a top-level "Dorleren" folder, reads each one as Base64
 * and asks the marine chart service what it contains. Each result becomes a display-device model,
 * a chart model or, when lookup fails, an invalid-chart model. A scan runs once on a background
 * task at construction and again whenever the messenger delivers the int 537. Each scan compares
 * its results with m_foundCards by Identifier, updates that list under a lock and raises
 * ConnectedCardsChanged only when something was inserted or removed. Dispose cancels the shared
 * token and unregisters from the messenger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Shared.Locale;
using Networking.Omt;
using Networking.Omt.Dto.MarineChartService;
using Networking.Omt.Dto.UnitService;
using Nito.AsyncEx;
using NLog;
using ContentType = Networking.Omt.Dto.MarineChartService.ContentType;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders
{
    public class MarineCardViewProvider : IDisposable
    {
        /// <summary>
        /// The int payload on the messenger that triggers a rescan; every other int the handler
        /// receives is ignored.
        /// </summary>
        private const int MarineCardChangeMessage = 537;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly CancellationTokenSource m_cts;
        private readonly Func<DisplayDevice, MarineDeviceViewModel> m_deviceModelFactory;
        private readonly Func<GmaContent, MarineChartViewModel> m_chartModelFactory;
        private readonly Func<string, InvalidChartViewModel> m_invalidChartModelFactory;
        private readonly IMessenger m_messenger;
        private readonly IFileUtil m_fileUtil;
        private readonly IMarineChartService _marineChartService;
        /// <summary>
        /// Last known set of cards, locked on itself, because the initial background scan and scans
        /// started by messages can overlap.
        /// </summary>
        private readonly List<IDetectedItemModel> m_foundCards;

        public MarineCardViewProvider(
            Func<DisplayDevice, MarineDeviceViewModel> deviceModelFactory,
            Func<GmaContent, MarineChartViewModel> chartModelFactory,
            Func<string, InvalidChartViewModel> invalidChartModelFactory,
            IMessenger messenger,
            IFileUtil fileUtil,
            IMarineChartService marineChartService)
        {
            if (deviceModelFactory == null)
            {
                throw new ArgumentNullException(nameof(deviceModelFactory));
            }

            if (chartModelFactory == null)
            {
                throw new ArgumentNullException(nameof(chartModelFactory));
            }

            if (invalidChartModelFactory == null)
            {
                throw new ArgumentNullException(nameof(invalidChartModelFactory));
            }

            if (messenger == null)
            {
                throw new ArgumentNullException(nameof(messenger));
            }

            if (fileUtil == null)
            {
                throw new ArgumentNullException(nameof(fileUtil));
            }

            m_cts = new CancellationTokenSource();
            m_deviceModelFactory = deviceModelFactory;
            m_chartModelFactory = chartModelFactory;
            m_invalidChartModelFactory = invalidChartModelFactory;
            m_messenger = messenger;
            m_fileUtil = fileUtil;
            _marineChartService = marineChartService;
            m_foundCards = new List<IDetectedItemModel>();

            // The lambda runs as async void, so nothing awaits it; every exception is caught
            // inside so that none escapes the handler.
            m_messenger.Register<int>(this, async message =>
            {
                if (message == MarineCardChangeMessage)
                {
                    try
                    {
                        await OnCardChangesAsync(m_cts.Token);
                    }
                    catch (Exception ex)
                    {
                        // This counts as a cancellation only when the exception is an
                        // OperationCanceledException carrying m_cts.Token. Any other exception
                        // maps to a default token, which never equals this cancelable token, so it
                        // is logged as a warning.
                        if (((ex as OperationCanceledException)?.CancellationToken ?? new CancellationToken()) == m_cts.Token)
                        {
                            Logger.Info("OnCardChangesAsync was canceled");
                            return;
                        }

                        Logger.Warn(ex, "OnCardChangesAsync failed, ignoring the failure");
                    }
                }
            });

            // Finds cards that are already inserted when the provider is created, without waiting
            // for a message, and keeps the constructor from blocking on disk and service I/O.
            Task.Run(async () =>
            {
                try
                {
                    await OnCardChangesAsync(m_cts.Token);
                }
                catch (Exception ex)
                {
                    if (((ex as OperationCanceledException)?.CancellationToken ?? new CancellationToken()) == m_cts.Token)
                    {
                        Logger.Info("Initial OnCardChangesAsync was canceled");
                        return;
                    }

                    Logger.Warn(ex, "Initial OnCardChangesAsync failed, ignoring the failure");
                }
            });
        }

        public event EventHandler<DetectedItemChangedArgs> ConnectedCardsChanged;

        public void Dispose()
        {
            // The token is not passed to the chart service, so a running lookup still finishes.
            // The check at the end of FindCardChangesAsync then throws, so no event is raised
            // after disposal.
            m_cts.Cancel();
            m_messenger.Unregister(this);
        }

        public IEnumerable<IDetectedItemModel> GetDetectedCards()
        {
            lock (m_foundCards)
            {
                // Returns a snapshot so callers can enumerate it while a scan changes the list.
                return m_foundCards.ToList();
            }
        }

        private async Task OnCardChangesAsync(CancellationToken token)
        {
            var changes = await FindCardChangesAsync(token);
            // A rescan that finds the same cards as before raises nothing.
            if (changes.Inserted.Any() || changes.Removed.Any())
            {
                ConnectedCardsChanged?.Invoke(this, changes);
            }
        }

        private async Task<DetectedItemChangedArgs> FindCardChangesAsync(CancellationToken token)
        {
            var removableDrives = new List<string>();
            try
            {
                // If the drives can't be read, the list stays empty and the scan continues with no
                // files. Every previously found card is then reported as removed.
                removableDrives = await Task.Run(GetGmaPaths, token);
            }
            catch (Exception ex)
            {
                if (((ex as OperationCanceledException)?.CancellationToken ?? new CancellationToken()) == token)
                {
                    throw;
                }

                Logger.Warn(ex, $"Failed to read removable drives, ignoring and showing no results");
            }

            var gmas = new List<string>();
            foreach (var path in removableDrives)
            {
                try
                {
                    // A file that can't be read is skipped; the remaining files are still
                    // processed.
                    var gma = await Task.Run(() => GetGma(path), token);
                    gmas.Add(gma);
                }
                catch (Exception ex)
                {
                    if (((ex as OperationCanceledException)?.CancellationToken ?? new CancellationToken()) == token)
                    {
                        throw;
                    }

                    Logger.Warn(ex, $"Failed to read gma, ignoring file {path}");
                }
            }

            var foundCards = new List<IDetectedItemModel>();
            try
            {
                var locale = LocaleHelper.GetDorlerenLocale();
                // One request per file, all started before any is awaited, so lookups run
                // concurrently with the same locale.
                var tasks = gmas.Select(gma => _marineChartService.GetGmaContentAsync(locale, gma)).ToList();
                Exception anyException = null;

                //  Wait for all tasks to complete or fail.
                try
                {
                    await Task.WhenAll(tasks);
                }
                catch (Exception ex)
                {
                    // First exception only added to have a cause at the end if nothing is populated into foundCards.
                    anyException = ex;
                }

                // Faulted requests are dropped one by one, so a bad file doesn't hide the cards
                // found on the others.
                var successfulTasks = tasks.Where(x => !x.IsFaulted);
                foreach (var task in successfulTasks)
                {
                    var gmaContent = task.Result;

                    // Mapsets count only in the MarineDisplay segment; mapsets in other segments
                    // add nothing. If long.Parse fails on the Identifier, control goes to the
                    // outer catch, which appends invalid-chart items for every file.
                    if (gmaContent.Type == ContentType.Mapset)
                    {
                        if(gmaContent.Segment == MarketSegment.MarineDisplay)
                        {
                            var displayDevice = new DisplayDevice(long.Parse(gmaContent.Identifier),
                                gmaContent.Name, MarketSegment.MarineDisplay, gmaContent.GraphicUrl, 
                                null, gmaContent.Identifier, MapStorageLocation.Device, ExpansionType.None, false, false);

                            foundCards.Add(m_deviceModelFactory(displayDevice));
                        }
                    }
                    else
                    {
                        //  Current implemetnation is that this content IS an actual chart
                        foundCards.Add(m_chartModelFactory(gmaContent));
                    }
                }

                // With three files and one faulted lookup, two models are kept and no invalid
                // items are shown. Only when all three fail is the stored exception rethrown, and
                // the outer catch turns the three files into invalid-chart items.
                if (foundCards.Count == 0 && anyException != null)
                {
                    //  Even through there could be several faulted entries, only the first fault is
                    //  extracted to have a cause at the end of the trace.
                    throw anyException;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Getting the Gma content failed, showing Invalid Chart items");
                // Each invalid-chart model is built from the file's Base64 content string.
                foundCards.AddRange(gmas.Select(x => m_invalidChartModelFactory(x)));
            }

            DetectedItemChangedArgs result;
            lock (m_foundCards)
            {
                // Old {A,B} and new {B,C} give inserted [C] and removed [A]; B keeps its existing
                // model instance and is not reported.
                var insertedCards = foundCards.Where(newCard => m_foundCards.All(oldCard => oldCard.Identifier != newCard.Identifier)).ToList();
                var removed = m_foundCards.Where(oldCard => foundCards.All(newCard => newCard.Identifier != oldCard.Identifier)).Select(oldCard => oldCard.Identifier).ToList();
                m_foundCards.RemoveAll(oldCard => removed.Contains(oldCard.Identifier));
                m_foundCards.AddRange(insertedCards);

                result = new DetectedItemChangedArgs(insertedCards, removed);
            }

            // Runs after m_foundCards is updated, so a scan cancelled late still records its state
            // but raises no event.
            token.ThrowIfCancellationRequested();
            return result;
        }

        /// <summary>
        /// Collects .gma files (extension matched without regard to case) from the Dorleren folder
        /// of each removable drive. Only the folder's top level is searched, and a drive is skipped
        /// when it has Dorleren\DorlerenDevice.xml.
        /// </summary>
        private List<string> GetGmaPaths()
        {
            var gmaPaths = new List<string>();

            var driveLetters = m_fileUtil.GetRemovableDrives();
            foreach (var driveLetter in driveLetters)
            {
                var path = Path.Combine(driveLetter, "Dorleren");
                var dorlerenDevicePath = Path.Combine(driveLetter, "Dorleren\\DorlerenDevice.xml");

                // Exclude fenix remnants
                if (Directory.Exists(path) && !File.Exists(dorlerenDevicePath))
                {
                    var filesOnPath = Directory.EnumerateFiles(path).Where(x =>
                        Path.GetExtension(x)?.Equals(".gma", StringComparison.InvariantCultureIgnoreCase) ?? false);
                    gmaPaths.AddRange(filesOnPath);
                }
            }

            return gmaPaths;
        }

        /// <summary>
        /// Reads the whole file into memory; the Base64 text is the form the chart service
        /// receives.
        /// </summary>
        private string GetGma(string gmaPath)
        {
            var gmaData = File.ReadAllBytes(gmaPath);
            return Convert.ToBase64String(gmaData);
        }
    }
}
