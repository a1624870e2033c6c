/*
 * These tests check the main form's behavior apart from converting. They cover the output folder
 * box's checks and fallback, the language menu and saved culture, the Options dialog's effect on
 * acceleration, the Exit item and process priority. Most start from an empty folder so no DVD
 * loads. Private controls and fields are read through Ui.Get, stored settings through GetProvider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Xunit;

namespace FreeDVDVideoConverter.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void TheOutputFolderBoxRefusesARelativePathAndFallsBackToTheDefaultWhenEmptied()
        {
            Ui.Run(() =>
            {
                string stored = Ui.EmptyFolder("stored");
                Main main = Ui.NewMain(Ui.EmptyFolder("nodvd"), "OutputFolder", stored);
                TextBox box = Ui.Get<TextBox>(main, "outputFolderTextBox");
                // The form is matched by type name; the watcher is armed before the text changes,
                // so told() being true right after the assignment means a message box opened and
                // was answered before the assignment returned.
                Func<bool> told = Ui.OnDialog(form => form.GetType().Name == "MessageBoxForm", form => form.Close());
                box.Text = "relative";
                Assert.True(told());
                // The refused relative path is not stored; the setting keeps the earlier folder.
                Assert.Equal(stored, main.GetProvider().getString("OutputFolder"));

                // While the box holds the relative path, IsOutputFolderValid returns false and
                // puts the stored folder back into the box.
                Assert.False((bool)Ui.Call(main, "IsOutputFolderValid"));
                Assert.Equal(stored, box.Text);

                // Emptying the box falls back to the user's My Videos folder, shown and stored.
                box.Text = "";
                Assert.Equal(FileUtils.GetMyVideoFolderPath(), box.Text);
                Assert.Equal(box.Text, main.GetProvider().getString("OutputFolder"));
                main.Close();
            });
        }

        [Fact]
        public void TheLanguageMenuChecksSavesAndTranslatesTheStatus()
        {
            Ui.Run(() =>
            {
                // Starts in English so the first menu item is checked whatever culture an earlier
                // test left on the shared thread.
                UseEnglish();
                Main main = Ui.NewMain(Ui.EmptyFolder("nodvd"));
                ToolStripItemCollection items = Ui.Get<ToolStripMenuItem>(main, "cultureMenu").DropDownItems;
                Assert.Equal(new[] { "English", "Deutsch" }, items.Cast<ToolStripItem>().Select(item => item.Text));
                Assert.True(((ToolStripMenuItem)items[0]).Checked);

                // Clicking Deutsch moves the check mark, stores "de" and retranslates the no-DVD
                // status text at once.
                items[1].PerformClick();
                Assert.True(((ToolStripMenuItem)items[1]).Checked);
                Assert.False(((ToolStripMenuItem)items[0]).Checked);
                Assert.Equal("de", main.GetProvider().getString("Culture"));
                Assert.Equal("Keine DVD gefunden", Ui.Get<Label>(main, "cultureStatusLabel").Text);
                main.Close();

                // With the thread culture set to French, clicking Deutsch must still check that
                // item.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("fr");
                main = Ui.NewMain(Ui.EmptyFolder("nodvd"));
                items = Ui.Get<ToolStripMenuItem>(main, "cultureMenu").DropDownItems;
                items[1].PerformClick();
                Assert.True(((ToolStripMenuItem)items[1]).Checked);
                main.Close();
                // The UI thread is shared by every test, so English is set back before the body
                // ends.
                UseEnglish();
            });
        }

        private static void UseEnglish()
        {
            // Sets both the formatting culture and the UI culture that resource lookups use.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en");
        }

        [Fact]
        public void OptionsOkLeavesAccelerationOffWhileNotActivated()
        {
            Ui.Run(() =>
            {
                // Acceleration is stored as on, yet after OK in Options the converter's property 1
                // must read 0; the dialog is modal, so the timer answers it from inside the button
                // click.
                Main main = Ui.NewMain(Ui.EmptyFolder("nodvd"), "AccelerateEncoding", true);
                Ui.OnDialog(form => form is OptionsForm, form => form.DialogResult = DialogResult.OK);
                Ui.Get<Button>(main, "optionsButton").PerformClick();
                DVDToVideoConverter converter = Ui.Get<DVDToVideoConverter>(main, "converter");
                Assert.Equal(0, Ui.Get<Dictionary<int, int>>(converter, "properties")[1]);
                main.Close();
            });
        }

        [Fact]
        public void TheExitItemClosesTheWindow()
        {
            Ui.Run(() =>
            {
                Main main = Ui.NewMain(Ui.EmptyFolder("nodvd"));
                // A form shown with Show is disposed when it closes, so IsDisposed proves the item
                // closed the window.
                Ui.Get<ToolStripMenuItem>(main, "fileActionMenuItem").PerformClick();
                Assert.True(main.IsDisposed);
            });
        }

        [Fact]
        public void APriorityIndexIsAppliedToTheEncoderAndStoredEvenOutOfRange()
        {
            Ui.Run(() =>
            {
                Main main = Ui.NewMain(Ui.EmptyFolder("nodvd"));
                DVDToVideoConverter converter = Ui.Get<DVDToVideoConverter>(main, "converter");
                // Index 4 gives Idle; the out-of-range 9 gives Normal on the converter but is
                // still stored as 9.
                Ui.Call(main, "SetProcessPriority", 4);
                Assert.Equal(ProcessPriorityClass.Idle, converter.Priority);
                Ui.Call(main, "SetProcessPriority", 9);
                Assert.Equal(ProcessPriorityClass.Normal, converter.Priority);
                Assert.Equal(9, main.GetProvider().getInt("PriorityIndex"));
                main.Close();
            });
        }
    }
}
