/*
 * Drives the main window of a DVD-to-video converter: on load it fills the input list with optical
 * drives and the last used folder, the profile list with all presets and a language menu, then
 * reads the selected source. User choices are saved through GetProvider() as they change,
 * including the last input, subtitle language, output folder, priority index and shutdown flag.
 * The output folder is checked with FileUtils.CheckOutputFolder before it is stored. The progress
 * and options forms are created on first use, kept in fields and registered with locMgr so that
 * later language changes reach them. Several handlers only forward to others, and cancellation
 * always goes through converter.Cancel().
 */
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Presets;
using DVDVideoSoft.Utils;
using DVSDVDVideoConverter;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace FreeDVDVideoConverter
{
    // ReSharper disable once InconsistentNaming
    public partial class Main : DvsMain
    {
        private FormProgress progressDialog;
        /// <summary>
        /// Created once by GetOrCreateProgressForm and reused for later conversions.
        /// </summary>
        private FormProgress progressForm;
        /// <summary>
        /// Created once by GetOptionsForm, so its event subscriptions are added a single time.
        /// </summary>
        private OptionsForm optionsForm;

        /// <summary>
        /// Fills the input, profile and language lists and the output folder, then reads the titles. Run again
        /// from File > load, it clears before it fills.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            inputComboBox.Items.Clear();
            profileComboBox.Items.Clear();
            cultureMenu.DropDownItems.Clear();
            // Only drives reported as DriveType.CDRom are offered as sources.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.CDRom)
                {
                    inputComboBox.Items.Add(drive.Name);
                }
            }
            string lastInput = GetProvider().getString(PN.LastInputFolder.ToString());
            // A saved folder that is not an optical drive is added back, so the previous source
            // reappears after restart.
            if (lastInput != "" && !inputComboBox.Items.Contains(lastInput))
            {
                inputComboBox.Items.Add(lastInput);
            }
            foreach (string culture in locMgr.SupportedCultures)
            {
                // The menu shows the native name, and Tag keeps the culture code that ApplyCulture
                // matches items by.
                ToolStripMenuItem item = new ToolStripMenuItem(CultureInfo.GetCultureInfo(culture).NativeName);
                item.Tag = culture;
                item.Checked = culture == Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                // The foreach variable is fresh on each pass, so each item's handler applies its
                // own culture.
                item.Click += (s, a) => ApplyCulture(culture);
                cultureMenu.DropDownItems.Add(item);
            }
            // The box is filled before a profile is selected, as selecting one validates and stores it.
            outputFolderTextBox.Text = getOutputFolder();
            profileComboBox.Items.AddRange(Preset.All);
            profileComboBox.SelectedIndex = 0;
            refreshTimer.Start();
            if (inputComboBox.Items.Count > 0)
            {
                // IndexOf returns -1 when the saved input is not listed (for example an empty
                // string), and Math.Max turns that into 0, so the first drive is chosen.
                inputComboBox.SelectedIndex = Math.Max(0, inputComboBox.Items.IndexOf(lastInput));
            }
            else
            {
                // With an empty list nothing can be selected, so the source is read here directly.
                ReadDvd();
            }
        }

        private void OnInputChanged(object sender, EventArgs e)
        {
            // Index -1 means no selection, for example after Items.Clear(); there is then nothing
            // to store or read.
            if (inputComboBox.SelectedIndex < 0)
            {
                return;
            }
            GetProvider().set(PN.LastInputFolder.ToString(), inputComboBox.SelectedItem);
            ReadDvd();
        }

        private void OnInputButtonClick(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlgIn = new FolderBrowserDialog())
            {
                if (DialogResult.OK != dlgIn.ShowDialog())
                {
                    return;
                }
                // A folder already in the list is not added twice, so choosing it again only
                // reselects it.
                if (!inputComboBox.Items.Contains(dlgIn.SelectedPath))
                {
                    inputComboBox.Items.Add(dlgIn.SelectedPath);
                }
                inputComboBox.SelectedItem = dlgIn.SelectedPath;
            }
        }

        private void OnSecondaryChanged(object sender, EventArgs e)
        {
            // The first entry (index 0) and no selection (-1) both store an empty string, so only
            // later entries are saved as a subtitle language.
            GetProvider().set(PN.SubTitleLanguage.ToString(), secondaryComboBox.SelectedIndex > 0 ? (string)secondaryComboBox.SelectedItem : "");
            LoadDvdTitles();
        }

        private void OnSecondaryButtonClick(object sender, EventArgs e)
        {
            ReadDvd();
        }

        private void OnProfileChanged(object sender, EventArgs e)
        {
            SetOutputFolderText();
        }

        private Preset GetSelectedPreset()
        {
            return profileComboBox.SelectedItem as Preset;
        }

        private OutputFormat GetAsOutputFormatValue()
        {
            // Requires a selected preset; with none, GetSelectedPreset returns null and this
            // dereferences it.
            return GetSelectedPreset().Format;
        }

        /// <summary>
        /// On a failed check the stored output folder is put back into the box.
        /// </summary>
        private bool IsOutputFolderValid()
        {
            string strFullOutputFolder;
            if (FileUtils.CheckOutputFolder(outputFolderTextBox.Text, out strFullOutputFolder))
            {
                return true;
            }
            // The box goes back to the last accepted folder, so an invalid entry is never left
            // shown.
            outputFolderTextBox.Text = getOutputFolder();
            return false;
        }

        private void UpdateSpaceInfo()
        {
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(getOutputFolder()));
            // Free bytes are divided by 2^30 and printed with one decimal: 53687091200 bytes shows
            // as "50.0 GB".
            hintLabel.Text = string.Format("{0} {1:0.0} GB", drive.Name, drive.AvailableFreeSpace / 1073741824.0);
        }

        private void OnFileMenuClick(object sender, EventArgs e)
        {
            // Evaluated each time the File menu opens, so loading is disabled only while a
            // conversion runs.
            loadMenuItem.Enabled = !IsConverting();
        }

        private void OnConvertMenuClick(object sender, EventArgs e)
        {
            convertStateMenuItem.Enabled = IsConverting();
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            CancelConversion();
        }

        private void OnFileActionClick(object sender, EventArgs e)
        {
            Close();
        }

        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsConverting())
            {
                // The close itself is not cancelled; a running conversion is just told to stop
                // first.
                CancelConversion();
            }
        }

        private FormProgress GetOrCreateProgressForm()
        {
            if (null == progressForm)
            {
                progressForm = new FormProgress(CancelConversion, this, Log);
                // Priority changes made in the progress form come back to SetProcessPriority.
                progressForm.onChangedPriorityHandlerMethod += SetProcessPriority;
                progressForm.ShowProgressInCaption = false;
                progressForm.Icon = Icon;
                // The form opens on the priority index saved by the previous SetProcessPriority
                // call.
                progressForm.SetPriorityIndex(GetProvider().getInt(PN.PriorityIndex.ToString()));
                locMgr.Add(progressForm);
            }
            return progressForm;
        }

        private void SetProcessPriority(int p)
        {
            Log.Debug("ApplyPriority by change index in box");
            ProcessPriorityClass priorityClass;
            // Index 0 to 4 maps from High down to Idle; any other value falls into the default
            // branch and gives Normal.
            switch (p)
            {
                case 0:
                    priorityClass = ProcessPriorityClass.High;
                    break;
                case 1:
                    priorityClass = ProcessPriorityClass.AboveNormal;
                    break;
                default:
                case 2:
                    priorityClass = ProcessPriorityClass.Normal;
                    break;
                case 3:
                    priorityClass = ProcessPriorityClass.BelowNormal;
                    break;
                case 4:
                    priorityClass = ProcessPriorityClass.Idle;
                    break;
            }
            (converter as DVDToVideoConverter).Priority = priorityClass;
            // The index is stored as received, so an out-of-range value such as 7 is saved even
            // though Normal was applied.
            GetProvider().set(PN.PriorityIndex.ToString(), p);
        }

        private void CancelConversion()
        {
            converter.Cancel();
        }

        private void OnShownUpdateTitle(object sender, EventArgs e)
        {
            // Stops the timer started at the end of Main_Load once the window has been shown.
            refreshTimer.Enabled = false;
            Text = getAppTitleWithVersion();
            SetTranslateText();
        }

        private void SetOutputFolderText()
        {
            // Without a preset, for example before the profile list is filled, nothing is checked
            // or saved.
            if (GetSelectedPreset() == null)
            {
                return;
            }

            string strNewOutputFolder = outputFolderTextBox.Text;
            string strNewFullOutputFolder;
            if (!FileUtils.CheckOutputFolder(strNewOutputFolder, out strNewFullOutputFolder))
            {
                // On failure the out value from CheckOutputFolder is what the message box shows;
                // the box keeps the typed text and gets focus so it can be corrected.
                MessageBox.Show(strNewFullOutputFolder, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                UpdateStatus();
                outputFolderTextBox.Focus();
                return;
            }

            GetProvider().set(Defs.PN.OutputFolder.ToString(), strNewOutputFolder);
            // A blank entry is reset, and the next line then shows the folder that
            // getOutputFolder() now returns.
            if (String.IsNullOrEmpty(outputFolderTextBox.Text.Trim()))
            {
                ResetOutputFolder();
            }
            outputFolderTextBox.Text = getOutputFolder();
        }

        private void OnOptionsMenuClick(object sender, EventArgs e)
        {
            // The setting is applied to a live converter only after the dialog closes with OK.
            if (GetOptionsForm().ShowModal(GetProvider()) == DialogResult.OK && converter != null)
            {
                // Property 1 is set to 1 only when m_bActivated is true and the AccelerateEncoding
                // setting is on; otherwise it is 0.
                converter.SetProperty(1, m_bActivated && GetProvider().getBool(Defs.PN.AccelerateEncoding.ToString()) ? 1 : 0);
            }
        }

        private OptionsForm GetOptionsForm()
        {
            if (null == optionsForm)
            {
                optionsForm = new OptionsForm(this);
                optionsForm.Icon = Icon;
                optionsForm.CultureChanged += new VoidStringDelegate(ApplyCulture);
                optionsForm.AppThemeChanged += new VoidStringDelegate(OnThemeChanged);
                optionsForm.CheckUpdatesClicked += CheckForUpdates;
                locMgr.Add(optionsForm);
            }
            return optionsForm;
        }

        private void ApplyCulture(string strCultureName)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace("Culture Name changed to " + strCultureName);
            }

            string strLang = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            // Choosing the language already in use changes nothing and writes nothing.
            if (strCultureName == strLang)
            {
                return;
            }

            int iOldIndex = -1;
            int iNewIndex = -1;
            // One pass finds both the currently checked item and the target item by their culture
            // Tag.
            for (int i = 0; i < cultureMenu.DropDownItems.Count; ++i)
            {
                if ((cultureMenu.DropDownItems[i].Tag as string) == strLang)
                {
                    iOldIndex = i;
                }
                if ((cultureMenu.DropDownItems[i].Tag as string) == strCultureName)
                {
                    iNewIndex = i;
                }
            }

            // A language that has no item in the menu has no check to change.
            if (iOldIndex >= 0)
                (cultureMenu.DropDownItems[iOldIndex] as ToolStripMenuItem).Checked = false;
            if (iNewIndex >= 0)
                (cultureMenu.DropDownItems[iNewIndex] as ToolStripMenuItem).Checked = true;

            // Retranslates every form registered with locMgr and then saves the new culture.
            locMgr.ApplyCultureForAll(strCultureName);
            locMgr.WriteCurrentCulture();
            cultureStatusLabel.Visible = true;
        }

        private void OnThemeChanged(string str)
        {
            if (DvsMain.Log.IsTraceEnabled)
            {
                DvsMain.Log.Trace("Theme combobox slected new theme " + str);
            }

            // The theme is loaded before SetTheme applies it, and the extender is told only after
            // both have run.
            themeLoader.Load(str);
            SetTheme(true);

            if (DvsMain.Log.IsTraceEnabled)
            {
                DvsMain.Log.Trace(NativeInterop.ResourceLoader.DecryptString(5072));
            }

            appExtender.DoAction(Defs.ACT.OnAppThemeChanged, this, themeLoader, null, null);
        }

        private void CheckForUpdates(object sender, EventArgs e)
        {
            updateChecker.checkForUpdate(false, false);
        }

        private void OnCompanyLinkClicked(object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.CompanyRootUrlLangTemplate, false, 0));
        }

        private void ForwardLoadHandler(object sender, EventArgs e)
        {
            Main_Load(sender, e);
        }

        private void ForwardClickHandler(object sender, EventArgs e)
        {
            OnOpenOutputFolder(sender, e);
        }

        private void RefreshAfterEvent(object sender, EventArgs e)
        {
            Application.DoEvents();
        }

        private void ForwardEventHandler(object sender, EventArgs e)
        {
            OnStartButtonClick(sender, e);
        }

        private void OnNoOpEvent(object sender, EventArgs e)
        {
        }

        private void ForwardStateHandler(object sender, EventArgs e)
        {
            OnStateChanged(sender, e);
        }

        private void OnOptionsRequested(object sender, EventArgs e)
        {
            OnOptionsMenuClick(sender, e);
        }

        private void OnBrowseOutputFolder(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlgOut = new FolderBrowserDialog())
            {
                // The dialog starts in the current folder only when that folder exists; otherwise
                // it uses its own default.
                if (Directory.Exists(getOutputFolder()))
                {
                    dlgOut.SelectedPath = getOutputFolder();
                }

                if (DialogResult.OK == dlgOut.ShowDialog())
                {
                    outputFolderTextBox.Text = dlgOut.SelectedPath;
                    // Focus is moved to the box only while no conversion runs.
                    if (!IsConverting())
                    {
                        outputFolderTextBox.Focus();
                    }
                    // The chosen path goes through the same check and save as a typed one.
                    SetOutputFolderText();
                }
            }
        }

        private void OnShutDownChanged(object sender, EventArgs e)
        {
            // Saves the menu item's checked state right away.
            GetProvider().set(Defs.PN.ShutDown.ToString(), shutDownMenuItem.Checked);
        }

        private void RefreshShutDownItem(object sender, EventArgs e)
        {
            // Reloads the checked state from the saved setting, keeping the menu in step with the
            // provider.
            shutDownMenuItem.Checked = GetProvider().getBool(Defs.PN.ShutDown.ToString());
        }

        private void OnCompanyMenuClick(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.CompanyRootUrlLangTemplate, false, 0));
        }

        private void OnCheckUpdatesClick(object sender, EventArgs e)
        {
            CheckForUpdates(sender, e);
        }

        private void OnOpenGuides(object sender, EventArgs e)
        {
            string strUrl = DvsUrls.CompanyRootUrlLangTemplate;
            string strCurLang = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            // An extra path part is inserted unless the current two-letter language equals one of
            // two resource strings.
            if (strCurLang != NativeInterop.ResourceLoader.DecryptString(5144)
                && strCurLang != NativeInterop.ResourceLoader.DecryptString(5158))
            {
                strUrl = strUrl + NativeInterop.ResourceLoader.DecryptString(5172);
            }
            // The guides part and a final resource part are always appended, and the culture name
            // is then filled into the template.
            strUrl = strUrl + DvsUrls.GuidesUrlPart + NativeInterop.ResourceLoader.DecryptString(5178);
            System.Diagnostics.Process.Start(LocaleUtils.FormatDvsStringWithCultureName(strUrl, false, 0));
        }

        private void OnOutputFolderChanged(object sender, EventArgs e)
        {
            // Each time this fires, the box text is checked and, if valid, saved.
            SetOutputFolderText();
            if (!IsConverting())
            {
                outputFolderTextBox.Focus();
            }
        }
    }
}
