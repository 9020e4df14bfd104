/*
 * Turns a raw market segment string into a MarketSegment value by looking it up in a fixed table
 * of lower-case keys. Some strings share one value; for example, "smartwatch" and "fitness" both
 * give Fitness, and "aoemhondaswonly" and "aoemacuraswonly" both give HondaBeans. Null or empty
 * input gives Unspecified, and any other string not in the table gives Unknown.
 */
using System.Collections.Generic;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{

   /// <summary>
   /// Determines the market segment type or translates the raw value into an easier to read type value
   /// </summary>
   public static class MarketSegmentUtil
   {
      /// <summary> Dictionary of segment types </summary>
      private static readonly IDictionary<string, MarketSegment> SegmentTypeDictionary = new Dictionary<string, MarketSegment>
      {
         {"unspecified",        MarketSegment.Unspecified},
         {"unknown",            MarketSegment.Unknown},
         {"golf",               MarketSegment.Golf},
         {"automotive",         MarketSegment.Automotive},
         {"smartwatch",         MarketSegment.Fitness},
         {"fitness",            MarketSegment.Fitness},
         {"outdoor",            MarketSegment.Outdoor},
         {"aviationportable",   MarketSegment.AviationPortable},
         {"marine",             MarketSegment.Marine},
         {"wellness",           MarketSegment.Wellness},
         {"aoem-kenwood",       MarketSegment.Kenwood},
         {"outdoor w/gc optional",  MarketSegment.OutdoorWithConnect},
         {"smartband",          MarketSegment.Smartband},
         {"actioncamera",       MarketSegment.ActionCamera},
         {"aoemhondaswonly",    MarketSegment.HondaBeans},
         {"aoemacuraswonly",    MarketSegment.HondaBeans},
         {"golfaccessory",      MarketSegment.GolfAccessory},
         {"bikeaccessory",      MarketSegment.BikeAccessory},
         {"wifiscale",          MarketSegment.WiFiScale},
         {"aoem-toyota",        MarketSegment.Toyota},
         {"vector",             MarketSegment.Vector},
         {"aviationfitness",    MarketSegment.AviationFitness},
         {"smartcollar",        MarketSegment.SmartCollar},
         {"fusionrv",           MarketSegment.FusionRv},
         {"vivomove",           MarketSegment.Vivomove},
         {"automotiveworldwide",MarketSegment.AutomotiveWorldWide},
         {"aoem-carmax",        MarketSegment.Carmax},
         {"aoemhondagmf",       MarketSegment.HondaGemini},
         {"aoem-ctp",           MarketSegment.AOEMCTP},
         {"aoem-rhb",           MarketSegment.AOEMRHB},
         {"aoemsuzuki",         MarketSegment.Gartavik},
         {"baseballsensor",     MarketSegment.Baseball},
         {"webupdater",         MarketSegment.WebUpdater}
      };

      /// <summary>
      /// Returns the device segment based on the raw value
      /// </summary>
      /// <param name="segment"></param>
      /// <returns></returns>
      public static MarketSegment GetMarketSegment(string segment)
      {
         // Only null and empty are caught here. A whitespace-only string such as " " falls through
         // to the lookup, finds no key and gives Unknown rather than Unspecified.
         if (string.IsNullOrEmpty(segment))
         {
            return MarketSegment.Unspecified;
         }

         MarketSegment type;
         // Every key in the table is lower case, so lowering the input makes the match
         // case-insensitive. For example, "Golf" becomes "golf" and returns Golf. Spacing still
         // has to match exactly, so "Golf Accessory" finds no key and returns Unknown.
         return SegmentTypeDictionary.TryGetValue(segment.ToLower(), out type) ? type : MarketSegment.Unknown;
      }
   }
}
