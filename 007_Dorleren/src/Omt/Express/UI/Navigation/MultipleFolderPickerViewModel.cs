/*
 * Lets the user choose media folders across the local drives and saves the choice to the media
 * service for one device. Loading starts in the constructor and fills three things in order:
 * SelectedPaths from the device's saved directories, the supported-type list behind
 * CompatibleMedia, and RootNodes from the usable drives. Each node receives this view model.
 * NodeSelectionUpdated replaces SelectedPaths by walking the node tree. Save sends the current set
 * and closes the dialog, while Cancel only closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Media;
using Dorleren.Omt.Service.Media;
using GalaSoft.MvvmLight.Command;
using NLog;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Dialog view model for browsing many folders, at once.
    /// </summary>
    public class MultipleFolderPickerViewModel: DialogViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly IMediaService m_mediaService;
        /// <summary>
        /// Starts empty, so CompatibleMedia formats an empty list until loading replaces it.
        /// </summary>
        private List<string> m_supportedTypes = new List<string>();
        private DirectoryNode[] _rootNodes = Array.Empty<DirectoryNode>();
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
        /// <summary>
        /// This is a plain field that is reassigned rather than mutated, so no change notification
        /// is raised. Whichever set is current when Save runs is the one sent.
        /// </summary>
        public HashSet<string> SelectedPaths = new HashSet<string>();

        public DirectoryNode[] RootNodes
        {
            get => _rootNodes;
            private set => Set(ref _rootNodes, value);
        }

        public static string Instructions => Resources.MediaFolderInstructions;

        public string CompatibleMedia
        {
            get
            {
                return string.Format(Resources.CompatibleMediaFiles,
                    string.Join(", ", m_supportedTypes));
            }
        }

        public TaskAdapter LoadingTask { get; }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MultipleFolderPickerViewModel(IClientDevice device, IMediaService mediaService)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));

            SaveCommand = new RelayCommand(OnSave);
            CancelCommand = new RelayCommand(CloseDialog);

            // The load task is created here and handed to TaskAdapter along with a short
            // minimum-time constant.
            LoadingTask = new TaskAdapter(LoadDirectoriesAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        public void NodeSelectionUpdated()
        {
            // A node whose IsSelected is true contributes only its own path, because the walk does
            // not descend into it. For example, if D:\Music is selected, D:\Music\Rock is not
            // listed separately.
            SelectedPaths = EnumerateSelectedNodes(RootNodes)
                .Select(i => i.FullPath)
                .ToHashSet();
        }

        private async Task LoadDirectoriesAsync()
        {
            // The same request, with the device and the default user music folders, is used for
            // both service calls below.
            var request = new MediaServiceRequest
            {
                Device = m_device.Device,
                DefaultMediaFolders = MusicHelpers.DefaultUserMusicFolders()
            };

            var dirs = await m_mediaService.GetMediaDirectoriesAsync(request);
            // Seeds the selection with the saved directories before any drive node exists.
            SelectedPaths = dirs.ToHashSet();

            var types = await m_mediaService.GetSupportedMediaTypesAsync(request);

            m_supportedTypes = types;
            // CompatibleMedia has no setter, so its change must be announced by hand after the
            // list is replaced.
            RaisePropertyChanged(nameof(CompatibleMedia));

            var drives = DriveInfo.GetDrives();
            // Drives that are not ready, such as an empty disc tray, are skipped, as are network,
            // RAM and unknown drive types. Each remaining drive's name, such as C:\, seeds a root
            // node.
            RootNodes = drives
                .Where(d => d.IsReady && (d.DriveType == DriveType.Fixed
                                      || d.DriveType == DriveType.Removable
                                      || d.DriveType == DriveType.CDRom))
                .Select(d => new DirectoryNode(d.Name, d.Name, null, this))
                .ToArray();
        }

        private void OnSave()
        {
            // The update is started but not awaited, so the dialog closes without waiting for the
            // service.
            _ = m_mediaService.SetMediaDirectoriesAsync(new UpdateDirectoriesRequest
            {
                Device = m_device.Device,
                Directories = SelectedPaths.ToList()
            });

            CloseDialog();
        }

        private static IEnumerable<DirectoryNode> EnumerateSelectedNodes(IEnumerable<DirectoryNode> nodes)
        {
            foreach (var node in nodes)
            {
                // True yields the node and stops there, and false skips the node with all its
                // children. Any other value loads the node and recurses into its SubNodes. Only
                // those children that are DirectoryNode are visited.
                switch (node.IsSelected)
                {
                    case true:
                        yield return node;
                        break;
                    case false:
                        break;
                    default:
                        node.Load();
                        foreach (var no in EnumerateSelectedNodes(node.SubNodes.OfType<DirectoryNode>()))
                            yield return no;
                        break;
                }
            }
        }
    }
}
