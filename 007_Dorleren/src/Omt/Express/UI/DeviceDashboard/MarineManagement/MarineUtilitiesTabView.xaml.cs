using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
   /// <summary>
   /// Interaction logic for MarineUtilitiesTabView.xaml
   /// </summary>
   public partial class MarineUtilitiesTabView : UserControl
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public MarineUtilitiesTabView()
      {
         // Loads the XAML that binds the Remove button to RemoveCommand.
         InitializeComponent();
      }
   }
}
