using System.Collections.Generic;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Defines a device's market segment
   /// </summary>
   public enum MarketSegment
   {
      /// <summary>May not be supported and doesn't belong to a market segment</summary>
      Unspecified,
      /// <summary>May be supported but doesn't belong to a market segment</summary>
      Unknown,
      /// <summary>Golf</summary>
      Golf,
      /// <summary>Automtotive</summary>
      Automotive,
      /// <summary>Smartwatch</summary>
      Fitness,
      /// <summary>Outdoor</summary>
      Outdoor,
      /// <summary>AviationPortable</summary>
      AviationPortable,
      /// <summary>Marine</summary>
      Marine,
      /// <summary>Wellness</summary>
      Wellness,
      /// <summary>
      /// Entries without summaries are still valid members; the numeric values follow declaration
      /// order, so inserting or reordering members changes the integers that are stored and cast
      /// back.
      /// </summary>
      Kenwood,
      /// <summary> Outdoor With Connect </summary>
      OutdoorWithConnect,
      /// <summary> Fitness Band </summary>
      Smartband,
      /// <summary> Action Camera </summary>
      ActionCamera,
      /// <summary>
      /// More than one raw segment string maps to this member, so converting back to a raw string
      /// is not one-to-one.
      /// </summary>
      HondaBeans,
      /// <summary> GolfAccessory </summary>
      GolfAccessory,
      /// <summary> BikeAccessory </summary>
      BikeAccessory,
      /// <summary> WiFiScale </summary>
      WiFiScale,
      Toyota,
      /// <summary> Vector </summary>
      Vector,
      /// <summary> Aviation </summary>
      AviationFitness,
      /// <summary> SmartCollar </summary>
      SmartCollar,
      /// <summary> Fusion RV </summary>
      FusionRV,
      /// <summary> Vivomove </summary>
      Vivomove,
      /// <summary> AutomotiveWorldWide </summary>
      AutomotiveWorldWide,
      /// <summary>
      /// New members belong at the end of the enum, because the data store keeps segments as
      /// integers cast directly to this type.
      /// </summary>
      Carmax,
      HondaGemini,
      /// <summary> ACTCP </summary>
      AOEMCTP,
      AOEMRHB,
      Gartavik,
      /// <summary> BaseballSensor </summary>
      Baseball,
      /// <summary> WebUpdater </summary>
      WebUpdater
   }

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
         {"fusionrv",           MarketSegment.FusionRV},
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
         // A null or empty raw value means no segment was given, which is reported differently
         // from an unrecognised one.
         if (string.IsNullOrEmpty(segment))
         {
            return MarketSegment.Unspecified;
         }

         MarketSegment type;
         // Lookup is case-insensitive through lowercasing, so "Golf" and "GOLF" both give Golf;
         // any string missing from the table gives Unknown rather than failing.
         return SegmentTypeDictionary.TryGetValue(segment.ToLower(), out type) ? type : MarketSegment.Unknown;
      }
   }
}
