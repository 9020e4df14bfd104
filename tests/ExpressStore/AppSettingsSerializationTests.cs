/*
 * Writes a settings dictionary with Serializer and reads it back with Deserializer. It checks that
 * strings, an int, a float, a long, a boolean, a list and a nested dictionary come back with the
 * same values and the same types.
 */
using System.Collections;
using System.Collections.Generic;
using Dorleren.Connect.IQ.Serialization;
using Xunit;

namespace Tests.ExpressStore
{
    /// <summary>
    /// Connect IQ app settings as the settings page reads them back from the device's file.
    /// </summary>
    public class AppSettingsSerializationTests
    {
        [Fact]
        public void SettingsWrittenBySerializerReadBackWithTheirNestedValues()
        {
            var settings = new Dictionary<object, object>
            {
                ["name"] = "Trail",
                ["count"] = 3,
                ["limits"] = new List<object> { 1.5f, 100000000000L, "km" },
                ["enabled"] = true,
                ["nested"] = new Dictionary<object, object> { ["name"] = 2.25d }
            };

            // Deserialize returns a sequence of values, and one top-level dictionary was written,
            // so exactly one value is expected.
            var values = Deserializer.Deserialize(Serializer.Serialize(settings));

            var read = Assert.IsAssignableFrom<IDictionary>(Assert.Single(values));
            Assert.Equal("Trail", read["name"]);
            Assert.Equal(3, read["count"]);
            // The elements are compared as objects, so 1.5f must come back as a float and
            // 100000000000L as a long; a converted number type would not be equal.
            Assert.Equal(new object[] { 1.5f, 100000000000L, "km" }, (IEnumerable)read["limits"]);
            Assert.Equal(true, read["enabled"]);
            Assert.Equal(2.25d, ((IDictionary)read["nested"])["name"]);
        }
    }
}
