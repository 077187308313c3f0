// Stand-in for Unity's video player and clips: nothing is decoded; the player keeps its clip and
// whether it plays, a clip keeps the length it is given.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public sealed class VideoClip : Object
    {
        /// <summary>Seconds; 0 for a placeholder clip.</summary>
        public double length { get; set; }
    }
}
