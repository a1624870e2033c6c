// Stand-in for the maker's DVD conversion engine. It hands the work on to HandBrakeCLI (Debian package
// handbrake-cli): a scan reads the titles, one encoder run converts each item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DVDVideoSoft.Presets;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoUtils;
using DVSDVDVideoConverter;
using Handbrake.Parsing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DVSDVDVideoConverter
{
    public class DVDVideoConverter
    {
        public enum ErrorCode { DVDNoError, DVDNotFound, DVDIsProtected }
    }
}

namespace DVDVideoSoft.VideoUtils
{
    public class ProgressState
    {
        public ProgressState(double value, bool isTotal)
        {
            Value = value;
            IsTotal = isTotal;
        }

        public double Value { get; private set; }

        public bool IsTotal { get; private set; }
    }
}

namespace DVDVideoSoft.AppFxApi
{
    /// <summary>An error that has already been reported to the user.</summary>
    public class CaughtAndHandledException : Exception
    {
    }

    public class DVDConversionInfo
    {
        public DVDConversionInfo(Title title)
        {
            DVDTitle = title;
        }

        public Title DVDTitle { get; private set; }
        public IList<int> SelectedAudioTrackIds { get; set; }
        public int SelectedVideoTrackId { get; set; }
        public int SubtitleId { get; set; }
        public double Duration { get; set; }
        public int OriginalVideoHeight { get; set; }
        public int OriginalVideoWidth { get; set; }
        public bool Checked { get; set; }
    }

    public interface IAVConverter
    {
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event RunWorkerCompletedEventHandler Complete;
        event EventHandler<EventArgs<int>> ProceedToNextItem;

        IList<string> ErrorInfos { get; }

        void Init(string key, bool trial);
        void SetTempPath(string path);
        void SetProperty(int id, int value);
        void ClientIsReadyToReceiveNotifications(object sender, EventArgs e);
        void Convert(IList<ConversionItem> items, OutputFormat format, bool append);
        void Cancel();
    }

    public class DVDToVideoConverter : IAVConverter
    {
        private const string TitleSetPrefix = "JSON Title Set: ";
        private readonly BaseLog log;
        private readonly List<Title> titles = new List<Title>();
        private readonly Dictionary<int, int> properties = new Dictionary<int, int>();
        private readonly ManualResetEvent clientReady = new ManualResetEvent(false);
        private BackgroundWorker worker;
        private Process encoder;
        private ProcessPriorityClass priority = ProcessPriorityClass.Normal;

        public DVDToVideoConverter(BaseLog log)
        {
            this.log = log;
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event RunWorkerCompletedEventHandler Complete;
        public event EventHandler<EventArgs<int>> ProceedToNextItem;

        public IList<string> ErrorInfos { get; private set; }

        public DVDVideoConverter.ErrorCode LastError { get; private set; }

        public int TitleCount
        {
            get { return titles.Count; }
        }

        /// <summary>The priority of the encoder process, the running one included.</summary>
        public ProcessPriorityClass Priority
        {
            get { return priority; }
            set
            {
                priority = value;
                ApplyPriority(encoder);
            }
        }

        // The key and the temporary folder are taken and not used: HandBrakeCLI writes straight to the output file.
        public void Init(string key, bool trial)
        {
        }

        public void SetTempPath(string path)
        {
        }

        /// <summary>Kept and not applied: property 1 is encoding acceleration, and no hardware encoder is here.</summary>
        public void SetProperty(int id, int value)
        {
            properties[id] = value;
        }

        public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e)
        {
            clientReady.Set();
        }

        public Title GetTitleAt(int index)
        {
            return titles[index];
        }

