/*
 * A secondary dashboard pod: icon and highlight paths, title, body text, an enabled flag and a
 * click command.
 */
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
	public interface ISecondaryPod
	{
        string HighlightPath { get; }

        string IconPath { get; }

		string Title { get; }
		
		string Body { get; }

        bool IsEnabled { get; }

        ICommand ClickCommand { get; }
    }
}
