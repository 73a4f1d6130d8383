/*
 * Decides at startup what this process does from a numeric type. An uninstall request resets the
 * fan mode and exits. The first instance merges style dictionaries and opens one of three windows.
 * Any later instance forwards the type as a window message to the running window and exits with
 * code -2. A named mutex kept in a field tells the first instance from later ones, and the
 * constants serve both as command-line values and as the message ids that MainWindow's hook
 * switches on.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using GarvoTia.Commons;
using GarvoTia.Model.P780CoolingMode;

namespace GarvoTia
{
    /// <summary>
    /// Application
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held for the life of the process, so later instances that create the same name learn
        /// they are not first.
        /// </summary>
        System.Threading.Mutex mutex;
        /// <summary>
        /// 由Pcm发过来消息
        /// </summary>
        public const int ShowWin = 1046;//0x416   Pcm向散热发显示的消息Pcm点击散热图标即可显示
        /// <summary>
        /// 向Pcm发消息以告知Pcm已经卸载
        /// </summary>
        public const int UnInstaled = 1047;//0x417
        /// <summary>
        /// Pcm发过来的退出消息
        /// </summary>
        public const int PCMExit = 9312;
        /// <summary>
        /// 静音模式-无UI模式
        /// </summary>
        public const int Quite3Mode = 1048;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetEnvironmentVariable(string lpName, string lpValue);

        internal bool IsFirstWindow()
        {
            bool isFirstInstance = false;
            // Only the first call creates the mutex; on a later call isFirstInstance stays false,
            // so a second call in the same process returns false.
            if (mutex == null)
            {
                string appNameString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                // Initially owned and named after the assembly; isFirstInstance is true only when
                // no mutex of that name existed yet.
                mutex = new System.Threading.Mutex(true, appNameString, out isFirstInstance);
            }
            return isFirstInstance;
        }
        public App(int type = ShowWin)
            : base()
        {
            #region 卸载处理
            if (type == UnInstaled)
            {
                UnInstall();
                return;
            }
            #endregion
            #region 非卸载处理

            bool isFirstInstance = IsFirstWindow();
            LogHelper.Info(string.Format("app IsFirstWindow =  {0}", isFirstInstance));

            // PCMExit never opens a window, even in a first instance, and falls through to
            // forwarding. Example: "1048" in a first instance opens MainWindowSpecial, while
            // "1048" in a later instance is sent as message 1048 to the running window.
            if (isFirstInstance
                && type != PCMExit)
            {
                //先第一个创建窗体,添加资源库,并创建新的应用实例显示窗体
                AddResourceDictionary();
                bool isSupportFullSpeed = IsShowFullSpeedUI();
                LogHelper.Info(string.Format("first win ,create window isSupportFullSpeed = {0}", isSupportFullSpeed));
                // Quite3Mode wins over the full-speed check. Any other type, whether ShowWin or an
                // unknown number, opens MainWindowFullSpeed when the hardware reports support and
                // MainWindow otherwise.
                if (type == Quite3Mode)
                {
                    MainWindowSpecial window = new MainWindowSpecial();
                    window.Show();
                }
                else if (isSupportFullSpeed)
                {
                    MainWindowFullSpeed window = new MainWindowFullSpeed();
                    window.Show();
                }
                else
                {
                    MainWindow window = new MainWindow();
                    window.Show();
                }
            }
            else//再处理无窗体的应用实例
            {
                LogHelper.Info("app second into type = " + type);
                if (type != UnInstaled)
                {
                    SendMessageToWin(type);
                }
            }

            #endregion
        }

        /// <summary>
        /// 判断是否支持全速
        /// </summary>
        /// <returns></returns>
        private bool IsShowFullSpeedUI()
        {
            bool ret = false;
            try
            {
                int mode = 0;
                // Only a successful native call that reports mode 1 gives true; mode 0 or 2, a
                // failed call or an exception gives false.
                if (DllImport.IsSupportFullSpeedMode_DT(ref mode))
                {
                    LogHelper.Info(string.Format("IsShowFullSpeedUI mode = {0}", mode));
                    if (mode == 1)
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
            return ret;
        }

        private void SendMessageToWin(int type)
        {
            LogHelper.Info(string.Format("send msg {0} to GarvoTia", type));

            IntPtr handle = GetWinHandle();
            if (handle != IntPtr.Zero)
            {
                WndHelper.SendMessage((int)handle, type, IntPtr.Zero, IntPtr.Zero);
            }
            // The process exits with code -2 whether or not a target window was found, so a later
            // instance never reaches its own message loop.
            Application.Current.Shutdown();
            Environment.Exit(-2);
        }

        /// <summary>
        /// Writes SMART_FAN_MODE.CUSTOM, the mode the Best Experience button uses, then exits with
        /// code -2. On success the exit happens inside the try, so the shutdown flag only acts when
        /// something in the try throws.
        /// </summary>
        public static void UnInstall(bool shutdown = false)
        {
            try
            {
                bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.CUSTOM);
                LogHelper.Info(string.Format("set SetSmartFanMode rec = {0}", rec));
                Application.Current.Shutdown();
                Environment.Exit(-2);
            }
            catch (Exception ex)
            {
                LogHelper.Info(string.Format("DisEnable GarvoTia Error, Message= {0}", ex.Message));
            }

            if (shutdown)
            {
                Application.Current.Shutdown();
            }
        }

        private void AddResourceDictionary()
        {
            ResourceDictionary dt = new ResourceDictionary();
            dt.Source = new Uri("/Styles/ButtonStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(dt);

            dt = new ResourceDictionary();
            dt.Source = new Uri("/Resources/Resdefinition.xaml", UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(dt);
        }

        /// <summary>
        /// Looks up the window by title first. Otherwise it takes the first GarvoTia process with a
        /// main window, which can be this process itself.
        /// </summary>
        private IntPtr GetWinHandle()
        {
            IntPtr handle = WndHelper.FindWindow(null, "扬天P780散热");
            if (handle != IntPtr.Zero)
            {
                return handle;
            }
            var processes = System.Diagnostics.Process.GetProcessesByName("GarvoTia");
            if (processes != null && processes.Count() > 0)
            {
                var process = processes.FirstOrDefault(s => s.MainWindowHandle != IntPtr.Zero);
                if (process != null)
                {
                    return process.MainWindowHandle;
                }
            }
            return IntPtr.Zero;
        }
    }
}
