namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// The strings that the marine views' markup shows, read from the program's resources.
    /// </summary>
    public static class Strings
    {
        public static string MARINE_SUBSCRIPTIONS_CLICK_HERE => Get(nameof(MARINE_SUBSCRIPTIONS_CLICK_HERE));

        public static string MARINE_SUBSCRIPTIONS_GET_UPDATES => Get(nameof(MARINE_SUBSCRIPTIONS_GET_UPDATES));

        public static string VIEW_DETAILS => Get(nameof(VIEW_DETAILS));

        private static string Get(string name) => Properties.Resources.ResourceManager.GetString(name, Properties.Resources.Culture);
    }
}
