/*
 * Starts the application. It turns on DevExpress form skins and registers the skin assemblies,
 * routes unhandled exceptions to ExceptionDialog, and runs MainForm until it closes. FilePath
 * resolves names against the executable's folder. The nested MessageBox shows DevExpress message
 * boxes and falls back to the standard Windows Forms box if the DevExpress call throws.
 */
using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline.Browser
{
    /// <summary>
    /// Program entrace and common routines.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Handles exceptions in main application thread.
        /// </summary>
        static void OnApplication_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // This handles exceptions thrown on the UI thread while the message loop is running.
            ExceptionDialog.ShowDialog(e.Exception);
        }
        static void OnCurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is not always an Exception; in that case the as cast passes null to
            // the dialog.
            ExceptionDialog.ShowDialog(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Joins file name with startup path.
        /// </summary>
        /// <param name="fileName">The file name to combine with.</param>
        /// <returns>Fully qualified file name.</returns>
        public static string FilePath(string fileName)
        {
            // Application.StartupPath is the folder of the executable. Path.Combine returns
            // fileName unchanged when fileName is already rooted.
            return Path.Combine(Application.StartupPath, fileName);
        }

        /// <summary>
        /// Application entrance.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Skins are set up before any form exists, so MainForm and later forms are created
                // with them.
                DevExpress.Skins.SkinManager.EnableFormSkins();
                DevExpress.UserSkins.BonusSkins.Register();
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("Caramel");

                DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.OfficeSkins).Assembly);
                DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.BonusSkins).Assembly);

                // This covers exceptions from threads other than the UI thread. It reports the
                // error but cannot keep the process from ending.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnCurrentDomain_UnhandledException);

                // Both handlers and the visual-style calls must come before Application.Run
                // creates the first window; SetCompatibleTextRenderingDefault throws if a window
                // already exists.
                Application.ThreadException += new ThreadExceptionEventHandler(OnApplication_ThreadException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // This blocks until MainForm closes.
                Application.Run(new MainForm());
            }
            catch (Exception ex)
            {
                // This reports failures during startup or exceptions that escape Run.
                ExceptionDialog.ShowDialog(ex);
            }
        }

        /// <summary>
        /// Message box helper.
        /// </summary>
        public static class MessageBox
        {
            public static void ShowError(string error)
            {
                string caption = "Error";

                // If the DevExpress box throws, the same text is shown in a standard message box.
                // An exception from that fallback is not caught here.
                try
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            public static void Show(string message)
            {
                // The caption is the application's product name rather than a fixed word.
                string caption = Application.ProductName;
                try
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }

            public static bool ShowConfirm(string message)
            {
                string caption = "Confirm";
                DialogResult result = DialogResult.None;

                try
                {
                    result = DevExpress.XtraEditors.XtraMessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                catch
                {
                    result = System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                // Only Yes gives true; No, or any other result, gives false.
                return (result == DialogResult.Yes);
            }
        }
    }
}
