/*
 * Per-account settings keyed by the account Guid through SettingsBase, holding a download date for
 * each marine chart subscription key. Get returns the stored instance for that account or, when
 * there is none, a fresh one carrying that Guid.
 */
using System;
using System.Collections.Generic;
using Services;

namespace Dorleren.Omt.Service.Settings
{
    public class AccountSettings : SettingsBase
    {
        [SettingsId]
        public Guid AccountGuid { get; private set; }

        public Dictionary<string, DateTime> MarineChartSubscriptionDownloadDates { get; set; }

        public static AccountSettings Get(Guid accountGuid)
        {
            return Get<AccountSettings>(accountGuid) ?? new AccountSettings(accountGuid);
        }

        private AccountSettings(Guid accountGuid)
            : this()
        {
            AccountGuid = accountGuid;
        }

        private AccountSettings()
        {
            // The Guid constructor chains to this one, so a newly built instance always starts
            // with an empty dictionary rather than null.
            MarineChartSubscriptionDownloadDates = new Dictionary<string, DateTime>();
        }
    }
}
