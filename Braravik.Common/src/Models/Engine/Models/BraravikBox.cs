using System.Runtime.InteropServices;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// The coordinates structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BraravikBox
    {
        /// <exclude />
        public int Left;

        /// <exclude />
        public int Top;

        /// <exclude />
        public int Right;

        /// <exclude />
        public int Bottom;
    }
}
