using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.Categories
{
    /// <summary>Interaction logic for ShopCategoryView.xaml.</summary>
    public partial class ShopCategoryView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="ShopCategoryView" /> class.</summary>
        public ShopCategoryView()
        {
            // Builds the category buttons and the list of recommended products from the bindings.
            InitializeComponent();
        }
    }
}
