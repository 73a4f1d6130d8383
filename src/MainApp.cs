/*
 * Entry point that starts the WPF app either normally or with a numeric type taken from the first
 * argument, which App's constructor uses to pick a window or to forward a message.
 */
using GarvoTia.Commons;
using System;

namespace GarvoTia
{
    /// <summary>
    /// 程序启动器
    /// </summary>
    public class MainApp
    {
        /// <summary>
        /// 主程序入口（双击文件启动软件时，命令行参数包含系统注册在注册表中的关键字）
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            LogHelper.InitLog();
            if (null == args || 0 == args.Length)//正常启动
            {
                App app = new App();
                app.Run();
                return;
            }
            if (args.Length != 0)
            {
                int nType;
                // Only the first argument is read: "1046" gives App(1046), while a non-numeric
                // value such as "abc" is logged and the process ends without running the app.
                if (int.TryParse(args[0], out nType))
                {
                    //无须启动主程序，只需要让散热应用中心隐藏/退出
                    App app = new App(nType);
                    LogHelper.Info(string.Format("toolType={0};", nType));
                    app.Run();
                }
                else
                {
                    LogHelper.Info("input par error");
                }
            }
        }
    }
}
