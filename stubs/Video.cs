// Stand-in for the engine's video player, written from the game's calls; it is not the
// engine's code. Nothing is decoded: a video plays for one simulated second.
using System.IO;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// A blank placeholder clip with a name.
        /// </summary>
        public VideoClip(string name)
        {
            this.name = name;
        }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        /// <summary>
        /// Simulated seconds that every video lasts.
        /// </summary>
        public const float Length = 1f;

        private float _endTime;

        public string url;
        public VideoClip clip;

        public event EventHandler loopPointReached;

        public bool isPlaying { get; private set; }

        public void Prepare()
        {
        }

        public void StepForward()
        {
        }

        /// <summary>
        /// Plays a clip, or a url that names an existing file.
        /// </summary>
        public void Play()
        {
            if (clip != null || (!string.IsNullOrWhiteSpace(url) && File.Exists(url)))
            {
                isPlaying = true;
                _endTime = Time.time + Length;
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Ends the video once its second has run, this frame counted in.
        /// </summary>
        internal override void Tick()
        {
            if (isPlaying && Time.time + Time.deltaTime >= _endTime - Time.deltaTime / 2)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
