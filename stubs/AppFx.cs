// Stand-in for the maker's application framework (DVDVideoSoft.AppFx): the base form of its programs with
// settings, log, localization, themes, the extension host and the update check. Written from its callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFx
{
    public delegate void VoidStringDelegate(string value);

    public enum UIProgressState { NoProgress, Normal }

    public static class Defs
    {
        /// <summary>Setting keys of the framework.</summary>
        public enum PN { OutputFolder, ShutDown, AccelerateEncoding, ForbidAccelerateEncodingOption, Culture, Theme, UpdateUrl }

        public enum ACT { OnAppThemeChanged }
    }

    public static class StartupServices
    {
        /// <summary>
        /// Applies the saved UI culture of the calling program, or the system's, to the thread; en when the
        /// program has no resources for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize()
        {
            Assembly program = Assembly.GetCallingAssembly();
            string culture = new SettingsProvider(program.GetName().Name).getString(Defs.PN.Culture.ToString());
            if (culture == "")
                culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            LocalizationManager.SetThreadCulture(LocalizationManager.GetSupportedCultures(program).Contains(culture) ? culture : "en");
        }
    }

    public class DvsMain : Form
    {
        public static BaseLog Log = new BaseLog(Path.Combine(SettingsProvider.Folder, "log.txt"));

        /// <summary>Nothing activates the program here: no key exists.</summary>
        protected readonly bool m_bActivated;
        protected bool m_bShowOfferScreen;
        protected LocalizationManager locMgr;
        protected ThemeLoader themeLoader = new ThemeLoader();
        protected AppExtender appExtender = new AppExtender();
        protected UpdateChecker updateChecker;
        private readonly SettingsProvider provider;
        private Splash splash;
        private bool converting;

        public DvsMain()
        {
            provider = new SettingsProvider(GetType().Assembly.GetName().Name);
            locMgr = new LocalizationManager(GetType().Assembly, provider);
            locMgr.Add(this);
            updateChecker = new UpdateChecker(provider, GetType().Assembly.GetName().Version);
            themeLoader.Load(provider.getString(Defs.PN.Theme.ToString()));
        }

        static DvsMain()
        {
            Application.ThreadException += OnThreadException;
        }

        /// <summary>An error in a handler is logged and shown; the program goes on.</summary>
        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.Error(BaseLog.ExceptionToString(e.Exception));
            new ShowRetCodeForm(Programs.GetHumanName(Application.ProductName), e.Exception.Message, ShowRetCodeForm.Mode.InternalError).ShowModal();
        }

        public SettingsProvider GetProvider()
        {
            return provider;
        }

        public void SetSplash(Splash theSplash)
        {
            splash = theSplash;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            SetTheme(false);
            if (splash != null)
                splash.Close();
        }

        /// <summary>Stand-in for the sound device: logs the finish sound and plays nothing.</summary>
        protected void PlayFinishSound(Functions.FinishSound sound)
        {
            Log.Debug("Finish sound: " + sound);
        }

        /// <summary>Applies the loaded theme's colours; the controls without colours of their own take them.</summary>
        public void SetTheme(bool refresh)
        {
            BackColor = themeLoader.BackColor;
            ForeColor = themeLoader.ForeColor;
            if (refresh)
                Refresh();
        }

        protected string getAppTitleWithVersion()
        {
            AssemblyName name = GetType().Assembly.GetName();
            return Programs.GetHumanName(name.Name) + " " + name.Version;
        }

        protected void displayProgress(float percent, int current, int total)
        {
            converting = true;
            Text = string.Format("{0:0}% {1}", percent, getAppTitleWithVersion());
        }

        protected void changeProgressState(UIProgressState state)
        {
            if (state != UIProgressState.NoProgress)
                return;
            converting = false;
            Text = getAppTitleWithVersion();
        }

        public bool IsConverting()
        {
            return converting;
        }

        protected virtual string getOutputFolder()
        {
            return provider.getString(Defs.PN.OutputFolder.ToString());
        }

        protected void ResetOutputFolder()
        {
            provider.set(Defs.PN.OutputFolder.ToString(), FileUtils.GetMyVideoFolderPath());
        }

        /// <summary>Sets the texts that the program's code writes itself in the current culture.</summary>
        protected internal virtual void SetTranslateText()
        {
        }
    }

    public class LocalizationManager
    {
        private readonly List<Form> forms = new List<Form>();
        private readonly SettingsProvider provider;

        public LocalizationManager(Assembly program, SettingsProvider provider)
        {
            this.provider = provider;
            SupportedCultures = GetSupportedCultures(program);
        }

        public IList<string> SupportedCultures { get; private set; }

        /// <summary>en and each culture folder that holds the program's satellite resources.</summary>
        public static IList<string> GetSupportedCultures(Assembly program)
        {
            string satellite = program.GetName().Name + ".resources.dll";
            return new[] { "en" }.Concat(Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory)
                .Where(dir => File.Exists(Path.Combine(dir, satellite))).Select(Path.GetFileName)).ToList();
        }

        public static void SetThreadCulture(string name)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo(name);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        public void Add(Form form)
        {
            forms.Add(form);
        }

        public void ApplyCultureForAll(string name)
        {
            SetThreadCulture(name);
            foreach (DvsMain form in forms.OfType<DvsMain>())
                form.SetTranslateText();
        }

        public void WriteCurrentCulture()
        {
            provider.set(Defs.PN.Culture.ToString(), Thread.CurrentThread.CurrentUICulture.Name);
        }
    }

    public class ThemeLoader
    {
        public static readonly string[] Names = { "Light", "Blue" };

        public string Name { get; private set; }

        public Color BackColor
        {
            get { return Name == "Blue" ? Color.LightSteelBlue : SystemColors.Control; }
        }

        public Color ForeColor
        {
            get { return Name == "Blue" ? Color.Navy : SystemColors.ControlText; }
        }

        /// <summary>Picks the named theme, the first one for an unknown name.</summary>
        public void Load(string name)
        {
            Name = Names.Contains(name) ? name : Names[0];
        }
    }

    /// <summary>The extension host. No extensions are installed here, so an action runs none.</summary>
    public class AppExtender
    {
        public void DoAction(Defs.ACT action, Form form, ThemeLoader loader, object first, object second)
        {
        }
    }

    public class UpdateChecker
    {
        private readonly SettingsProvider provider;
        private readonly Version current;

        public UpdateChecker(SettingsProvider provider, Version current)
        {
            this.provider = provider;
            this.current = current;
        }

        /// <summary>
        /// Reads the newest version from the update address in settings, by default the version file beside
        /// the program, and tells whether it is newer than the running one.
        /// </summary>
        public void checkForUpdate(bool silent, bool automatic)
        {
            string url = provider.getString(Defs.PN.UpdateUrl.ToString());
            if (url == "")
                url = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version.txt")).AbsoluteUri;
            string text;
            try
            {
                Version newest = new Version(new WebClient().DownloadString(url).Trim());
                text = newest > current ? "A newer version is available: " + newest : "You have the newest version: " + current;
            }
            catch (Exception ex)
            {
                text = "The update check failed: " + ex.Message;
            }
            DvsMain.Log.Debug(text);
            if (!silent)
                MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
