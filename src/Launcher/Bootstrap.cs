/*
 * Starts the converter's Windows Forms application as a single instance through the Visual Basic
 * application framework. StartApplication shows a splash built from an embedded icon, stores it in
 * CustomApplication, then calls Run, during which the framework calls OnCreateMainForm to build
 * the main form and pass it the splash. A later launch raises StartupNextInstance in the running
 * process, which shows the existing form. Startup exceptions close the splash, and unexpected ones
 * are reported in an error dialog.
 */
using Microsoft.VisualBasic;
using DVDVideoSoft.AppFxApi;

using System;
using System.Windows.Forms;
using System.Drawing;

namespace Launcher
{
	internal static partial class Bootstrap
	{
		/// <summary>Application-settings hook of this bootstrap.</summary>
		static partial void ConfigureApplication(CustomApplication app);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void StartApplication()
		{
			FreeDVDVideoConverter.Main mainForm = default;
			string[] args = default;
			string programName = default;
			CustomApplication app = default;

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			args = Environment.GetCommandLineArgs();
			app = new CustomApplication();
			programName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

			DVDVideoSoft.Utils.Splash oSplash = null;
			// A failure loading the icon or showing the splash is swallowed, leaving oSplash null
			// so startup continues without one.
			try
			{
				oSplash = DVDVideoSoft.Utils.Splash.ShowSplash(programName, new Bitmap(typeof(DVDVideoSoft.Resources.CommonData).Assembly.GetManifestResourceStream(typeof(DVDVideoSoft.Resources.CommonData).Assembly.GetName().Name + ".icon128.ico")));
				// Must come before Run, because OnCreateMainForm reads the stored splash during
				// Run.
				app.SetSplash2(oSplash);
			}
			catch
			{
			}
			try
			{
				app.Run(args);
			}
			catch (DVDVideoSoft.AppFxApi.CaughtAndHandledException)
			{
				// Only the splash is closed for this exception type; no error dialog is shown,
				// unlike the general case below.
				if (!(oSplash == null))
				{
					oSplash.Close();
				}
				mainForm = null;
			}
			catch (System.Exception ex)
			{
				if (!(oSplash == null))
				{
					oSplash.Close();
				}
				DVDVideoSoft.DialogForms.ShowRetCodeForm showErrorForm = new DVDVideoSoft.DialogForms.ShowRetCodeForm(DVDVideoSoft.Utils.Programs.GetHumanName(programName), ex.Message, DVDVideoSoft.DialogForms.ShowRetCodeForm.Mode.InternalError);
				showErrorForm.ProgramPageUrlSubstring = DVDVideoSoft.Utils.Programs.GetProgramPageUrlSubstring(programName);
				showErrorForm.Icon = FreeDVDVideoConverter.Properties.Resources.MainIcon;
				showErrorForm.ShowModal(null);
			}
			if (mainForm != null)
			{
				System.Windows.Forms.Application.Run(mainForm);
				return;
			}
			// Reached after Run returns or after a startup exception, so a splash still referenced
			// is closed here.
			if (!(oSplash == null))
			{
				oSplash.Close();
			}
		}

		public partial class CustomApplication : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
		{
			/// <summary>
			/// Held as object and cast back to Splash in OnCreateMainForm; stays null when no
			/// splash was shown.
			/// </summary>
			private object splash;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.Diagnostics.DebuggerNonUserCode()]
			public CustomApplication() : base()
			{
				ConfigureApplication(this);
				// With a single instance, a later launch raises StartupNextInstance here instead
				// of starting a second application.
				this.IsSingleInstance = true;
				this.EnableVisualStyles = true;
				this.StartupNextInstance += new Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventHandler(this.HandleStartupNextInstance);
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public void SetSplash2(DVDVideoSoft.Utils.Splash e)
			{
				splash = e;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.Diagnostics.DebuggerNonUserCode()]
			private void HandleStartupNextInstance(object sender, Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs e)
			{
				//App already run and tries to re-run
				e.BringToForeground = true;
				this.MainForm.Show();
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnCreateMainForm()
			{
				this.MainForm = new FreeDVDVideoConverter.Main();
				if (this.splash != null)
				{
					(this.MainForm as FreeDVDVideoConverter.Main).SetSplash((DVDVideoSoft.Utils.Splash)this.splash);
				}
			}
		}
	}
}
