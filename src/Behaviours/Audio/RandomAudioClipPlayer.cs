using UnityEngine;

namespace Assets.Scripts.Behaviours.Audio
{
    /// <summary>
    /// Keeps its AudioSource playing: whenever the source is silent, a clip picked at random from
    /// clips is played, at the current volume (which others may change while it plays, e.g. the
    /// footsteps follow the walking speed).
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class RandomAudioClipPlayer : MonoBehaviour
    {
        public AudioClip[] clips;
        public float volume = 1f;

        private AudioSource source;

        void Start()
        {
            source = GetComponent<AudioSource>();
            source.loop = false;
        }

        void Update()
        {
            source.volume = volume;
            if (source.isPlaying || clips == null || clips.Length == 0)
            {
                return;
            }
            source.clip = clips[Random.Range(0, clips.Length)];
            source.Play();
        }
    }
}
