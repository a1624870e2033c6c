/*
 * These tests check start-up. They build the main form through the single-instance application
 * object, show that a settings file the program cannot read ends in the error dialog, and confirm
 * that the saved culture is applied. The settings file lives under SettingsProvider.Folder, which
 * the Ui helpers redirect into the test run.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Startup;
using Xunit;

namespace FreeDVDVideoConverter.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartCreatesTheMainFormLaidOutFromItsResources()
        {
            Ui.Run(() =>
            {
                // InitializeApplication is called before OnCreateMainForm; MainForm is a protected
                // property of WindowsFormsApplicationBase, so it is read by reflection with
                // NonPublic.
                Main.InitializeApplication();
                AppBootstrap.SingleInstanceApplication app = new AppBootstrap.SingleInstanceApplication();
                Ui.Call(app, "OnCreateMainForm");
                Main main = (Main)typeof(Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase).GetProperty("MainForm", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(app);
                Assert.Equal("DVD:", Ui.Get<Label>(main, "inputLabel").Text);
                Assert.Equal("Convert", Ui.Get<Button>(main, "convertButton").Text);
                // The label and button texts and the 560 by 310 client size must come from the
                // form's resources.
                Assert.Equal(new System.Drawing.Size(560, 310), main.ClientSize);
                main.Dispose();
            });
        }

        [Fact]
        public void AnErrorWhileCreatingTheMainFormReachesTheErrorDialog()
        {
            Ui.Run(() =>
            {
                Directory.CreateDirectory(SettingsProvider.Folder);
                // A line without '=' makes the stub SettingsProvider constructor throw, because
                // IndexOf gives -1 and Substring(0, -1) is out of range.
                File.WriteAllText(Path.Combine(SettingsProvider.Folder, "FreeDVDVideoConverter.ini"), "a line that is no setting\n");
                string shown = null;
                Ui.OnDialog(form => form is ShowRetCodeForm, form =>
                {
                    shown = form.Controls.OfType<Label>().Single().Text;
                    form.Close();
                });
                // The watcher is armed before RunStartup, and shown is checked after it returns,
                // so the error dialog must open and be answered during that call with a non-empty
                // message.
                AppBootstrap.RunStartup();
                Assert.NotNull(shown);
                Assert.NotEmpty(shown);
            });
        }

        [Fact]
        public void TheSavedCultureIsAppliedAtStartAndAnUnsupportedOneFallsBackToEnglish()
        {
            Ui.Run(() =>
            {
                // A saved "de" must set the thread culture and translate StringResources; a saved
                // "fr", which is not offered, must leave the UI culture English.
                new SettingsProvider("FreeDVDVideoConverter").set("Culture", "de");
                Main.InitializeApplication();
                Assert.Equal("de", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("Keine DVD gefunden", StringResources.NoDVD);

                new SettingsProvider("FreeDVDVideoConverter").set("Culture", "fr");
                Main.InitializeApplication();
                Assert.Equal("en", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("No DVD found", StringResources.NoDVD);
            });
        }
    }
}
