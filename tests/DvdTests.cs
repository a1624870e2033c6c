/*
 * These tests check how the main form reads a DVD folder into conversion items. They cover each
 * title's audio and subtitle choice and the status text and convert controls when no title is
 * checked or no DVD is found. They also check output paths built from the chosen profile and the
 * name taken for a disc folder. Each test builds its main form from fresh settings on the shared
 * UI thread through Ui.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;
using Xunit;

namespace FreeDVDVideoConverter.Tests
{
    public class DvdTests
    {
        /// <summary>
        /// Takes the conversion item at the index from the form's private list and casts its Info
        /// to DVDConversionInfo; a wrong type or index throws.
        /// </summary>
        private static DVDConversionInfo Info(Main main, int index)
        {
            return (DVDConversionInfo)Ui.Get<IList<ConversionItem>>(main, "conversionItems")[index].Info;
        }

        [Fact]
        public void TitlesAreReadWithTheirTracksAndTheChosenSubtitle()
        {
            Ui.Run(() =>
            {
                // The stored LastAudioTrackLanguage "fra" is in place before the form loads the
                // disc; the first title must then have audio id 1 and subtitle -1, meaning none.
                Main main = Ui.NewMain(Ui.Dvd, "LastAudioTrackLanguage", "fra");
                Assert.Equal(2, Ui.Get<IList<ConversionItem>>(main, "conversionItems").Count);
                Assert.Equal(new[] { 1 }, Info(main, 0).SelectedAudioTrackIds);
                Assert.Equal(-1, Info(main, 0).SubtitleId);
                Assert.True(Ui.Get<Button>(main, "convertButton").Enabled);

                ComboBox subtitles = Ui.Get<ComboBox>(main, "secondaryComboBox");
                Assert.Equal(new object[] { "No", "deu" }, subtitles.Items.Cast<object>());
                // Choosing "deu" in the combo box sets subtitle id 0 on the first title only; the
                // second keeps -1.
                subtitles.SelectedItem = "deu";
                Assert.Equal(0, Info(main, 0).SubtitleId);
                Assert.Equal(-1, Info(main, 1).SubtitleId);

                // With both titles unchecked, UpdateStatus with the no-error code must show the
                // no-titles text and disable Convert.
                Info(main, 0).Checked = Info(main, 1).Checked = false;
                Ui.Call(main, "UpdateStatus", DVSDVDVideoConverter.DVDVideoConverter.ErrorCode.DVDNoError);
                Assert.Equal(StringResources.NoTitlesForConversion, Ui.Get<Label>(main, "cultureStatusLabel").Text);
                Assert.False(Ui.Get<Button>(main, "convertButton").Enabled);
                main.Close();
            });
        }

        [Fact]
        public void AFolderWithoutADvdGivesTheNoDvdTextAndDisablesConvert()
        {
            Ui.Run(() =>
            {
                Main main = Ui.NewMain(Ui.EmptyFolder("empty"));
                Assert.Equal(StringResources.NoDVD, Ui.Get<Label>(main, "cultureStatusLabel").Text);
                Assert.False(Ui.Get<Button>(main, "convertButton").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "convertMenuItem").Enabled);
                main.Close();
            });
        }

        [Fact]
        public void TheChosenProfileSetsTheExtensionOfTheOutputFiles()
        {
            Ui.Run(() =>
            {
                // "/videos" need not exist: ProcessConversionItems only builds the paths and
                // writes nothing.
                Main main = Ui.NewMain(Ui.Dvd, "OutputFolder", "/videos");
                // Index 1 is the second profile, whose extension, mkv, the expected path carries.
                Ui.Get<ComboBox>(main, "profileComboBox").SelectedIndex = 1;
                Ui.Call(main, "ProcessConversionItems");
                Assert.Equal("/videos/MOVIE - Title 2.mkv", Ui.Get<IList<ConversionItem>>(main, "conversionItems")[1].OutFilePath);
                main.Close();
            });
        }

        [Fact]
        public void TheFolderNameOfTheDvdSkipsVideoTs()
        {
            // GetInputFolderName is static, so Ui.Call gets the type and invokes it with no
            // instance; a trailing VIDEO_TS and a trailing slash both give the disc folder name.
            Assert.Equal("MOVIE", Ui.Call(typeof(Main), "GetInputFolderName", "/media/MOVIE/VIDEO_TS"));
            Assert.Equal("MOVIE", Ui.Call(typeof(Main), "GetInputFolderName", "/media/MOVIE/"));
        }
    }
}
