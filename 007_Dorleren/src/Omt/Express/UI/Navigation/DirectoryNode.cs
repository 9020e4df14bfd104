/*
 * Tree node for one folder with a tri-state selection, where null means partly selected. A change
 * cascades down to the loaded subfolders and up through the parents. A parent becomes true or
 * false only when all of its children agree, and null otherwise. The picker view model is notified
 * once per user change.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Navigation;

public class DirectoryNode : Node
{
    /// <summary>
    /// Static, so it is shared by every node. It marks the node whose setter began the current
    /// cascade, and only that node notifies the view model.
    /// </summary>
    private static DirectoryNode _changeInitiator;
    private bool _isChanging;
    private bool? _isSelected;
    private bool _isLoaded;

    private readonly DirectoryNode _parent;
    private readonly MultipleFolderPickerViewModel _vm;

    public DirectoryNode(string name, string fullPath, DirectoryNode parent, MultipleFolderPickerViewModel vm)
    {
        _parent = parent;
        _vm = vm;
        Name = name;
        FullPath = fullPath;

        // Initial state: true if the path itself is selected or the parent is selected. Otherwise
        // null if some selected path starts with this path, e.g. a selected "C:\A\B" makes "C:\A"
        // null.
        if (_vm.SelectedPaths.Contains(fullPath))
            _isSelected = true;
        else if (parent?.IsSelected == true)
            _isSelected = true;
        else if (_vm.SelectedPaths.Any(i => i.StartsWith(fullPath)))
            _isSelected = null;
        else
            _isSelected = false;
    }

    /// <summary>
    /// The placeholder child gives an unloaded folder one item; Load clears it before adding the
    /// real subfolders.
    /// </summary>
    public ObservableCollection<Node> SubNodes { get; } = new() { new DummyNode() };

    public string Name { get; }

    public string FullPath { get; }

    public bool? IsSelected
    {
        get => _isSelected;
        set
        {
            // Re-entry during this node's own cascade is allowed through even when the value is
            // unchanged.
            if (_isChanging == false && _isSelected == value)
                return;

            if (_changeInitiator == null)
                _changeInitiator = this;

            _isChanging = true;
            _isSelected = value;

            // A parent that is currently pushing its value down is not recalculated from its
            // children mid-update.
            if (_parent is not null && _parent._isChanging == false)
            {
                bool siblingsAllHaveState = _parent.SubNodes.Cast<DirectoryNode>().All(i => i.IsSelected == value);
                _parent.IsSelected = siblingsAllHaveState ? value : null;
            }

            // A null value is only set from below and is not pushed down to the children.
            if (value.HasValue)
            {
                foreach (DirectoryNode onlyNode in SubNodes.OfType<DirectoryNode>())
                    onlyNode.IsSelected = value;
            }

            RaisePropertyChanged();
            _isChanging = false;

            if (_changeInitiator == this)
            {
                _changeInitiator = null;
                _vm.NodeSelectionUpdated();
            }
        }
    }

    public void Load()
    {
        if (_isLoaded)
            return;

        // The flag is set before listing the folders, so a folder that fails to list is not
        // retried. It is left with no children.
        _isLoaded = true;
        SubNodes.Clear();

        try
        {
            DirectoryInfo folderNode = new(FullPath);
            foreach (DirectoryInfo dir in folderNode.GetDirectories())
                SubNodes.Add(new DirectoryNode(dir.Name, dir.FullName, this, _vm));
        }
        catch
        {
            // ignored
        }
    }
}
