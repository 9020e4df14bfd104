/*
 * Reads a JSON object holding a Title item and a Tips array into one flat SetupCompleteItem array.
 * Each element is tagged as title or tip so that a single list can drive the setup-complete
 * display. Writing is unsupported, so the converter works in one direction only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class SetupCompleteItemsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SetupCompleteItem[]);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            IList<SetupCompleteItem> items = new List<SetupCompleteItem>();

            // For example, an object with a Title and Tips [a, b] yields three items: the title at
            // index 0, then a and b in their original order.
            var jo = JObject.Load(reader);
            var titleItem = jo["Title"].ToObject<SetupCompleteItem>();
            titleItem.ItemType = SetupCompleteItemType.Title;
            items.Add(titleItem);
            var tips =  jo["Tips"].ToObject<SetupCompleteItem[]>();
            foreach (var item in tips)
            {
                item.ItemType = SetupCompleteItemType.Tip;
                items.Add(item);
            }

            return items.ToArray();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
