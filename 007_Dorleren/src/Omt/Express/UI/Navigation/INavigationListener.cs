using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface INavigationListener
    {
        /// <summary>
        /// This handler is called once the view model has been navigated to and placed onto the UI.
        /// </summary>
        Task OnNavigatedToAsync(NavigationDirection direction);
    }
}
