/*
 * A pair of strings with sequential layout, each marshalled as a pointer to an ANSI C string when
 * passed to native code.
 */
using System.Runtime.InteropServices;

namespace GarvoTia
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ParamPair
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string Key;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Value;

    }
}
