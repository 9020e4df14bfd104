/*
 * Describes how an SSO sign-in widget should behave and builds the URL it loads. A caller builds
 * an SsoConfig with the widget's state flags, client type, instruction text choice and ticket
 * count. GenerateSsoUrl(config, reauth) then picks a URL scheme by the current environment: the
 * listed test environments get the path-style URL from GenerateNewSsoUrl, and every other
 * environment gets the query-string embed URL. Both builders prefix Overrides.SsoBaseUrl and take
 * the locale from LocaleHelper.
 */
using Networking;

namespace Dorleren.Omt.Express.UI.Sso
{
    using System;
    using System.Net.Http;
    using System.Text;
    using Dorleren.Omt.Service.Shared;
    using Dorleren.Omt.Service.Shared.Locale;

    public class SsoConfig
    {
        /// <summary>
        /// Flags, so a state can combine values; Full is 3, which sets both IsCreatingAccount and
        /// CanCreateAccount.
        /// </summary>
        [Flags]
        public enum SsoState
        {
            None = 0,
            IsCreatingAccount = 1,
            CanCreateAccount = 2,
            Full = IsCreatingAccount | CanCreateAccount,
        }

        public enum SsoInstructions
        {
            None,
            SignInToContinue,
            DisplayRedeemDetails,
        }

        public enum SsoClient
        {
            ExpressConnect,
            ExpressMarine,
            ExpressWlc,
        }

        public SsoConfig(
            SsoState state, 
            SsoClient client, 
            SsoInstructions instructions = SsoInstructions.None, 
            int ticketCount = 1, 
            bool socialEnabled = true, 
            bool isOptInChecked = true,
            UnitId unitId = null,
            bool canClose = true,
            bool canSkip = false)
        {
            this.State = state;
            this.Client = client;
            this.Instructions = instructions;
            this.RequestedTicketQuantity = ticketCount;
            this.SocialEnabled = socialEnabled;
            this.IsOptInChecked = isOptInChecked;
            this.UnitId = unitId;
            this.CanClose = canClose;
            this.CanSkip = canSkip;
        }

        public SsoState State { get; }

        public SsoClient Client { get; }

        public SsoInstructions Instructions { get; }

        public bool IsOptInChecked { get; }

        public int RequestedTicketQuantity { get; }

        public bool SocialEnabled { get; }
        
        public UnitId UnitId { get; }

        public bool CanClose { get; }

        public bool CanSkip { get; }

        /// <summary>
        /// Passes the two state flags in as booleans. For example, State = CanCreateAccount gives
        /// canCreate = true and isCreating = false. Only the embed URL uses reauth and
        /// SocialEnabled; the new-style URL drops them.
        /// </summary>
        public static string GenerateSsoUrl(SsoConfig config, bool reauth)
        {
            switch (LegacyOverrides.DorlerenEnvironment)
            {
                case Networking.DorlerenEnvironment.INT:
                case Networking.DorlerenEnvironment.UAT:
                case Networking.DorlerenEnvironment.SIT:
                case Networking.DorlerenEnvironment.CHINATEST:
                case Networking.DorlerenEnvironment.CHINAINT:
                    return GenerateNewSsoUrl(config.Client, config.State.HasFlag(SsoConfig.SsoState.CanCreateAccount), config.State.HasFlag(SsoConfig.SsoState.IsCreatingAccount));
                case Networking.DorlerenEnvironment.PROD:
                case Networking.DorlerenEnvironment.CHINAPROD:
                // Any environment value not listed above, as well as PROD and CHINAPROD, falls
                // through to the embed URL.
                default:
                    return GenerateSsoUrl(config.Client, config.State.HasFlag(SsoConfig.SsoState.CanCreateAccount), config.State.HasFlag(SsoConfig.SsoState.IsCreatingAccount), reauth, config.SocialEnabled);
            }
        }

        public static string GenerateSsoUrl(SsoClient ssoClient, bool canCreate, bool isCreating, bool reauth, bool socialEnabled = true)
        {
            var legalTerms = false;

            // Only ExpressConnect turns legal terms on; ExpressWlc and ExpressMarine leave them
            // off.
            if (ssoClient != SsoConfig.SsoClient.ExpressWlc && ssoClient != SsoConfig.SsoClient.ExpressMarine)
            {
                legalTerms = true;
            }

            var language = LocaleHelper.GetDorlerenLocale();
            var sb = new StringBuilder();

            // Booleans are formatted through string.Format, so they appear as "True" or "False" in
            // the query string.
            sb.Append("sso/embed?clientId=SSO_EMBED_CLIENT_ID");
                sb.Append(string.Format("&socialEnabled={0}", socialEnabled));
            sb.Append("&locale=" + language);
            sb.Append(string.Format("&reauth={0}", reauth));
            sb.Append(string.Format("&createAccountShown={0}", canCreate));
            sb.Append(string.Format("&openCreateAccount={0}", isCreating));
            sb.Append("&usernameShown=false");
            sb.Append("&displayNameShown=false");
            // The global opt-in box is always shown unchecked here, whatever IsOptInChecked holds
            // in the config.
            sb.Append("&globalOptInShown=true&globalOptInChecked=false");
            sb.Append(string.Format("&connectLegalTerms={0}", legalTerms));
            sb.Append("&cssUrl=" + Overrides.SsoCssUrl);
            sb.Append("&locationPromptShown=true");

            // The result is the base URL plus the relative path and query built above, with no
            // separator added between them.
            return Overrides.SsoBaseUrl + sb.ToString();
        }

        public static string GenerateNewSsoUrl(SsoClient ssoClient, bool canCreate, bool isCreating)
        {
            var legalTerms = false;

            if (ssoClient != SsoConfig.SsoClient.ExpressWlc && ssoClient != SsoConfig.SsoClient.ExpressMarine)
            {
                legalTerms = true;
            }
            
            var clientId = "SSO_CLIENT_ID_DEFAULT";

            // The client id depends on both flags. For example, ExpressConnect without create
            // gives SHOW_LEGAL_TERMS, ExpressWlc with create gives SHOW_CREATE_ACCOUNT, and
            // ExpressConnect with create falls to the final else and keeps DEFAULT.
            if (!canCreate && legalTerms)
            {
                clientId = "SSO_CLIENT_ID_SHOW_LEGAL_TERMS";
            }
            else if (canCreate && !legalTerms)
            {
                clientId = "SSO_CLIENT_ID_SHOW_CREATE_ACCOUNT";
            }
            else if (!canCreate && !legalTerms)
            {
                clientId = "SSO_CLIENT_ID_DEFAULT";
            }
            else
            {
                clientId = "SSO_CLIENT_ID_DEFAULT";
            }

            // The CHINATEST environment gets a suffix on whichever client id was chosen.
            clientId += LegacyOverrides.DorlerenEnvironment == Networking.DorlerenEnvironment.CHINATEST ? "_ChinaTest" : string.Empty;

            var language = LocaleHelper.GetDorlerenLocale();

            var sb = new StringBuilder();
            sb.Append("mobile/sso/" + language);
            // isCreating picks the create-account page over the sign-in page. canCreate only
            // affects the client id.
            sb.Append(isCreating ? "/create-account" : "/sign-in");
            sb.Append("?clientId=" + clientId);
            

            return Overrides.SsoBaseUrl + sb.ToString();
        }
    }
}
