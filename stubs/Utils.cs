// Stand-in for the maker's utility library (DVDVideoSoft.Utils): log, settings file, names, paths, splash.
// Written from its callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;

namespace DVDVideoSoft.Utils
{
    public class BaseLog
    {
        private readonly string path;

        public BaseLog(string path)
        {
            this.path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        public bool IsTraceEnabled
        {
            get { return true; }
        }

        public void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Trace(string message)
        {
            Write("TRACE", message);
        }

        public static string ExceptionToString(Exception ex)
        {
            return ex.ToString();
        }

        private void Write(string level, string message)
        {
            lock (this)
                File.AppendAllText(path, string.Format("{0:HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
        }
    }

    /// <summary>The settings of one program: key=value lines in a file under the user's application data folder.</summary>
    public class SettingsProvider
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DVDVideoSoft");

        private readonly string path;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public SettingsProvider(string programName)
        {
            path = Path.Combine(Folder, programName + ".ini");
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }

        public string getString(string key)
        {
            return get(key, "");
        }

        public int getInt(string key)
        {
            return get(key, 0);
        }

        public bool getBool(string key)
        {
            return get(key, false);
        }

        public T get<T>(string key, T defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
        }

        public void set(string key, object value)
        {
            values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Programs
    {
        /// <summary>"FreeDVDVideoConverter" gives "Free DVD Video Converter".</summary>
        public static string GetHumanName(string programName)
        {
            return Regex.Replace(programName, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        public static string GetProgramPageUrlSubstring(string programName)
        {
            return GetHumanName(programName).ToLowerInvariant().Replace(' ', '-');
        }
    }

    public static class FileUtils
    {
        public static string GetMyVideoFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
        }

        /// <summary>
        /// True with the full path for a blank or absolute folder; false with a message for a relative path or
        /// one with invalid characters.
        /// </summary>
        public static bool CheckOutputFolder(string folder, out string result)
        {
            result = folder.Trim();
            if (result.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                result = "The output folder contains invalid characters.";
            else if (result != "" && !Path.IsPathRooted(result))
                result = "The output folder must be a full path.";
            else
            {
                result = result == "" ? result : Path.GetFullPath(result);
                return true;
            }
            return false;
        }

        public static string GetFullPath(string path, SettingsProvider provider)
        {
            return string.IsNullOrWhiteSpace(path) ? provider.getString(Defs.PN.OutputFolder.ToString()) : Path.GetFullPath(path);
        }

        /// <summary>Opens the folder in the desktop's file manager.</summary>
        public static void OpenDirectory(string folder)
        {
            DvsMain.Log.Debug("Opening folder " + folder);
            try
            {
                Process.Start("xdg-open", "\"" + folder + "\"");
            }
            catch (Exception ex)
            {
                DvsMain.Log.Error("No file manager: " + ex.Message);
            }
        }

        public static void OpenContainingFolder(string file)
        {
            OpenDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        }
    }

    public static class Functions
    {
        public enum FinishSound { Success, Stopped }

        /// <summary>A plain stand-in: logs the request and powers nothing off.</summary>
        public static void Shutdown(bool force, bool powerOff)
        {
            DvsMain.Log.Debug(string.Format("Shutdown requested (force {0}, power off {1}); not carried out here.", force, powerOff));
        }
    }

    public static class LocaleUtils
    {
        /// <summary>Puts the current two-letter culture name into the template's {0}.</summary>
        public static string FormatDvsStringWithCultureName(string template, bool upperCase, int flags)
        {
            return string.Format(template, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }
    }

    public static class DvsUrls
    {
        public const string CompanyRootUrlLangTemplate = "http://localhost/{0}/";
        public const string GuidesUrlPart = "guides/";
    }

    public static class Helpers
    {
        /// <summary>No key exists here.</summary>
        public static string GetPk()
        {
            return null;
        }
    }

    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public class ConversionItem
    {
        public ConversionItem(string source, string outputFolder, object info, object tag)
        {
            Source = source;
            Info = info;
        }

        /// <summary>The DVD folder that the title is read from.</summary>
        public string Source { get; private set; }

        public object Info { get; private set; }

        public string OutFilePath { get; set; }
    }

    public class Splash : Form
    {
        public static Splash ShowSplash(string programName, Image image)
        {
            Splash splash = new Splash { Text = programName, FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false, BackgroundImage = image, ClientSize = image.Size };
            splash.Show();
            splash.Refresh();
            return splash;
        }
    }
}
