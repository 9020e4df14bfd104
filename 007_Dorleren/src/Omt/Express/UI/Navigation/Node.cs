/*
 * Common base for tree items, giving them property-change notification.
 */
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Navigation;

public abstract class Node : ObservableObject { }
