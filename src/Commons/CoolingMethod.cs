/*
 * Wraps the native fan-mode calls exposed through DllImport into bool results, and logs the name
 * of any native call that fails. IsSupportCooling makes three checks in order and stops at the
 * first one that fails: the support query call itself, its support flag, and a bitmask of
 * supported thermal modes. GetSmartFanMode and SetSmartFanMode pass the mode through as the raw
 * integer codes that SMART_FAN_MODE names.
 */
namespace GarvoTia.Commons
{
    /// <summary>
    /// The firmware's fan-mode codes, as GetSmartFanMode_DT reports them and SetSmartFanMode_DT
    /// takes them.
    /// </summary>
    public enum SMART_FAN_MODE
    {
        QUIET = 1,
        CUSTOM = 2,
        PERFORMANCE = 3,
        FULL = 4,
    }

    public static class CoolingMethod
    {
        public static bool IsSupportCooling()
        {
            int ret = 0;
            // A false return means the native call itself failed; the support answer comes back
            // separately through ret.
            if (!DllImport.IsSupportSMFanMode_DT(ref ret))
            {
                LogHelper.Info("IsSupportSMFanMode_DT: fail");

                return false;
            }

            // The call succeeded but reported zero, which is treated as no fan-mode support at
            // all.
            if (ret == 0)
            {
                LogHelper.Info("Is not Support Thermal mode");
                return false;
            }

            int support_mode = 0;
            if (!DllImport.GetSupportThermalMode_DT(ref support_mode))
            {
                LogHelper.Info("GetSupportThermalMode_DT: fail");

                return false;
            }

            // Bits 1, 2 and 3 must all be set in support_mode. Example: 14 (0b1110) passes, 6 fails.
            if ((support_mode & (1 << 1)) == 0 ||
                (support_mode & (1 << 2)) == 0 ||
                (support_mode & (1 << 3)) == 0)
            {
                LogHelper.Info(string.Format(
                    "GetSupportThermalMode_DT: is not support mode,support mode is {0}", support_mode)
                    );
                return false;
            }
            return true;
        }

        public static bool GetSmartFanMode(ref int mode)
        {
            // The mode is written straight into the caller's variable; compare it with the
            // SMART_FAN_MODE values to interpret it.
            if (!DllImport.GetSmartFanMode_DT(ref mode))
            {
                LogHelper.Info("GetSmartFanMode_DT: fail");
                return false;
            }
            return true;
        }

        public static bool SetSmartFanMode(SMART_FAN_MODE mode)
        {
            // The enum is cast to its underlying code, so SMART_FAN_MODE.FULL is sent as 4.
            if (!DllImport.SetSmartFanMode_DT((int)mode))
            {
                LogHelper.Info("SetSmartFanMode_DT: fail");
                return false;
            }
            return true;
        }


        public static void InitOther()
        {
            DllImport.InitOther();
        }

    }
}
