/*
 * Sends tracking events to the native data library declared in DllImport, and holds the event
 * names and categories they use. Init loads the library; each event method logs the name, hands
 * the native LM_TrackEvent call to a new thread and returns 0 at once, so the caller never waits
 * for or sees the native result. The category is the name of a BigDataEvritraDriverMgrCategory
 * member. Key/value pairs are passed in one of three ways: none, one by ref, or two in an array,
 * with pairCount set to match. Exceptions raised on the worker thread are logged and dropped.
 */
using GarvoTia.Commons;
using System;
using System.Threading;

namespace GarvoTia
{
    public static class BigDataMethod
    {
        #region 大数据接口使用（大数据新加）
        //1、 链接dll初始化
        public static int Init()
        {
            // The native return value is passed through unchanged, and any exception, such as the
            // library failing to load on first use, is logged and turned into 0.
            try
            {
                int result = DllImport.LM_Init();

                return result;
            }
            catch (Exception e)
            {
                LogHelper.Info(string.Format("nit error: {0}", e.Message));
                return 0;
            }
        }

        /// <summary>
        /// 业务事件
        /// </summary>
        /// <param name="eventName">事件名称，详见附件</param>
        /// <param name="_dm">代码战士，暂无</param>
        public static uint businessEvent(string eventName, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> businessEvent: {0}", eventName));
            // Each call gets its own thread, and new threads are foreground by default, so a
            // normal process shutdown waits for a pending track call to finish.
            Thread trd = new Thread(() =>
            {
                try
                {
                    // With pairCount 0 the default ParamPair only satisfies the ref parameter, and
                    // the native side is told to read no pairs.
                    ParamPair param = new ParamPair();
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Business.ToString(), eventName, _dm, 1, 0, ref param);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            // Returns 0 before the thread has run, whatever LM_TrackEvent later returns.
            return 0;
        }

        /// <summary>
        /// 显示事件
        /// </summary>
        /// <param name="eventName">事件名称，详见附件</param>
        /// <param name="_dm">代码战士，暂无</param>
        public static uint showEvent(string eventName, string key, string value, string key2, string value2, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> showEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    // Fields are set straight on the array elements, which works only while
                    // ParamPair is a value type. The two pairs go over as one contiguous array
                    // with pairCount 2, for example mode/be and then supportFullSpeed/1.
                    ParamPair[] paramArr = new ParamPair[2];
                    paramArr[0].Key = key;
                    paramArr[0].Value = value;
                    paramArr[1].Key = key2;
                    paramArr[1].Value = value2;
                    // The category string is the enum member name, here Show.
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Show.ToString(), eventName, _dm, 1, 2, paramArr);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// 报告事件
        /// </summary>
        /// <param name="eventName">事件名称，详见附件</param>
        /// <param name="_dm">代码战士，暂无</param>
        public static uint reportEvent(string eventName, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> reportEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    ParamPair param = new ParamPair();
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Report.ToString(), eventName, _dm, 1, 0, ref param);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// 上传报告
        /// </summary>
        /// <param name="eventName">事件名称，详见附件</param>
        public static uint reportEvent(string eventName, string key, string value, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> reportEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    // One filled pair is passed by ref with pairCount 1, so the native side reads
                    // exactly that entry.
                    ParamPair param = new ParamPair();
                    param.Key = key;
                    param.Value = value;
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Report.ToString(), eventName, _dm, 1, 1, ref param);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// 按钮点击 无参数
        /// </summary>
        public static uint clickEvent(string eventName, string _dm = "GarvoTia")
        {
            // A call with two strings, such as clickEvent(ClickClose, "GarvoTia"), binds to this
            // overload, so the second string lands in _dm rather than being sent as a key.
            LogHelper.Info(string.Format("BigData-> clickEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    ParamPair param = new ParamPair();
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Click.ToString(), eventName, _dm, 1, 0, ref param);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// 按钮单个参数
        /// </summary>
        public static uint clickEvent(string eventName, string key, string value, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> clickEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    ParamPair param = new ParamPair();
                    param.Key = key;
                    param.Value = value;
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Click.ToString(), eventName, _dm, 1, 1, ref param);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// 单个按钮双参数
        /// </summary>
        public static uint clickEvent(string eventName, string key, string value, string key2, string value2, string _dm = "GarvoTia")
        {
            LogHelper.Info(string.Format("BigData-> clickEvent: {0}", eventName));
            Thread trd = new Thread(() =>
            {
                try
                {
                    // Same two-pair layout as showEvent, sent under the Click category.
                    ParamPair[] paramArr = new ParamPair[2];
                    paramArr[0].Key = key;
                    paramArr[0].Value = value;
                    paramArr[1].Key = key2;
                    paramArr[1].Value = value2;
                    DllImport.LM_TrackEvent(BigDataEvritraDriverMgrCategory.Click.ToString(), eventName, _dm, 1, 2, paramArr);
                }
                catch (Exception ex)
                {
                    LogHelper.Info(string.Format("clickEventError: {0}", ex.Message));
                }
            });
            trd.Start();
            return 0;
        }

        /// <summary>
        /// Event-name strings passed as eventName. The cooling windows send ShowDialog through
        /// showEvent when they open and ClickClose through clickEvent when they close.
        /// </summary>
        public class BigDataEvritraDriverMgrEvent
        {
            public class CoolingBigData
            {
                /// <summary>
                /// 智能风扇管理
                /// </summary>
                public static string ShowDialog = "FB3725";
                /// <summary>  切换模式触发
                /// 点击切换模式
                /// </summary>
                public static string ClickModel = "FB3726";
                /// <summary>  关闭弹框触发
                /// 点击关闭
                /// </summary>
                public static string ClickClose = "FB3727";
            }
        }

        /// <summary>
        /// Only the member names reach the native side, through ToString, so renaming a member
        /// changes the category string that is sent; for example, Click is sent as "Click".
        /// </summary>
        public enum BigDataEvritraDriverMgrCategory
        {
            /// <summary>
            /// 按钮
            /// </summary>
            Click,
            /// <summary>
            /// 显示
            /// </summary>
            Show,
            /// <summary>
            /// 业务
            /// </summary>
            Business,
            /// <summary>
            /// 报告
            /// </summary>
            Report
        }
        #endregion
    }
}
