namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
   using System.Windows.Controls;

   /// <summary>
   /// Interaction logic for RearrangeItemsView.xaml
   /// </summary>
   public partial class RearrangeItemsView : UserControl
   {
      /// <summary>
      /// The view holds no logic of its own; lists and buttons are all defined in the markup.
      /// </summary>
      public RearrangeItemsView()
      {
         InitializeComponent();
      }
   }
}
