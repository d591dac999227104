namespace Braravik.Common.PreDefined
{
    /// <summary>
    /// Represents a collection of predefined regular expressions mapped to their string keys.
    /// </summary>
    public static class PreDefRegex
    {
        /// <summary>
        /// Lookup of regular expressions by key; holds a single entry.
        /// </summary>
        public static readonly Dictionary<string, string> Regex = new (){
            {"a", "a"}
        };
    }
}
