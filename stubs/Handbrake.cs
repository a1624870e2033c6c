// Stand-in for HandBrake's scan result types (Handbrake.Parsing): one DVD title with its tracks.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Handbrake.Parsing
{
    public class AudioTrack
    {
        public string iso639_2 { get; set; }
        public string Language { get; set; }
    }

    public class Subtitle
    {
        public string lang1iso6392 { get; set; }
        public string Language { get; set; }
    }

    public class Title
    {
        public int TitleNumber { get; set; }
        public TimeSpan Duration { get; set; }
        public Size Resolution { get; set; }
        public List<AudioTrack> AudioTracks { get; set; }
        public List<Subtitle> Subtitles { get; set; }

        public int GetAudioTracksCount()
        {
            return AudioTracks.Count;
        }

        public AudioTrack GetAudioTrackAt(int index)
        {
            return AudioTracks[index];
        }

        public Subtitle GetSubtitleAt(int index)
        {
            return Subtitles[index];
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", TitleNumber, Duration);
        }
    }
}
