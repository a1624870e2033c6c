/*
 * Prepares and runs DVD title conversion from the main form, then reports its outcome.
 * StartConversion makes sure the output folder exists, gives each checked item an output path,
 * sets up the progress dialog and passes the items to the converter. GetConverter builds the
 * converter once and wires its progress, next-item and completion events back to this form. Each
 * handler moves itself onto the UI thread before it touches the dialog. The handlers write to the
 * progressDialog field, which StartConversion assigns, so StartConversion must run before any
 * event arrives.
 */
using System;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoFileToIPOD;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.VideoUtils;
using System.ComponentModel;
using System.IO;
using Color = System.Drawing.Color;
using Handbrake.Parsing;

namespace FreeDVDVideoConverter
{
    public partial class Main : DvsMain
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartConversion()
        {
            Log.Debug("Starting conversion...");

            // Comes from the provider's OutputFolder setting, or the user's video folder when that
            // setting is empty.
            string outputFolder = getOutputFolder();

            if (!Directory.Exists(outputFolder))
            {
                try
                {
                    Directory.CreateDirectory(outputFolder);
                }
                catch (Exception exc)
                {
                    Log.Error(string.Format("Failed while creating output folder: '{0}'. Error: {1}", outputFolder, BaseLog.ExceptionToString(exc)));
                    
                    // If the folder can't be created, the setting is reset to the video folder and
                    // the browse handler is invoked. Execution then continues to
                    // ProcessConversionItems either way.
                    GetProvider().set(Defs.PN.OutputFolder.ToString(), FileUtils.GetMyVideoFolderPath());

                    OnBrowseOutputFolder(this, EventArgs.Empty);
                }
            }

            // Output paths must be set on the checked items before they reach converter.Convert.
            ProcessConversionItems();

            progressDialog = GetOrCreateProgressForm();
            // The advanced display is used only for more than one item: two checked items give
            // advanced mode, one gives simple mode.
            progressDialog.DisplayMode = GetCheckedItems().Count > 1 ? ProgressDisplayMode.ProgressAdvanced : ProgressDisplayMode.ProgressSimple;

            // Both bars start at 1 until the converter reports progress.
            progressDialog.SetProgress(1);
            progressDialog.SetTotalProgress(1);

            Log.Debug("Starting converter...");

            // Converting
            converter.Convert(GetCheckedItems(), GetAsOutputFormatValue(), false);

            // Opened after Convert is called; the Shown handler wired in GetConverter then tells
            // the converter the client can take notifications.
            GetOrCreateProgressForm().ShowProgressForm(getOutputFolder(), true);

            Log.Debug("Conversion is running.");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IAVConverter GetConverter()
        {
            // The converter is created and wired only on the first call. Later calls reuse it, so
            // event handlers are never attached twice.
            if (converter == null)
            {
                // Create a converter
                converter = new DVDToVideoConverter(Log);

                // Initialize the converter
                converter.Init(m_bActivated ? Helpers.GetPk() : null, false);

                // Temporary files go to the user's Personal (Documents) folder.
                converter.SetTempPath(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                // Register converter event handlers
                converter.ProgressChanged += OnProgressChanged;
                converter.Complete += OnConversionCompleted;
                converter.ProceedToNextItem += OnProceedToNextItem;

                // Attached only once, inside the creation branch, because the progress form is
                // reused across runs.
                GetOrCreateProgressForm().Shown += new EventHandler(converter.ClientIsReadyToReceiveNotifications);

                // Set process priority
                SetProcessPriority(GetProvider().getInt(PN.PriorityIndex.ToString()));
            }

            // Runs outside the null check, so encoding acceleration is applied again on every
            // call, including the call in OnConversionCompleted.
            ApplyEncodingAcceleration();

            return converter;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnProgressChanged(object whoSent, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Converter events can arrive on a worker thread. The handler re-invokes itself
            // synchronously on the UI thread and returns.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<System.ComponentModel.ProgressChangedEventArgs>(OnProgressChanged), new[] { whoSent, e });
                return;
            }

            // Expects UserState to be a ProgressState; any other type leaves cur null.
            var cur = e.UserState as ProgressState;
            // The fraction is dropped for the dialog bars: 42.7 becomes 42. The main window still
            // gets the float value.
            int value = (int)cur.Value;

            // The main window shows total progress, or shows every report in simple mode, where
            // only one item is running.
            if (cur.IsTotal || GetOrCreateProgressForm().DisplayMode == ProgressDisplayMode.ProgressSimple)
                displayProgress((float)cur.Value, 0, 0);

            if (cur.IsTotal)
                progressDialog.SetTotalProgress(value);
            else
                progressDialog.SetProgress(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnProceedToNextItem(object e, DVDVideoSoft.Utils.EventArgs<int> o)
        {
            if (InvokeRequired)
            {
                // Marshals to the UI thread in the same way as OnProgressChanged.
                Invoke(new EventHandler<DVDVideoSoft.Utils.EventArgs<int>>(OnProceedToNextItem), new[] { e, o });
                return;
            }

            Log.Debug("Proceeding to next item(s).");

            // Resets the current-item bar before the next item starts.
            progressDialog.SetProgress(1d);

            // o.Value is the index of the item in GetCheckedItems. For item 0 the profile name
            // line is added once. For later items the two lines the previous item added (title and
            // converting) are removed, so the profile line stays at the top.
            if (o.Value > 0)
            {
                progressDialog.RemoveLastProcessString();
                progressDialog.RemoveLastProcessString();
            }
            else
                progressDialog.AddProcessString(new ProcessingString(profileComboBox.SelectedItem.ToString(), GetOrCreateProgressForm().GetColor(ProgressColorKind.Current)), false);

            // The index must be within the checked-items list, and the item's Info must be a
            // DVDConversionInfo.
            var dvdInfo = GetCheckedItems()[o.Value].Info as DVDConversionInfo;
            progressDialog.AddProcessString(new ProcessingString(string.Format("{0}: {1}", DVDVideoSoft.Resources.CommonData.Title, dvdInfo.DVDTitle.ToString()), GetOrCreateProgressForm().GetColor(ProgressColorKind.Current)), false);
            progressDialog.AddProcessString(new ProcessingString(StringResources.ConvertingDVD, GetOrCreateProgressForm().GetColor(ProgressColorKind.Current), true), false);

            Log.Debug("Item(s) added.");
        }

        /// <summary>
        /// Method is called on the conversion finish event
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnConversionCompleted(object e, RunWorkerCompletedEventArgs o)
        {
            Log.Debug("Conversion complete event received.");

            changeProgressState(UIProgressState.NoProgress);

            // On cancel the dialog is hidden and cleared and the offer screen is suppressed. No
            // finish sound, result line or shutdown prompt follows.
            if (o.Cancelled)
            {
                GetOrCreateProgressForm().HideAndClear();

                m_bShowOfferScreen = false;

                return;
            }

            var success = true;
            var errNum = 0;

            // Counts non-null error entries. For [null, err, null] errNum is 1, so a single failed
            // item marks the whole run as failed.
            foreach (var err in GetConverter().ErrorInfos)
            {
                if (err == null)
                    continue;

                ++errNum;
            }

            if (errNum > 0)
                success = false;

            FinishConversion(success);

            Log.Debug("Conversion finished.");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FinishConversion(bool success)
        {
            Log.Debug(string.Concat("Converting finished with status: ", success.ToString(), "!"));

            this.Text = getAppTitleWithVersion();

            // Removes the title and "converting" lines left by OnProceedToNextItem for the last
            // item, before the result line is added.
            progressDialog.RemoveLastProcessString();
            progressDialog.RemoveLastProcessString();

            if (success)
            {
                base.PlayFinishSound(DVDVideoSoft.Utils.Functions.FinishSound.Success);

                GetOrCreateProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success), false);
            }
            else
            {
                base.PlayFinishSound(DVDVideoSoft.Utils.Functions.FinishSound.Stopped);

                GetOrCreateProgressForm().AddProcessString(StringResources.AllFilesConversionFailed, FormProgress.CommonIcons.Error, GetOrCreateProgressForm().GetColor(ProgressColorKind.Error));
            }

            GetOrCreateProgressForm().DisplayMode = ProgressDisplayMode.Completed;

            // When the shutdown option is set, the progress dialog is closed first. The machine is
            // shut down only if the user confirms the warning with OK.
            if (GetProvider().getBool(Defs.PN.ShutDown.ToString()))
            {
                GetOrCreateProgressForm().HideAndClear();

                Log.Debug("Shutdown warning shown.");

                var offerWindow = new ShutDownWarningForm(this);

                if (offerWindow.ShowModal() == System.Windows.Forms.DialogResult.OK)
                {
                    Log.Debug("Shutting Down initiated.");

                    Functions.Shutdown(false, true);
                }
            }
        }

        /// <summary>
        /// Method is called when user clicked "Browse Folders" button
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnBrowseOutputFolder2(object e, System.EventArgs o)
        {
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                // The dialog starts at the current folder only when that folder exists.
                if (Directory.Exists(getOutputFolder()))
                    folderDlg.SelectedPath = getOutputFolder();

                if (folderDlg.ShowDialog() != DialogResult.OK)
                    return;

                // Only the text box is changed here. ProcessConversionItems reads the output path
                // from this text box.
                outputFolderTextBox.Text = folderDlg.SelectedPath;
                outputFolderTextBox.Refresh();

                if (!IsOutputFolderValid())
                    outputFolderTextBox.Refresh();

                UpdateSpaceInfo();
            }
        }

        /// <summary>
        /// Method is called when user clicked "Open this convert folder" button
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnOpenOutputFolder(object e, System.EventArgs o)
        {
            string outputFolder = getOutputFolder();

            try
            {
                // Does nothing if the folder already exists. If it can't be created, the error is
                // logged and nothing is opened.
                Directory.CreateDirectory(outputFolder);
            }
            catch (Exception exc)
            {
                Log.Error(string.Format("Failed while creating '{0}'. Error: {1}", outputFolder, BaseLog.ExceptionToString(exc)));
                return;
            }

            // If the text box resolves to an existing file, its containing folder is opened
            // instead of the output folder.
            if (File.Exists(FileUtils.GetFullPath(outputFolderTextBox.Text, GetProvider())))
            {
                FileUtils.OpenContainingFolder(outputFolderTextBox.Text);
                return;
            }
            
            FileUtils.OpenDirectory(outputFolder);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override string getOutputFolder()
        {
            // Uses the video folder when there is no provider or the setting is empty.
            return (GetProvider() != null && !string.IsNullOrEmpty(GetProvider().getString(Defs.PN.OutputFolder.ToString()))) ? GetProvider().getString(Defs.PN.OutputFolder.ToString()) : FileUtils.GetMyVideoFolderPath();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessConversionItems()
        {
            Log.Debug("Setting new target item list.");

            foreach (var x in GetCheckedItems())
            {
                string baseName = "";
                // Any failure here (empty or relative path, drive not ready) is logged and the
                // default file name with the profile's extension is used, so naming still proceeds.
                try
                {
                    // The base name comes from the last input folder, not from the item, so every
                    // item starts from the same name.
                    baseName = GetProvider().getString(PN.LastInputFolder.ToString());

                    Log.Debug(string.Format("Last input folder: '{0}'", GetProvider().getString(PN.LastInputFolder.ToString())));

                    // A disc drive gives the volume label as the name. Any other drive uses the
                    // input folder's name. An empty or relative path makes this throw, which leads
                    // to the catch below.
                    var drive = new DriveInfo(Path.GetPathRoot(baseName));
                    if (drive.DriveType == DriveType.CDRom)
                        baseName = drive.VolumeLabel;
                    else
                        baseName = GetInputFolderName(baseName);

                    // Strips any extension and falls back to the default name when nothing is
                    // left.
                    baseName = Path.GetFileNameWithoutExtension(baseName);
                    if (string.IsNullOrEmpty(baseName))
                        baseName = StringResources.DefaultFileName;

                    // For example, "Movie" with an mp4 profile becomes "Movie.mp4".
                    baseName = Path.ChangeExtension(baseName, string.Format(".{0}", GetAsOutputFormatValue().Extension));
                }
                catch(Exception ex)
                {
                    Log.Debug(string.Format("Destination drive name not found, error: {0}", ex.ToString()));
                    baseName = Path.ChangeExtension(StringResources.DefaultFileName, string.Format(".{0}", GetAsOutputFormatValue().Extension));
                }

                Log.Debug(string.Format("Destination drive found: {0}", baseName));
                Log.Debug(string.Format("Destination folder: {0}", outputFolderTextBox.Text));

                try
                {
                    var dvdInfo = x.Info as DVDConversionInfo;

                    // Example: base "Movie.mp4" and title 3 give "Movie - Title 3.mp4".
                    var newFileName = Path.GetFileNameWithoutExtension(baseName) + " - Title " + (dvdInfo.DVDTitle as Title).TitleNumber + Path.GetExtension(baseName);

                    Log.Debug(string.Format("New file name is: {0}", newFileName));
                    Log.Debug(string.Format("Output folder: {0}", outputFolderTextBox.Text.Trim()));

                    // Combined with the trimmed text box text rather than getOutputFolder(). If
                    // anything here fails, the item keeps its previous OutFilePath.
                    x.OutFilePath = Path.Combine(outputFolderTextBox.Text.Trim(), newFileName);
                }
                catch(Exception ex)
                {
                    Log.Debug(string.Format("Failed while changing file name: {0}", ex.ToString()));
                }
            }

            Log.Debug("Target items has been succesfully changed.");
        }
    }
}
