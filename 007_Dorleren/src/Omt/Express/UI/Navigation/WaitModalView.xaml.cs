using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public partial class WaitModalView : UserControl
    {
        public WaitModalView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog observes its task once it is shown (WaitModalViewModel): the task's end closes it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as WaitModalViewModel)?.ObserveTaskCommand.Execute(null);
        }
    }
}
