// Stand-in for the Unity engine: AudioSource and AudioClip. No sound is played: a source holds its clip and
// settings, and counts as playing from Play until Stop, or until a non-looping clip's length has passed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip has no sound, so 0 unless the host sets it.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;

        // A one-shot sound does not change the source's clip or its playing state.
        public void PlayOneShot(AudioClip oneShot) { }
    }
}
