/*
 * Declares P/Invoke entry points: FindWindow and SendMessage from User32, plus the get and set
 * functions for a flip-open status in WrapPlugin.dll.
 */
using System.Runtime.InteropServices;

namespace GarvoTia.Commons
{
    public class WndHelper
    {
        /// <summary>
        /// <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms632680(v=vs.85).aspx"/>
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern System.IntPtr SendMessage(int hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);

        /// <summary>
        /// WrapPlugin.dll is named by a relative path three directories up. Both of its functions
        /// use the Cdecl calling convention, and the getter writes the status into the caller's
        /// uint.
        /// </summary>
        [DllImport("../../../WrapPlugin.dll", EntryPoint = "GetFlipOpenStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetFlipOpenStatus(ref uint enable);

        [DllImport("../../../WrapPlugin.dll", EntryPoint = "SetFlipOpenStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetFlipOpenStatus(uint enable);
    }
}
