/// <summary>
/// Holds compile-time constants describing the source-control state the assembly was built from: a
/// clean tree exactly at a tag, with zero commits past it. BaseVersion and SemVer split that tag
/// into its parts; IsDirtyString is IsDirty as text, and every other value is a string.
/// </summary>
internal class ThisAssembly
{
    public class Git
    {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "tags/3.1.4^0";
        public const string Commit = "690df1b";
        public const string Sha = "690df1b0ccc7609f60d0538c265db680e91b800c";
        public const string Commits = "0";
        public const string Tag = "3.1.4";
        public const string BaseTag = "3.1.4";

        public class BaseVersion
        {
            public const string Major = "3";
            public const string Minor = "1";
            public const string Patch = "4";
        }

        public class SemVer
        {
            public const string Major = "3";
            public const string Minor = "1";
            public const string Patch = "4";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Tag";
        }
    }
}
