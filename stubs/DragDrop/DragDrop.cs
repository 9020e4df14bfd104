// Stand-in for the drag-and-drop WPF library (GongSolutions.Wpf.DragDrop), which no registry here serves. Only the
// members that the program calls: the drag and drop descriptions, the default handlers that move the dragged items
// into the target list at the insert position, and the visual-tree helper.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        object Data { get; set; }
        object SourceItem { get; }
        IEnumerable SourceCollection { get; }
        UIElement VisualSource { get; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        IDragInfo DragInfo { get; }
        IEnumerable TargetCollection { get; }
        int InsertIndex { get; }
        UIElement VisualTarget { get; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDragSource
    {
        bool CanStartDrag(IDragInfo dragInfo);
        void StartDrag(IDragInfo dragInfo);
        void Dropped(IDropInfo dropInfo);
        void DragCancelled();
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    public class DefaultDragHandler : IDragSource
    {
        public virtual bool CanStartDrag(IDragInfo dragInfo) => dragInfo.SourceItem != null;

        public virtual void StartDrag(IDragInfo dragInfo)
        {
            // Only the single item under the pointer is dragged. The library makes a list of all
            // the selected items when more than one is selected.
            dragInfo.Data = dragInfo.SourceItem;
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }

        public virtual void Dropped(IDropInfo dropInfo)
        {
        }

        public virtual void DragCancelled()
        {
        }
    }

    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            // Only Move is offered, and no insert adorner is shown. The library gives Copy while
            // Ctrl is held and marks where the items will land.
            dropInfo.Effects = dropInfo.Data != null && dropInfo.TargetCollection is IList list && !list.IsReadOnly
                ? DragDropEffects.Move
                : DragDropEffects.None;
        }

        /// <summary>Takes the dragged items out of their source list and inserts them into the target list.</summary>
        public virtual void Drop(IDropInfo dropInfo)
        {
            if (!(dropInfo.TargetCollection is IList target) || dropInfo.Data == null)
            {
                return;
            }

            var items = dropInfo.Data is IEnumerable enumerable && !(dropInfo.Data is string)
                ? enumerable.Cast<object>().ToList()
                : new List<object> { dropInfo.Data };
            var insertIndex = dropInfo.InsertIndex;
            var source = dropInfo.DragInfo?.SourceCollection as IList;

            foreach (var item in items)
            {
                var index = source?.IndexOf(item) ?? -1;
                if (index >= 0)
                {
                    // Items always leave their source list, so a drop never copies, whatever
                    // Effects says.
                    source.RemoveAt(index);
                    if (ReferenceEquals(source, target) && index < insertIndex)
                    {
                        insertIndex--;
                    }
                }
            }

            insertIndex = System.Math.Max(0, System.Math.Min(insertIndex, target.Count));
            foreach (var item in items)
            {
                target.Insert(insertIndex++, item);
            }
        }
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class VisualTreeExtensions
    {
        public static T GetVisualAncestor<T>(this DependencyObject d) where T : class
        {
            var item = d == null ? null : VisualTreeHelper.GetParent(d);
            while (item != null && !(item is T))
            {
                item = VisualTreeHelper.GetParent(item);
            }

            return item as T;
        }
    }
}