        /// <summary>Scans the folder; false with LastError set when it holds no DVD title.</summary>
        public bool OpenAsDVD(string folder)
        {
            titles.Clear();
            StringBuilder errors = new StringBuilder();
            string text;
            using (Process scan = StartHandBrake(string.Format("--json --scan -t 0 --min-duration 0 -i \"{0}\"", folder), errors))
            {
                text = scan.StandardOutput.ReadToEnd();
                scan.WaitForExit();
            }
            text += errors;
            int start = text.IndexOf(TitleSetPrefix, StringComparison.Ordinal);
            if (start >= 0)
            {
                JObject titleSet = JObject.Load(new JsonTextReader(new StringReader(text.Substring(start + TitleSetPrefix.Length))));
                titles.AddRange(titleSet["TitleList"].Where(title => (int)title["Type"] == 0).Select(title => new Title
                {
                    TitleNumber = (int)title["Index"],
                    Duration = new TimeSpan((int)title["Duration"]["Hours"], (int)title["Duration"]["Minutes"], (int)title["Duration"]["Seconds"]),
                    Resolution = new Size((int)title["Geometry"]["Width"], (int)title["Geometry"]["Height"]),
                    AudioTracks = title["AudioList"].Select(track => new AudioTrack { iso639_2 = (string)track["LanguageCode"], Language = (string)track["Description"] }).ToList(),
                    Subtitles = title["SubtitleList"].Select(track => new Subtitle { lang1iso6392 = (string)track["LanguageCode"], Language = (string)track["Language"] }).ToList(),
                }));
            }
            log.Debug(string.Format("Scan of '{0}': {1} DVD titles", folder, titles.Count));
            LastError = titles.Count > 0 ? DVDVideoConverter.ErrorCode.DVDNoError
                : text.Contains("Error cracking CSS key") ? DVDVideoConverter.ErrorCode.DVDIsProtected : DVDVideoConverter.ErrorCode.DVDNotFound;
            return titles.Count > 0;
        }

        /// <summary>Converts the items one by one in the background, once the client is ready for the events.</summary>
        public void Convert(IList<ConversionItem> items, OutputFormat format, bool append)
        {
            ErrorInfos = new List<string>();
            worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (sender, e) => ConvertItems(items, format, e);
            worker.ProgressChanged += (sender, e) => ProgressChanged?.Invoke(this, e);
            worker.RunWorkerCompleted += (sender, e) => Complete?.Invoke(this, e);
            worker.RunWorkerAsync();
        }

        public void Cancel()
        {
            if (worker != null)
                worker.CancelAsync();
            try
            {
                encoder?.Kill();
            }
            catch (InvalidOperationException)
            {
                // The encoder had already ended.
            }
        }

        private void ConvertItems(IList<ConversionItem> items, OutputFormat format, DoWorkEventArgs e)
        {
            clientReady.WaitOne();
            for (int i = 0; i < items.Count && !worker.CancellationPending; i++)
            {
                ProceedToNextItem?.Invoke(this, new EventArgs<int>(i));
                DVDConversionInfo info = (DVDConversionInfo)items[i].Info;
                string args = string.Format("-i \"{0}\" -t {1} --min-duration 0 -o \"{2}\" -e {3}", items[i].Source, info.DVDTitle.TitleNumber, items[i].OutFilePath, format.Encoder);
                if (info.SelectedAudioTrackIds.Count > 0)
                    args += " -a " + string.Join(",", info.SelectedAudioTrackIds.Select(id => id + 1));
                if (info.SubtitleId >= 0)
                    args += string.Format(" -s {0} --subtitle-burned", info.SubtitleId + 1);
                int exitCode = Encode(args, i, items.Count);
                ErrorInfos.Add(exitCode == 0 && File.Exists(items[i].OutFilePath) ? null : "HandBrakeCLI ended with exit code " + exitCode);
            }
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>Runs one encoder and reports its "Encoding: task 1 of 1, 45.20 %" lines for the item and the total.</summary>
        private int Encode(string args, int item, int count)
        {
            using (Process process = StartHandBrake(args, new StringBuilder()))
            {
                encoder = process;
                ApplyPriority(process);
                StringBuilder line = new StringBuilder();
                int c;
                while ((c = process.StandardOutput.Read()) >= 0)
                {
                    if (c != '\r' && c != '\n')
                    {
                        line.Append((char)c);
                        continue;
                    }
                    Match match = Regex.Match(line.ToString(), @"Encoding: task \d+ of \d+, ([\d.]+) %");
                    line.Clear();
                    if (!match.Success)
                        continue;
                    double percent = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                    double total = (item * 100 + percent) / count;
                    worker.ReportProgress((int)percent, new ProgressState(percent, false));
                    worker.ReportProgress((int)total, new ProgressState(total, true));
                }
                process.WaitForExit();
                encoder = null;
                log.Debug(string.Format("HandBrakeCLI {0}: exit code {1}", args, process.ExitCode));
                return process.ExitCode;
            }
        }

        private Process StartHandBrake(string args, StringBuilder errors)
        {
            Process process = Process.Start(new ProcessStartInfo("HandBrakeCLI", args) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true });
            process.ErrorDataReceived += (sender, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            return process;
        }

        private void ApplyPriority(Process process)
        {
            try
            {
                if (process != null)
                    process.PriorityClass = priority;
            }
            catch (Exception ex)
            {
                log.Error("Priority not applied: " + ex.Message);
            }
        }
    }
}
