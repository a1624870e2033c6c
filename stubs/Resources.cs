// Stand-in for the maker's shared resources (DVDVideoSoft.Resources): common labels, and the splash image and
// icon embedded in this assembly as blank placeholders.
namespace DVDVideoSoft.Resources
{
    public static class CommonData
    {
        public static string Title { get { return "Title"; } }
        public static string ConversionProgress { get { return "Conversion progress"; } }
        public static string Video { get { return "Video"; } }
        public static string No { get { return "No"; } }
        public static string TotalDuration { get { return "Total duration"; } }
        public static string Audio { get { return "Audio"; } }
        public static string Subtitles { get { return "Subtitles"; } }
        public static string ConversionFailed { get { return "Conversion failed"; } }
        public static string Information { get { return "Information"; } }
    }
}
