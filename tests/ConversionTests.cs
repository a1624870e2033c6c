/*
 * These tests drive a conversion through the main form as a user would. They click the convert
 * button, then pump messages until the progress dialog's display mode reaches Completed. After
 * that they check the files in the output folder, the last line in the dialog's list and the
 * form's converting state. The cases are two checked titles converted, a disc folder deleted after
 * it was loaded, the shut-down option kept across a new main form with its warning shown, and a
 * cancel partway through.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.VideoFileToIPOD;
using Xunit;

namespace FreeDVDVideoConverter.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Reads the text of every item in the dialog's one ListView; Single throws if the dialog
        /// holds no ListView or more than one.
        /// </summary>
        private static string[] Lines(FormProgress dialog)
        {
            return dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// Runs on the UI thread inside Ui.Run; WaitFor pumps that thread's messages, so the
        /// conversion's updates reach the dialog while the test waits, and it fails after 60
        /// seconds.
        /// </summary>
        private static FormProgress Convert(Main main)
        {
            Ui.Get<Button>(main, "convertButton").PerformClick();
            FormProgress dialog = Ui.Get<FormProgress>(main, "progressForm");
            Ui.WaitFor(() => dialog.DisplayMode == ProgressDisplayMode.Completed);
            return dialog;
        }

        [Fact]
        public void CheckedTitlesAreConvertedIntoTheOutputFolder()
        {
            Ui.Run(() =>
            {
                string output = Ui.EmptyFolder("converted");
                Main main = Ui.NewMain(Ui.Dvd, "OutputFolder", output);
                FormProgress dialog = Convert(main);
                // Both titles of the generated disc end up in the folder, each named from the disc
                // folder MOVIE, the title number and the profile's extension.
                Assert.Equal(new[] { "MOVIE - Title 1.mp4", "MOVIE - Title 2.mp4" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name));
                Assert.Equal(new ProcessingString(ProcessingString.StringKind.Success).Text, Lines(dialog).Last());
                Assert.False(main.IsConverting());
                main.Close();
            });
        }

        [Fact]
        public void AnItemThatFailsEndsOnTheFailureLine()
        {
            Ui.Run(() =>
            {
                // The VIDEO_TS files are copied flat into a new folder so the main form loads
                // titles from it; the folder is deleted only after loading, so the failure happens
                // during conversion rather than at load.
                string disc = Ui.EmptyFolder("removed");
                foreach (string file in Directory.GetFiles(Path.Combine(Ui.Dvd, "VIDEO_TS")))
                    File.Copy(file, Path.Combine(disc, Path.GetFileName(file)));
                Main main = Ui.NewMain(disc, "OutputFolder", Ui.EmptyFolder("failed"));
                Directory.Delete(disc, true);
                FormProgress dialog = Convert(main);
                Assert.Equal(StringResources.AllFilesConversionFailed, Lines(dialog).Last());
                main.Close();
            });
        }

        [Fact]
        public void ShutDownAfterConversionIsKeptAcrossARestartAndAsksFirst()
        {
            Ui.Run(() =>
            {
                Main main = Ui.NewMain(Ui.Dvd, "OutputFolder", Ui.EmptyFolder("shutdown"));
                // Checking the item and closing the form stores the setting; a second Main reads
                // the same settings file, and RefreshShutDownItem, called with the form as sender,
                // must show the item checked again.
                Ui.Get<ToolStripMenuItem>(main, "shutDownMenuItem").Checked = true;
                main.Close();
                main = new Main();
                main.Show();
                Ui.Call(main, "RefreshShutDownItem", main, EventArgs.Empty);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "shutDownMenuItem").Checked);
                // The watcher is armed before Convert because the warning form opens while the
                // conversion is being waited on; closing it lets the test go on.
                Func<bool> warned = Ui.OnDialog(form => form is ShutDownWarningForm, form => form.Close());
                Convert(main);
                Assert.True(warned());
                main.Close();
            });
        }

        [Fact]
        public void CancelStopsTheEncoderAndClearsTheDialog()
        {
            Ui.Run(() =>
            {
                string output = Ui.EmptyFolder("cancelled");
                Main main = Ui.NewMain(Ui.Dvd, "OutputFolder", output);
                Ui.Get<Button>(main, "convertButton").PerformClick();
                FormProgress dialog = Ui.Get<FormProgress>(main, "progressForm");
                // Waits until the dialog lists three lines, then cancels through the convert state
                // menu item, which must hide the dialog and empty its list.
                Ui.WaitFor(() => Lines(dialog).Length == 3);
                Ui.Get<ToolStripMenuItem>(main, "convertStateMenuItem").PerformClick();
                Ui.WaitFor(() => !dialog.Visible);
                Assert.Empty(Lines(dialog));
                // The second title's file must not exist, so the cancel lands before that title is
                // written.
                Assert.False(File.Exists(Path.Combine(output, "MOVIE - Title 2.mp4")));
                main.Close();
            });
        }
    }
}
