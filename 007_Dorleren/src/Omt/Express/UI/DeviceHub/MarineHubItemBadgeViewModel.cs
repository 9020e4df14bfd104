using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.MarineChartService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Badge for a boat account tile: Locked without a customer guid or on an authorization
    /// failure, Error on any other failure, otherwise the count of charts with an update.
    /// </summary>
    public class MarineHubItemBadgeViewModel : HubItemBadgeViewModelBase
    {
        private readonly IAccount _account;
        private readonly IMarineChartService _marineChartService;
        private readonly ISubService _subService;
        private readonly CustomerGuid _customerGuid;
        public MarineHubItemBadgeViewModel(IAccount account,
                                           INavigationService navigationService,
                                           IMarineChartService marineChartService,
                                           ISubService subService,
                                           Optional<CustomerGuid> customerGuid)
           : base(navigationService)
        {
            _account = account;
            _marineChartService = marineChartService;
            _subService = subService;
            // The guid is read once, so signing in or out later does not change this badge's
            // locked state.
            _customerGuid = customerGuid.Value;

            RefreshBadgeAsync();
        }

        /// <summary>
        /// Sealed because the constructor calls it; a further override would run before its own
        /// constructor body.
        /// </summary>
        protected sealed override async Task RefreshBadgeAsync()
        {
            // The user isn't logged in.
            if (_customerGuid == null)
            {
                BadgeState = BadgeState.Locked;
                return;
            }

            // If the user is logged in, assume default unless we find out otherwise.
            try
            {
                var locale = LocaleHelper.GetDorlerenLocale(_account.Country.Locale);
                // Results are also published so other views learn the chart status without a
                // second request.
                var customerCoverageResponse = await _marineChartService.GetChartsForCustomerAsync(locale, true);

                // Let our controls know our marine status.
                _subService.Publish(new ChartsFoundMessage(customerCoverageResponse));

                AvailableUpdatesCount = customerCoverageResponse.Charts.Count(c => c.Update != null);
                BadgeState = BadgeState.Default;
            }
            // We confirmed the user isn't logged in.
            catch (ITAuthorizationException)
            {
                BadgeState = BadgeState.Locked;
            }
            // Something happened, perhaps a request failed due to being offline or something so fallback to error state
            catch
            {
                BadgeState = BadgeState.Error;
            }
        }
    }
}
