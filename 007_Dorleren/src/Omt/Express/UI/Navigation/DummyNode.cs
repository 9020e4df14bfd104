/*
 * Placeholder tree node that stands in for unloaded subfolders.
 */
namespace Dorleren.Omt.Express.UI.Navigation;

public class DummyNode : Node { }
