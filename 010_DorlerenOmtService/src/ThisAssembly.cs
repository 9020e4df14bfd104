/// <summary>
/// Exposes source control and version details of the build as compile-time string and bool
/// constants, grouped into nested classes for the repository state, the base version and the
/// semantic version. Because they are const, their values are copied into the reading code at
/// compile time.
/// </summary>
internal class ThisAssembly {
    public class Git {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "tags/production/6.21.0^0";
        public const string Commit = "4a9129cf";
        public const string Sha = "4a9129cff88da2f23513b5ce6d488e51d10e8d15";
        public const string Commits = "3231";
        public const string Tag = "production/6.21.0";
        public const string BaseTag = "production/6.21.0";

            
        public class BaseVersion {
            public const string Major = "0";
            public const string Minor = "0";
            public const string Patch = "0";
            }
                
        public class SemVer {
            public const string Major = "0";
            public const string Minor = "0";
            public const string Patch = "3231";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Default";
            }
        }
    }
