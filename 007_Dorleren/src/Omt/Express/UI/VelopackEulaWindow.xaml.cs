/*
 * Shows the license agreement before install, binds to its own view model and closes when the
 * model requests it. EulaAcceptedAndContinued is true only after the user agrees and clicks
 * install.
 */
using System.Windows;

namespace Dorleren.Omt.Express.UI
{
    public partial class VelopackEulaWindow
    {
        private VelopackEulaWindowViewModel _vm = new VelopackEulaWindowViewModel();

        public bool EulaAcceptedAndContinued
        {
            get { return _vm.HasAgreedToLicense && _vm.InstallClicked; }
        }

        public VelopackEulaWindow()
        {
            DataContext = _vm;

            InitializeComponent();

            _vm.OnRequestClose += (s, e) =>
            {
                Close();
            };
        }
    }
}
