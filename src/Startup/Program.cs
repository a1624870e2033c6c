/*
 * Starts the desktop application as a single-instance Windows Forms app. Main initializes the
 * application, then RunStartup shows a splash image and runs the instance with the command-line
 * arguments. The splash is handed to the instance before Run, so OnCreateMainForm can pass it to
 * the main form. A later launch raises StartupNextInstance in the running instance, which shows
 * its existing form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using DVDVideoSoft.Resources;
using FreeDVDVideoConverter.Properties;
using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;

namespace Startup
{
    internal static partial class AppBootstrap
    {
        [STAThread]
        static void Main()
        {
            FreeDVDVideoConverter.Main.InitializeApplication();
            RunStartup();
        }

        /// <summary>Application-settings hook of this bootstrap.</summary>
        static partial void ConfigureInstance(SingleInstanceApplication app);

        internal static void RunStartup()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            string[] args = Environment.GetCommandLineArgs();
            SingleInstanceApplication mya = new SingleInstanceApplication();
            string programName = Assembly.GetExecutingAssembly().GetName().Name;
            Splash theSplash = null;
            // Any failure loading the splash is swallowed and theSplash stays null, so every later
            // splash step is skipped.
            try
            {
                String assemblyName = typeof(CommonData).Assembly.GetName().Name;
                // The resource name is the assembly name followed by the image file name.
                theSplash = Splash.ShowSplash(programName, new Bitmap(typeof(CommonData).Assembly.GetManifestResourceStream(assemblyName + ".DVDVideoCoverSplash.png")));
                mya.SetSplash2(theSplash);
            }
            catch
            {
            }
            try
            {
                // Run blocks until the application ends; in a second launch it passes the
                // arguments to the first instance and returns.
                mya.Run(args);
            }
            catch (CaughtAndHandledException)
            {
                // This exception type only closes the splash and shows no error dialog.
                if (theSplash != null) theSplash.Close();
            }
            catch (Exception ex)
            {
                if (theSplash != null) theSplash.Close();
                ShowRetCodeForm exceptionDlg = new ShowRetCodeForm(Programs.GetHumanName(programName), ex.Message, ShowRetCodeForm.Mode.InternalError);

                exceptionDlg.ProgramPageUrlSubstring = Programs.GetProgramPageUrlSubstring(programName);

                exceptionDlg.Icon = Resources.MainIcon;
                exceptionDlg.ShowModal();
            }
            // This also closes the splash after a normal return from Run.
            if (theSplash != null) theSplash.Close();
        }

        public partial class SingleInstanceApplication : WindowsFormsApplicationBase
        {
            private Splash splash;

            public SingleInstanceApplication()
            {
                // The hook runs first, so the settings below override any it makes to those
                // properties.
                ConfigureInstance(this);
                IsSingleInstance = true;
                EnableVisualStyles = true;
                StartupNextInstance += new StartupNextInstanceEventHandler(OnStartupNextInstance);
            }

            /// <summary>
            /// This must be called before Run, because OnCreateMainForm reads splash.
            /// </summary>
            public void SetSplash2(Splash theSplash)
            {
                splash = theSplash;
            }

            private void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
            {
                e.BringToForeground = true;
                MainForm.Show();
            }

            protected override void OnCreateMainForm()
            {
                MainForm = new FreeDVDVideoConverter.Main();
                if (splash != null)
                {
                    (MainForm as FreeDVDVideoConverter.Main).SetSplash(splash);
                }
            }
        }
    }
}
