/*
 * Reads a DVD from the last input folder into a list of conversion items and shows what is
 * selected in the status bar. For each title, LoadDvdTitles picks an audio track and a subtitle
 * that match the stored languages. CreateConversionItem then wraps the title as an item that
 * starts checked. UpdateStatus reads the checked items through GetCheckedItems to set the status
 * text and to enable or disable both convert controls. ReadDvd calls LoadDvdTitles first, then
 * fills the subtitle language list from the items it produced.
 */
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;
using DVSDVDVideoConverter;
using Handbrake.Parsing;
using NativeInterop;
using System;
using System.Collections.Generic;

namespace FreeDVDVideoConverter
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Holds one item per title that could be read; LoadDvdTitles clears and refills it. Every
        /// item's Info is cast to DVDConversionInfo wherever it is read.
        /// </summary>
        private readonly IList<ConversionItem> conversionItems = new List<ConversionItem>();
        /// <summary>
        /// ApplyEncodingAcceleration does nothing while this is null.
        /// </summary>
        private IAVConverter converter;

        public Main()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the disc of the last input folder and offers No and its subtitle languages, with the stored
        /// one selected.
        /// </summary>
        private void ReadDvd()
        {
            // Titles must be loaded first, because the combo box is built from the fresh
            // conversionItems.
            LoadDvdTitles();
            // The handler is detached so that clearing, adding and selecting below do not fire
            // OnSecondaryChanged; it is reattached at the end.
            secondaryComboBox.SelectedIndexChanged -= OnSecondaryChanged;
            secondaryComboBox.Items.Clear();
            // "No" sits at index 0, so it is the fallback selection.
            secondaryComboBox.Items.Add(CommonData.No);
            foreach (ConversionItem item in conversionItems)
            {
                foreach (Subtitle subtitle in ((DVDConversionInfo)item.Info).DVDTitle.Subtitles)
                {
                    // A language shared by several titles is listed once, in the order it is first
                    // met.
                    if (!secondaryComboBox.Items.Contains(subtitle.lang1iso6392))
                    {
                        secondaryComboBox.Items.Add(subtitle.lang1iso6392);
                    }
                }
            }
            // IndexOf gives -1 when the stored language is not in the list, and Math.Max turns
            // that into 0, which selects "No".
            secondaryComboBox.SelectedIndex = Math.Max(0, secondaryComboBox.Items.IndexOf(GetProvider().getString(PN.SubTitleLanguage.ToString())));
            secondaryComboBox.SelectedIndexChanged += OnSecondaryChanged;
        }

        /// <summary>
        /// The name of the DVD folder: ".../MOVIE" and ".../MOVIE/VIDEO_TS" both give "MOVIE".
        /// </summary>
        private static string GetInputFolderName(string path)
        {
            // Trimming first matters: for "D:\MOVIE\VIDEO_TS\" GetFileName would return an empty
            // string. After the trim it returns "VIDEO_TS", which leads to the parent "D:\MOVIE"
            // and so to "MOVIE". Only the platform's own separator is trimmed.
            path = path.TrimEnd(System.IO.Path.DirectorySeparatorChar);
            string name = System.IO.Path.GetFileName(path);
            return name.Equals("VIDEO_TS", StringComparison.OrdinalIgnoreCase) ? System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path)) : name;
        }

        protected override void SetTranslateText()
        {
            // This passes the default DVDNoError, so with no items the label shows the NoDVD
            // message.
            UpdateStatus();
        }

        private void LoadDvdTitles()
        {
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(2782));
            cultureStatusLabel.Text = StringResources.ReadingDVD;
            // The repaint makes the reading message visible before the open call blocks.
            Refresh();
            // Clearing before the open means a failed read leaves no titles from an earlier disc,
            // and UpdateStatus then reports an error.
            conversionItems.Clear();
            DVDToVideoConverter dvdConverter = GetConverter() as DVDToVideoConverter;
            try
            {
                string inputFolder = GetProvider().getString(PN.LastInputFolder.ToString());
                DVDVideoSoft.AppFx.DvsMain.Log.Debug("Loading DVD from: " + inputFolder);
                // On failure the list stays empty, so UpdateStatus turns LastError into a message
                // through GetErrorMessage.
                if (!dvdConverter.OpenAsDVD(inputFolder))
                {
                    DVDVideoSoft.AppFx.DvsMain.Log.Debug(inputFolder + ResourceLoader.DecryptString(2860));
                    UpdateStatus(dvdConverter.LastError);
                    DVDVideoSoft.AppFx.DvsMain.Log.Debug("No dvd in machine");
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception while opening is handled like a failed open: it is logged, the
                // status comes from LastError, and the method returns with no items.
                DVDVideoSoft.AppFx.DvsMain.Log.Error(ResourceLoader.DecryptString(2946) + ex.Message);
                UpdateStatus(dvdConverter.LastError);
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(2990));
                return;
            }

            int titleCount = dvdConverter.TitleCount;
            DVDVideoSoft.AppFx.DvsMain.Log.Debug("Titles count: " + titleCount);
            // A count of zero or less leaves the list empty.
            if (titleCount <= 0)
            {
                UpdateStatus(dvdConverter.LastError);
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3060));
                return;
            }

            // Both stored language codes are read once and compared against every title.
            string audioLanguage = GetProvider().getString(PN.LastAudioTrackLanguage.ToString());
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3098) + audioLanguage);
            string subtitleLanguage = GetProvider().getString(PN.SubTitleLanguage.ToString());
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3130) + subtitleLanguage);

            for (int i = 0; i < titleCount; i++)
            {
                Title title = dvdConverter.GetTitleAt(i);
                // Null titles are skipped, so an item's position can differ from its title index.
                if (title == null)
                {
                    continue;
                }

                IList<int> selectedTracks = new List<int>();
                int subtitleIndex = -1;

                // The break keeps at most one matching audio track per title.
                foreach (AudioTrack track in title.AudioTracks)
                {
                    if (track.iso639_2 == audioLanguage)
                    {
                        selectedTracks.Add(title.AudioTracks.IndexOf(track));
                        break;
                    }
                }

                // Without a match the first track is used; a title with no audio tracks gets an
                // empty selection.
                if (selectedTracks.Count == 0 && title.AudioTracks.Count > 0)
                {
                    selectedTracks.Add(0);
                }

                // subtitleIndex stays -1 when no subtitle matches, which means no subtitle.
                foreach (Subtitle subtitle in title.Subtitles)
                {
                    if (subtitle.lang1iso6392 == subtitleLanguage)
                    {
                        subtitleIndex = title.Subtitles.IndexOf(subtitle);
                        break;
                    }
                }

                conversionItems.Add(CreateConversionItem(title, selectedTracks, subtitleIndex));
            }

            // If every title was null, the list is still empty and UpdateStatus shows NoDVD,
            // because only DVDIsProtected maps to another message.
            UpdateStatus(DVSDVDVideoConverter.DVDVideoConverter.ErrorCode.DVDNoError);
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3170));
        }

        private ConversionItem CreateConversionItem(Title title, IList<int> selectedTracks, int subtitleIndex)
        {
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3208));
            DVDConversionInfo info = new DVDConversionInfo(title);
            info.SelectedAudioTrackIds = selectedTracks;
            // The video track is always the first, and Checked starts true, so every loaded title
            // begins selected for conversion.
            info.SelectedVideoTrackId = 0;
            info.SubtitleId = subtitleIndex;
            info.Duration = title.Duration.TotalSeconds;
            info.OriginalVideoHeight = title.Resolution.Height;
            info.OriginalVideoWidth = title.Resolution.Width;
            info.Checked = true;
            // The source comes from the stored input folder, and the output folder is taken from
            // the text box at load time.
            return new ConversionItem(GetProvider().getString(PN.LastInputFolder.ToString()), outputFolderTextBox.Text, info, null);
        }

        private IList<ConversionItem> GetCheckedItems()
        {
            // A new list is built on each call, keeping the order of conversionItems.
            IList<ConversionItem> checkedItems = new List<ConversionItem>();
            foreach (ConversionItem item in conversionItems)
            {
                if (((DVDConversionInfo)item.Info).Checked)
                {
                    checkedItems.Add(item);
                }
            }
            return checkedItems;
        }

        private string GetErrorMessage(DVSDVDVideoConverter.DVDVideoConverter.ErrorCode err)
        {
            string message = "";
            // Only DVDIsProtected gets its own text; every other code, DVDNoError included, maps
            // to NoDVD.
            if (err != DVSDVDVideoConverter.DVDVideoConverter.ErrorCode.DVDIsProtected)
            {
                message = StringResources.NoDVD;
            }
            else
            {
                message = StringResources.DVDIsProtected;
            }
            return message;
        }

        private void UpdateStatus(DVSDVDVideoConverter.DVDVideoConverter.ErrorCode err = DVSDVDVideoConverter.DVDVideoConverter.ErrorCode.DVDNoError)
        {
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3264));
            // The label is reset first because the multi-title branch appends to it with +=.
            cultureStatusLabel.Text = "";

            if (conversionItems == null || conversionItems.Count == 0)
            {
                cultureStatusLabel.Text = GetErrorMessage(err);
                convertButton.Enabled = false;
                convertMenuItem.Enabled = false;
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3314));
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3356));
                return;
            }

            IList<ConversionItem> checkedItems = GetCheckedItems();
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3406) + checkedItems.Count);

            // There are three cases: none checked, several checked as a summary, and one checked
            // with its own details.
            if (checkedItems.Count == 0)
            {
                cultureStatusLabel.Text = StringResources.NoTitlesForConversion;
            }
            else if (checkedItems.Count > 1)
            {
                double totalDuration = 0d;
                string audioLanguages = "";
                string subtitleLanguage = string.Empty;

                foreach (ConversionItem item in checkedItems)
                {
                    DVDConversionInfo info = item.Info as DVDConversionInfo;
                    Title title = info.DVDTitle as Title;
                    totalDuration += info.Duration;
                    if (title.AudioTracks.Count > 0)
                    {
                        foreach (int trackIndex in info.SelectedAudioTrackIds)
                        {
                            // The substring test keeps each audio language from being listed twice
                            // across titles.
                            if (audioLanguages.IndexOf(title.AudioTracks[trackIndex].iso639_2) < 0)
                            {
                                audioLanguages = audioLanguages + title.AudioTracks[trackIndex].iso639_2 + ResourceLoader.DecryptString(3454);
                            }
                        }
                    }
                    // Only one subtitle language is shown: that of the last checked title with a
                    // valid subtitle id.
                    int subtitleId = info.SubtitleId;
                    if (title.Subtitles.Count > subtitleId && subtitleId >= 0)
                    {
                        subtitleLanguage = title.Subtitles[subtitleId].lang1iso6392;
                    }
                }

                // This trims the tail left after the last appended language; an empty string stays
                // empty.
                audioLanguages = string.IsNullOrEmpty(audioLanguages) ? string.Empty : audioLanguages.Remove(audioLanguages.Length - 2);
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3462) + audioLanguages);
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3494) + subtitleLanguage);

                // The TimeSpan constructor adds up its parts, so the result always equals the
                // whole seconds of totalDuration. For example, 3725 gives 1, 62 and -3595, which
                // adds up to 3725 seconds and displays as 1:02:05.
                int hours = (int)totalDuration / 60 / 60;
                int minutes = (int)totalDuration / 60;
                int seconds = (int)totalDuration - hours * 60 * 60 - minutes * 60;

                cultureStatusLabel.Text += string.Format(ResourceLoader.DecryptString(3532), StringResources.Titles, GetCheckedItems().Count, StringResources.Duration, new TimeSpan(hours, minutes, seconds));
                cultureStatusLabel.Text += string.Format(ResourceLoader.DecryptString(3594), StringResources.AudioTrack, audioLanguages, StringResources.Subtitle, subtitleLanguage);
            }
            else
            {
                DVDConversionInfo info = checkedItems[0].Info as DVDConversionInfo;
                Title title = info.DVDTitle as Title;
                string audioLanguages = "";
                // When audio tracks exist, LoadDvdTitles has selected at least one, so the Remove
                // below has text to trim.
                if (title.AudioTracks.Count > 0)
                {
                    foreach (int trackIndex in info.SelectedAudioTrackIds)
                    {
                        audioLanguages = audioLanguages + title.AudioTracks[trackIndex].iso639_2 + ResourceLoader.DecryptString(3634);
                    }
                    audioLanguages = audioLanguages.Remove(audioLanguages.Length - 1);
                }
                else
                {
                    audioLanguages = string.Empty;
                }

                int subtitleId = info.SubtitleId;
                string subtitleLanguage;
                // An id of -1 yields an empty subtitle language.
                if (title.Subtitles.Count > 0 && subtitleId >= 0)
                {
                    subtitleLanguage = title.Subtitles[subtitleId].lang1iso6392;
                }
                else
                {
                    subtitleLanguage = string.Empty;
                }

                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3640) + audioLanguages);
                DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3672) + subtitleLanguage);
                cultureStatusLabel.Text = string.Format(ResourceLoader.DecryptString(3710), StringResources.Title, title.ToString(), StringResources.AudioTrack, audioLanguages, StringResources.Subtitle, subtitleLanguage);
            }

            // Convert is enabled only while some title is checked, and the menu item follows the
            // button.
            convertButton.Enabled = GetCheckedItems().Count > 0;
            convertMenuItem.Enabled = convertButton.Enabled;
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3770));
        }

        private void OnStartButtonClick(object sender, EventArgs e)
        {
            DVDVideoSoft.AppFx.DvsMain.Log.Debug(ResourceLoader.DecryptString(3820));
            StartConversion();
        }

        private void ApplyEncodingAcceleration()
        {
            if (converter != null)
            {
                // Acceleration is on only when it is enabled and not forbidden; both settings
                // default to false when missing.
                bool useAcceleration = GetProvider().@get<bool>(Defs.PN.AccelerateEncoding.ToString(), false) && !GetProvider().@get<bool>(Defs.PN.ForbidAccelerateEncodingOption.ToString(), false);
                // The choice is passed to the converter as 1 or 0.
                converter.SetProperty(1, useAcceleration ? 1 : 0);
            }
        }
    }
}
