using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Services
{
    /// <summary>
    /// Marks the property whose value tells one stored instance of a settings class from another.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SettingsIdAttribute : Attribute
    {
    }

    /// <summary>
    /// Settings stored as one JSON file for each class, or for each id of a class that marks a
    /// [SettingsId] property, in the program's data folder.
    /// </summary>
    public abstract class SettingsBase
    {
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ContractResolver = new WritablePropertiesResolver()
        };

        /// <summary>
        /// The folder the settings files are kept in.
        /// </summary>
        public static string Folder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "Settings");

        protected static T Get<T>(object id = null) where T : SettingsBase
        {
            var path = GetPath(typeof(T), id);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), SerializerSettings) : null;
        }

        public void Save()
        {
            var idProperty = GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(SettingsIdAttribute)));
            var path = GetPath(GetType(), idProperty?.GetValue(this));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented, SerializerSettings));
        }

        private static string GetPath(Type type, object id) =>
            Path.Combine(Folder, id == null ? $"{type.Name}.json" : $"{type.Name}.{id}.json");

        /// <summary>
        /// Lets the stored values reach properties with private setters.
        /// </summary>
        private sealed class WritablePropertiesResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable = property.Writable || (member as PropertyInfo)?.SetMethod != null;
                return property;
            }
        }
    }
}
