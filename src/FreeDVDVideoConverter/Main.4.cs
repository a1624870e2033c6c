/*
 * Static helpers that each take untyped object arguments, cast them to a concrete WinForms, file
 * system, string, threading, resource or DVD title type, and forward to a single framework or
 * library call. A cast to the wrong type throws InvalidCastException, while a null reference
 * passes through a reference cast unchanged and reaches the wrapped call. The methods keep no
 * state of their own; side effects come only from the wrapped UI, file, dialog and process calls.
 * Menu building chains them: fetch an item's drop-down collection, add a child by text, then
 * attach its click handler and tag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using DVDVideoSoft.Presets;
using DVDVideoSoft.VideoUtils;
using System.IO;
using Handbrake.Parsing;
using System.Threading;
using DVDVideoSoft.Resources;
using System.Globalization;
using System.Diagnostics;
using System.Collections;
using DVDVideoSoft.VideoFileToIPOD;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace FreeDVDVideoConverter
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class Main : DvsMain
    {
        internal static void InitializeApplication()
        {
            StartupServices.Initialize();
        }

        /// <summary>
        /// Always reports true without reading any state, so every caller that checks it takes the
        /// available branch.
        /// </summary>
        internal static bool IsFeatureAvailable()
        {
            return true;
        }

        /// <summary>
        /// Always reports false, so callers testing this option never take the disabled branch.
        /// </summary>
        internal static bool IsOptionDisabled()
        {
            return false;
        }

        /// <summary>
        /// ResourceManager.GetObject returns null when the name is not in the resources, so callers
        /// must cope with a null result.
        /// </summary>
        internal static object GetResourceObject(object manager, object name)
        {
            return ((ResourceManager)manager).GetObject((string)name);
        }

        internal static void SetMainFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static object GetConversionProgressLabel()
        {
            return CommonData.ConversionProgress;
        }

        /// <summary>
        /// Returns the live child collection of a drop-down item, which AddMenuItem and GetItemAt
        /// then operate on.
        /// </summary>
        internal static object GetDropDownItems(object item)
        {
            return ((ToolStripDropDownItem)item).DropDownItems;
        }

        /// <summary>
        /// ToolStripItemCollection.Add(string) creates a new item showing that text and returns it,
        /// so the result can go straight to AddClickHandler and SetItemTag.
        /// </summary>
        internal static object AddMenuItem(object items, object text)
        {
            return ((ToolStripItemCollection)items).Add((string)text);
        }

        internal static object GetItemAt(object items, int index)
        {
            // An index outside the collection throws ArgumentOutOfRangeException.
            return ((ToolStripItemCollection)items)[index];
        }

        /// <summary>
        /// Subscribes with +=, so adding the same handler twice makes it run twice per click.
        /// </summary>
        internal static void AddClickHandler(object item, object handler)
        {
            ((ToolStripItem)item).Click += (EventHandler)handler;
        }

        internal static void SetItemTag(object item, object tag)
        {
            ((ToolStripItem)item).Tag = tag;
        }

        internal static int GetStringCount(object collection)
        {
            return ((ICollection<string>)collection).Count;
        }

        internal static object GetCurrentThread()
        {
            return Thread.CurrentThread;
        }

        internal static object GetUICulture(object thread)
        {
            // The UI culture decides which localized resources are loaded; its Name is a tag such
            // as "en-US", or empty for the invariant culture.
            return ((Thread)thread).CurrentUICulture;
        }

        internal static object GetCultureName(object culture)
        {
            return ((CultureInfo)culture).Name;
        }

        internal static object GetItemTag(object item)
        {
            return ((ToolStripItem)item).Tag;
        }

        internal static bool AreStringsEqual(object first, object second)
        {
            // The string == operator compares ordinally and case-sensitively; two nulls are equal
            // and a single null is unequal, with no exception.
            return (string)first == (string)second;
        }

        internal static int GetControlCount(object collection)
        {
            return ((System.Windows.Forms.Layout.ArrangedElementCollection)collection).Count;
        }

        internal static void SetMenuItemChecked(object item, bool value)
        {
            ((ToolStripMenuItem)item).Checked = value;
        }

        internal static bool StringEndsWith(object text, object value)
        {
            // The single-argument EndsWith compares using the current culture, and an empty value
            // always matches.
            return ((string)text).EndsWith((string)value);
        }

        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object RemoveStringFrom(object text, int startIndex)
        {
            // Keeps only the characters before startIndex; "movie.vob" with 5 gives "movie". A
            // negative index or one past the end throws ArgumentOutOfRangeException.
            return ((string)text).Remove(startIndex);
        }

        internal static int FindStringIndex(object text, object value)
        {
            // IndexOf(string) is culture-sensitive, returns -1 when the value is absent and 0 for
            // an empty value.
            return ((string)text).IndexOf((string)value);
        }

        internal static int FindLastStringIndex(object text, object value)
        {
            // Finds the last occurrence; for "a.b.vob" and "." it returns 3, and RemoveStringFrom
            // with 3 then yields "a.b". A -1 result passed on to RemoveStringFrom would throw.
            return ((string)text).LastIndexOf((string)value);
        }

        internal static object GetParentDirectory(object path)
        {
            // Path.GetDirectoryName returns null for a root such as "C:\" and an empty string for
            // a bare file name.
            return Path.GetDirectoryName((string)path);
        }

        internal static bool IsEmptyString(object text)
        {
            // Whitespace-only text counts as non-empty here.
            return string.IsNullOrEmpty((string)text);
        }

        internal static object JoinTwoStrings(object first, object second)
        {
            // string.Concat treats a null argument as an empty string, so the result is never
            // null.
            return string.Concat((string)first, (string)second);
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static int GetSelectedIndex(object control)
        {
            return ((ListControl)control).SelectedIndex;
        }

        internal static void SetItemEnabled(object item, bool value)
        {
            ((ToolStripItem)item).Enabled = value;
        }

        internal static void SetTimerEnabled(object timer, bool value)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = value;
        }

        internal static object GetFileNameOnly(object path)
        {
            // Strips both folder and last extension: "C:\dvd\movie.vob" gives "movie".
            return Path.GetFileNameWithoutExtension((string)path);
        }

        internal static object GetVideoLabel()
        {
            return CommonData.Video;
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        internal static object ChangeFileExtension(object path, object extension)
        {
            // Adds the dot when missing, so "movie.vob" with "mp4" gives "movie.mp4"; a null
            // extension removes the existing one.
            return Path.ChangeExtension((string)path, (string)extension);
        }

        internal static object CombinePaths(object first, object second)
        {
            // When the second path is rooted, Path.Combine discards the first and returns the
            // second alone.
            return Path.Combine((string)first, (string)second);
        }

        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static object GetResourceString(object manager, object name)
        {
            // Like GetResourceObject, a missing name yields null rather than an exception.
            return ((ResourceManager)manager).GetString((string)name);
        }

        internal static bool IsExistingFile(object path)
        {
            return File.Exists((string)path);
        }

        internal static object EnsureDirectory(object path)
        {
            // Creates every missing parent folder, succeeds without change when the folder already
            // exists, and returns its DirectoryInfo.
            return Directory.CreateDirectory((string)path);
        }

        internal static void CopyFile(object source, object destination)
        {
            // The two-argument File.Copy throws IOException when the destination already exists.
            File.Copy((string)source, (string)destination);
        }

        internal static object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        internal static object ConcatStrings(object values)
        {
            // Null elements of the array are treated as empty strings.
            return string.Concat((string[])values);
        }

        internal static object GetFileExtension(object path)
        {
            return Path.GetExtension((string)path);
        }

        internal static void MoveFile(object source, object destination)
        {
            // File.Move throws IOException when a file already exists at the destination.
            File.Move((string)source, (string)destination);
        }

        internal static object GetSelectedComboItem(object comboBox)
        {
            return ((ComboBox)comboBox).SelectedItem;
        }

        internal static object GetComboItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        internal static void ClearComboItems(object items)
        {
            ((ComboBox.ObjectCollection)items).Clear();
        }

        internal static int AddComboItem(object items, object item)
        {
            // Returns the index the item received, which in a sorted combo box need not be the
            // last position.
            return ((ComboBox.ObjectCollection)items).Add(item);
        }

        internal static bool AdvanceEnumerator(object enumerator)
        {
            // Returns false once the enumerator has passed the last element; an enumerator that
            // implements IDisposable can be released through DisposeResource.
            return ((IEnumerator)enumerator).MoveNext();
        }

        internal static void DisposeResource(object resource)
        {
            ((IDisposable)resource).Dispose();
        }

        internal static int GetComboItemCount(object items)
        {
            return ((ComboBox.ObjectCollection)items).Count;
        }

        /// <summary>
        /// Setting -1 clears the selection; any other index outside the items throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetSelectedIndex(object control, int index)
        {
            ((ListControl)control).SelectedIndex = index;
        }

        internal static void SetControlVisible(object control, bool value)
        {
            ((Control)control).Visible = value;
        }

        /// <summary>
        /// Refresh invalidates the control and repaints it at once, so the screen updates even
        /// while the UI thread stays busy.
        /// </summary>
        internal static void RefreshControl(object control)
        {
            ((Control)control).Refresh();
        }

        internal static object ListDrives()
        {
            // Returns a DriveInfo array; GetDriveKind tells optical drives (DriveType.CDRom) from
            // others, and GetDriveName gives a root such as "D:\".
            return DriveInfo.GetDrives();
        }

        internal static DriveType GetDriveKind(object drive)
        {
            return ((DriveInfo)drive).DriveType;
        }

        internal static object GetDriveName(object drive)
        {
            return ((DriveInfo)drive).Name;
        }

        internal static object GetPathRootOf(object path)
        {
            // For "D:\VIDEO_TS\VTS_01_1.VOB" this returns "D:\", the same form DriveInfo.Name
            // uses.
            return Path.GetPathRoot((string)path);
        }

        internal static bool IsSameString(object first, object second)
        {
            // Equals is ordinal and case-sensitive like AreStringsEqual, but a null first argument
            // throws NullReferenceException instead of returning false.
            return ((string)first).Equals((string)second);
        }

        internal static bool IsExistingDirectory(object path)
        {
            return Directory.Exists((string)path);
        }

        internal static void SetSelectedFolderPath(object dialog, object path)
        {
            ((FolderBrowserDialog)dialog).SelectedPath = (string)path;
        }

        internal static DialogResult ShowCommonDialog(object dialog)
        {
            // Shows the dialog modally and blocks until the user closes it; SelectedPath is
            // meaningful only after DialogResult.OK.
            return ((CommonDialog)dialog).ShowDialog();
        }

        internal static object GetSelectedFolderPath(object dialog)
        {
            return ((FolderBrowserDialog)dialog).SelectedPath;
        }

        internal static int GetConversionItemCount(object collection)
        {
            return ((ICollection<ConversionItem>)collection).Count;
        }

        internal static void SetControlEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }

        internal static bool IsControlEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static void ClearConversionItems(object collection)
        {
            ((ICollection<ConversionItem>)collection).Clear();
        }

        internal static object ConcatObjects(object first, object second)
        {
            // The object overload of Concat calls ToString on each argument and treats null as
            // empty.
            return string.Concat(first, second);
        }

        internal static object GetAudioLanguage(object track)
        {
            return ((AudioTrack)track).Language;
        }

        internal static int GetIntCount(object collection)
        {
            return ((ICollection<int>)collection).Count;
        }

        internal static int GetAudioTrackCount(object tracks)
        {
            return ((List<AudioTrack>)tracks).Count;
        }

        internal static object GetSubtitleLanguage(object subtitle)
        {
            return ((Subtitle)subtitle).Language;
        }

        internal static object GetNoLabel()
        {
            return CommonData.No;
        }

        internal static int GetTitleAudioTrackCount(object title)
        {
            return ((Title)title).GetAudioTracksCount();
        }

        internal static object GetTitleAudioTrackAt(object title, int index)
        {
            return ((Title)title).GetAudioTrackAt(index);
        }

        internal static object JoinThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static int GetSubtitleCount(object subtitles)
        {
            return ((List<Subtitle>)subtitles).Count;
        }

        internal static object GetTitleSubtitleAt(object title, int index)
        {
            return ((Title)title).GetSubtitleAt(index);
        }

        internal static object GetTotalDurationLabel()
        {
            return CommonData.TotalDuration;
        }

        internal static object FormatWithArray(object format, object args)
        {
            // A placeholder whose index is not smaller than the array length throws
            // FormatException.
            return string.Format((string)format, (object[])args);
        }

        internal static object GetAudioLabel()
        {
            return CommonData.Audio;
        }

        internal static object GetSubtitlesLabel()
        {
            return CommonData.Subtitles;
        }

        internal static object GetTitleLabel()
        {
            return CommonData.Title;
        }

        internal static object FormatWithArgs(object format, object first, object second)
        {
            // Only {0} and {1} are available in the format; a higher placeholder throws
            // FormatException.
            return string.Format((string)format, first, second);
        }

        internal static int GetTitleNumber(object title)
        {
            return ((Title)title).TitleNumber;
        }

        internal static object ConcatObjectArray(object values)
        {
            return string.Concat((object[])values);
        }

        internal static object GetSpecialFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        internal static void AddShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }

        internal static object GetProgressUserState(object args)
        {
            // UserState is the object the worker passed along with its progress report, or null
            // when none was given.
            return ((ProgressChangedEventArgs)args).UserState;
        }

        internal static bool IsInvokeRequired(object control)
        {
            // True when the caller runs on a thread other than the one that created the control,
            // meaning InvokeOnControl must be used to touch it.
            return ((Control)control).InvokeRequired;
        }

        internal static object InvokeOnControl(object control, object method, object args)
        {
            // Control.Invoke runs the delegate on the control's UI thread, blocks the caller until
            // it finishes and returns its result; the argument array must match the delegate's
            // parameters.
            return ((Control)control).Invoke((Delegate)method, (object[])args);
        }

        internal static bool IsOperationCancelled(object args)
        {
            return ((AsyncCompletedEventArgs)args).Cancelled;
        }

        internal static object GetConversionFailedLabel()
        {
            return CommonData.ConversionFailed;
        }

        internal static bool FocusControl(object control)
        {
            return ((Control)control).Focus();
        }

        internal static object CombineHandlers(object first, object second)
        {
            // When either delegate is null the other is returned unchanged; otherwise the combined
            // delegate calls first, then second.
            return Delegate.Combine((Delegate)first, (Delegate)second);
        }

        internal static object GetFormIcon(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static object GetInformationLabel()
        {
            return CommonData.Information;
        }

        internal static DialogResult ShowMessage(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Blocks until the user closes the box and returns which button was pressed.
            return MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        internal static object StartProcess(object fileName)
        {
            // Process.Start returns null when no new process is started, for instance when an
            // already running program opens the document.
            return Process.Start((string)fileName);
        }

        internal static void ExitApplication()
        {
            // Application.Exit asks every message loop to stop and closes the forms, then returns,
            // so statements after the call still run.
            Application.Exit();
        }

        internal static bool IsMenuItemChecked(object item)
        {
            return ((ToolStripMenuItem)item).Checked;
        }

        internal static int CompareStrings(object first, object second, bool ignoreCase)
        {
            // Culture-sensitive comparison returning a negative, zero or positive number; null
            // sorts before any string.
            return string.Compare((string)first, (string)second, ignoreCase);
        }

        internal static bool IsRootedPath(object path)
        {
            // A path starting with a backslash or a drive letter counts as rooted;
            // "VIDEO_TS\x.vob" does not.
            return Path.IsPathRooted((string)path);
        }

        /// <summary>
        /// SuspendLayout calls nest, and layout stays suspended until ResumeLayout has been called
        /// as many times on the same control; SuspendLayoutForControl does the same.
        /// </summary>
        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void SuspendLayoutForControl(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void ApplyControlResources(object manager, object value, object name)
        {
            ((ComponentResourceManager)manager).ApplyResources(value, (string)name);
        }

        internal static Color GetControlLightColor()
        {
            return SystemColors.ControlLight;
        }

        internal static void SetControlBackColor(object control, Color color)
        {
            ((Control)control).BackColor = color;
        }

        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style)
        {
            ((ComboBox)comboBox).DropDownStyle = style;
        }

        internal static void SetFormattingEnabled(object control, bool value)
        {
            ((ListControl)control).FormattingEnabled = value;
        }

        internal static void SetControlTag(object control, object tag)
        {
            ((Control)control).Tag = tag;
        }
    }

}
