using System;

namespace Dorleren.Omt.Service.Settings
{
    /// <summary>
    /// The special folder under which SettingsManager keeps the settings class that carries it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SpecialFolderSerializableAttribute : Attribute
    {
        public SpecialFolderSerializableAttribute(Environment.SpecialFolder value)
        {
            Value = value;
        }

        public Environment.SpecialFolder Value { get; }
    }
}
