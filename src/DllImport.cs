/*
 * Declares P/Invoke entry points into two native libraries: the data-tracking library used by
 * BigDataMethod and the fan-control library used for cooling modes. Each library is loaded on the
 * first call into any of its functions; strings are marshalled as UTF-16 and every function uses
 * the cdecl convention.
 */
using GarvoTia.Commons;
using GarvoTia.ViewModels;
using System.Runtime.InteropServices;

namespace GarvoTia
{
    public class DllImport
    {
        /// <summary>
        /// Both are relative paths three directory levels up. A load failure surfaces as an
        /// exception at the first call, which BigDataMethod.Init catches and turns into 0.
        /// </summary>
        public const string bigdata = @"..\..\..\DataPlugin.dll";
        public const string gameSettingsPluginDll = @"..\..\..\GameSettingsPlugin.dll";

        #region 大数据接口
        //接口1：
        [DllImport(bigdata, EntryPoint = "LM_Initd", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int LM_Init();

        //接口2 
        [DllImport(bigdata, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int LM_Finish();

        //接口3
        [DllImport(bigdata, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint LM_TrackEvent(string category, string action, string label, int labelValue, int pairCount, ref ParamPair pairs);

        /// <summary>
        /// In this array overload the array is marshalled as a pointer to its first element, so
        /// both overloads hand the native side a pointer to pairCount contiguous pairs.
        /// </summary>
        [DllImport(bigdata, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint LM_TrackEvent(string category, string action, string label, int labelValue, int pairCount, ParamPair[] pairs);
        #endregion


        #region CoolControlPlugin
        //com1
        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsSupportSMFanMode_DT(ref int dwMode);

        /// <summary>
        /// The ref int lets the native side write the mode back, and the bool result is marshalled
        /// by default as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSupportThermalMode_DT(ref int dwMode);

        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetSmartFanMode_DT(ref int dwMode);

        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetSmartFanMode_DT(int dwMode);

        #endregion CoolControlPlugin

        #region 全速模式
        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsSupportFullSpeedMode_DT(ref int dwMode);

        [DllImport(gameSettingsPluginDll, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void InitOther();

        #endregion
    }
}
