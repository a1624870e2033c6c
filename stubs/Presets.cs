// Stand-in for the maker's output profiles (DVDVideoSoft.Presets): the plainest working list, each with the
// file extension and the HandBrakeCLI video encoder it converts to.
namespace DVDVideoSoft.Presets
{
    public class OutputFormat
    {
        public string Extension { get; set; }
        public string Encoder { get; set; }
    }

    public class Preset
    {
        public static readonly Preset[] All =
        {
            new Preset { Name = "MP4 (H.264)", Format = new OutputFormat { Extension = "mp4", Encoder = "x264" } },
            new Preset { Name = "MKV (H.265)", Format = new OutputFormat { Extension = "mkv", Encoder = "x265" } },
            new Preset { Name = "WebM (VP9)", Format = new OutputFormat { Extension = "webm", Encoder = "VP9" } },
        };

        public string Name { get; set; }
        public OutputFormat Format { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
