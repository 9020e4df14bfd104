/*
 * Models the add-device help screen as a small tree of items, each holding a localized display
 * name, a pack URI for its graphic and, for group items, an array of children. Leaf items are
 * shared static readonly instances built with the two-argument constructor, so their Children stay
 * null. Group items (Root and VivoSeries) are built anew on every property read from those shared
 * leaves. VivoSeries picks its child list from CurrentCountryCode at the moment it is read, so
 * that field must be set before the tree is built for the China list to appear.
 */
using System;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public sealed class AddDeviceHelpItem
    {
        /// <summary>
        /// Gets the default help dashboard view
        /// </summary>
        public static AddDeviceHelpItem Root
        {
            // Each read returns a new top-level item with no name or graphic. Its nine children
            // are shared leaf instances plus the VivoSeries group, which is rebuilt here and so
            // reflects the current country code.
            get
            {
                //build the list of AddDeviceItems
                return new AddDeviceHelpItem(null, null, new[] 
                {
                    AutomotivePnd,
                    EdgeSeries,
                    FenixApproachOutdoor,
                    ForerunnerSeries,
                    InDashSystems,
                    IndexScale,
                    MarineAndCharts,
                    VivoSeries,
                    Other,
                });
            }
        }

        /// <summary>
        /// Gets the VivoSeries device item
        /// </summary>
        public static AddDeviceHelpItem VivoSeries
        {
            get
            {
                // The China list is the six regular entries followed by two China-specific ones,
                // eight in all. For example, with CurrentCountryCode set to "CN" the group ends
                // with DorlerenActiveSeries and DorlerenMove; with any other value those two are
                // absent.
                return new AddDeviceHelpItem
                (
                    Express.Properties.Resources.VivoSeries,
                    "pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo.png",
                    IsInChina() ? 
                    new[]
                    {
                        VivoactiveSeries,
                        VivofitSeries,
                        Vivomove,
                        VivomoveHr,
                        VivosmartSeries,                        
                        Vivosport,
                        DorlerenActiveSeries,
                        DorlerenMove
                    }: 
                    new[]
                    {
                        VivoactiveSeries,
                        VivofitSeries,
                        Vivomove,
                        VivomoveHr,
                        VivosmartSeries,
                        Vivosport
                    }
                );
            }
        }

        public string DisplayName
        {
            get;
            private set;
        }
        
        public string GraphicPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Null for every leaf, because only the array constructor assigns it; the template
        /// selector treats a non-null value as marking a group.
        /// </summary>
        public AddDeviceHelpItem[] Children
        {
            get;
            private set;
        }

        private const string RelativeGraphicPath = "pack://application:,,,/Resources/Graphics/";

        // Account for the product name updates to Ant+ Devices with the Express 4.5 update
        public bool IsAntDevice { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDeviceHelpItem"/> class.
        /// Private c-tors so can't create instances elsewhere.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <param name="graphicPath">The graphic path.</param>
        /// <param name="children">The children.</param>
        private AddDeviceHelpItem(String displayName, String graphicPath, AddDeviceHelpItem[] children)
        {
            // Group items keep IsAntDevice false, since this overload has no flag to set.
            DisplayName = displayName;
            GraphicPath = graphicPath;
            Children = children;
        }

        /// <summary>
        /// A two-argument call resolves here with isAntDevice false, because the array overload
        /// needs three arguments; only VivofitSeries and Vivomove pass true.
        /// </summary>
        private AddDeviceHelpItem(String displayName, String graphicPath, Boolean isAntDevice = false)
        {
            DisplayName = displayName;
            GraphicPath = graphicPath;
            IsAntDevice = isAntDevice;
        }

        /// <summary>
        /// Gets whether they are in China and want vivo products rendered for China
        /// </summary>
        public static String CurrentCountryCode;
        /// <summary>
        /// Exact, case-sensitive match against "CN": a null code, or one cased differently such as
        /// "cn", yields false and the non-China list.
        /// </summary>
        private static Boolean IsInChina()
        {
            return CurrentCountryCode == "CN";
        }

        /// <summary>
        /// Gets the members of this class!
        /// </summary>
        public static readonly AddDeviceHelpItem AutomotivePnd = new AddDeviceHelpItem(Properties.Resources.DriveNuviAndAutomotive, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_pnd.png");
        public static readonly AddDeviceHelpItem EdgeSeries = new AddDeviceHelpItem(Properties.Resources.EdgeSeries, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_edge.png");
        public static readonly AddDeviceHelpItem FenixApproachOutdoor = new AddDeviceHelpItem(Properties.Resources.FenixApproachAndOutdoor, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_outdoor.png");
        public static readonly AddDeviceHelpItem ForerunnerSeries = new AddDeviceHelpItem(Properties.Resources.ForerunnerSeries, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_forerunner.png");
        public static readonly AddDeviceHelpItem InDashSystems = new AddDeviceHelpItem(Properties.Resources.InDashSystems, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_aoem.png");
        public static readonly AddDeviceHelpItem IndexScale = new AddDeviceHelpItem(Properties.Resources.IndexScale, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_Index_Device.png");
        public static readonly AddDeviceHelpItem InReach = new AddDeviceHelpItem(Properties.Resources.InReach, @"pack://application:,,,/Resources/Graphics/Express_Default_Graphics_InReachExplorePlus.png");
        public static readonly AddDeviceHelpItem MarineAndCharts = new AddDeviceHelpItem(Properties.Resources.MarineAndCharts, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_marine.png");
        public static readonly AddDeviceHelpItem VivoactiveSeries = new AddDeviceHelpItem(Properties.Resources.Vivoactive, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivoactive.png");
        /// <summary>
        /// Shares the vivoactive graphic with VivoactiveSeries but uses a China-specific display
        /// name; it is listed only in the China vivo group.
        /// </summary>
        public static readonly AddDeviceHelpItem DorlerenActiveSeries = new AddDeviceHelpItem(Properties.Resources.VivoactiveChina, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivoactive.png");
        public static readonly AddDeviceHelpItem VivofitSeries = new AddDeviceHelpItem(Properties.Resources.Vivofit, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivofit.png", true);
        public static readonly AddDeviceHelpItem Vivomove = new AddDeviceHelpItem(Properties.Resources.Vivomove, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivomove.png", true);
        /// <summary>
        /// Reuses the vivomove HR graphic with a China-specific name, and unlike Vivomove is not
        /// marked as an ANT device.
        /// </summary>
        public static readonly AddDeviceHelpItem DorlerenMove = new AddDeviceHelpItem(Properties.Resources.VivomoveChina, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivomoveHR.png");
        public static readonly AddDeviceHelpItem VivomoveHr = new AddDeviceHelpItem(Properties.Resources.VivomoveHR, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivomoveHR.png");
        public static readonly AddDeviceHelpItem VivosmartSeries = new AddDeviceHelpItem(Properties.Resources.Vivosmart, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivosmart.png");
        public static readonly AddDeviceHelpItem Vivosport = new AddDeviceHelpItem(Properties.Resources.Vivosport, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_vivo_vivosport.png");
        public static readonly AddDeviceHelpItem Other = new AddDeviceHelpItem(Properties.Resources.Other, @"pack://application:,,,/Resources/Graphics/Express_Add_Help_Question_Device.png");
    }
}
