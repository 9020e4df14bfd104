/// <summary>
/// Holds fixed build metadata describing the source-control state the assembly was built from:
/// whether the tree was dirty, branch, short and full commit hash, commit count, tag, and the
/// major, minor and patch parts of the base and semantic versions. Every member is a string or bool
/// const, so the values are fixed at compile time and copied into any code that references them.
/// </summary>
internal class ThisAssembly
{
    public class Git
    {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "tags/1.6.1^0";
        public const string Commit = "37bc095";
        public const string Sha = "37bc0951bd7baeb5cfda613a02a72166dcd07015";
        public const string Commits = "0";
        public const string Tag = "1.6.1";
        public const string BaseTag = "1.6.1";

        public class BaseVersion
        {
            public const string Major = "1";
            public const string Minor = "6";
            public const string Patch = "1";
        }
        public class SemVer
        {
            public const string Major = "1";
            public const string Minor = "6";
            public const string Patch = "1";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Tag";
        }

    }
}
