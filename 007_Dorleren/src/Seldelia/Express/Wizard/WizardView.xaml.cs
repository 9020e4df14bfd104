/*
 * Code-behind for the wizard's WPF user control; it holds no logic, and its constructor only loads
 * the markup-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    public partial class WizardView : UserControl
    {
        #region Constructors (1) 

        public WizardView()
        {
            InitializeComponent();
        }

        #endregion Constructors 
    }
}
