/*
 * Static front for LogEncryption.LogHelper. InitLog must run before logging: until it does, Info
 * and Error write nothing and return -99.
 */
using LogEncryption;
using System;

namespace GarvoTia.Commons
{
    public class LogHelper
    {
        private static LogEncryption.LogHelper _logHelper;

        public static int InitLog()
        {
            int lRet = 0;
            // The constructor reports its status through lRet, and InitLog hands that code back to
            // its caller.
            _logHelper = new LogEncryption.LogHelper(ref lRet, "GarvoTia", 1f);
            return lRet;
        }

        public static int Info(string logString)
        {
            if (_logHelper == null)
            {
                return -99;
            }

            return _logHelper.Info(logString);
        }

        public static int Error(Exception ex)
        {
            if (_logHelper == null)
            {
                return -99;
            }

            return _logHelper.Error(ex);
        }
    }
}
