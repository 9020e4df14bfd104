using System.Diagnostics;
using System.Reflection;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Settings
{
    /// <summary>
    /// The copyright notice of the program, opened from the About page.
    /// </summary>
    public class CopyrightViewModel : DialogViewModelBase
    {
        public CopyrightViewModel()
        {
            CloseCommand = new RelayCommand(CloseDialog);
        }

        public string CopyrightText => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright;

        public RelayCommand CloseCommand { get; }
    }
}
