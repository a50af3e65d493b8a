// Stand-in for Unity's UnityEngine.AudioSource (engine is not available here): keeps play state, makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        // A one-shot play lasts its clip's length of game time.
        public bool isPlaying => playing && clip != null && (loop || Time.time <= startTime + clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Pause() => playing = false;
    }
}
