// Stand-in for UnityEngine's AudioSource (Unity is not available here): timing only, nothing is heard.
namespace UnityEngine
{
    /// <summary>
    /// Plays for its clip's length from Play, measured with Time.time, or until
    /// Stop when it loops. Like Unity, playOnAwake starts the clip the source has when it wakes up:
    /// a source added by code wakes before its clip is set, so it only plays when Play is called.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private AudioClip clipValue;
        private bool playing;
        private float playStart;
        // Instance id of the source that woke up; a copy made by Instantiate wakes up again.
        private int? awakeId;

        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                Wake();
                clipValue = value;
            }
        }

        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        public bool isPlaying
        {
            get
            {
                Wake();
                if (playing && !loop && Time.time >= playStart + PlayLength(clipValue))
                {
                    playing = false;
                }
                return playing;
            }
        }

        public void Play()
        {
            Wake();
            if (!CanPlay() || clipValue == null)
            {
                return;
            }
            playing = true;
            playStart = Time.time;
        }

        public void Stop()
        {
            Wake();
            playing = false;
        }

        /// <summary>Plays the clip on a new "One shot audio" object that is destroyed after the clip's length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null)
            {
                Debug.LogError("PlayClipAtPoint: the clip is null");
                return;
            }
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }

        internal override void EngineStep(float deltaTime)
        {
            Wake();
        }

        private bool CanPlay()
        {
            if (enabled && gameObject != null && gameObject.activeInHierarchy)
            {
                return true;
            }
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        private float PlayLength(AudioClip played)
        {
            return played != null ? played.length : 0f;
        }

        private void Wake()
        {
            int id = GetInstanceID();
            if (awakeId == id || gameObject == null || gameObject.IsPrefabAsset || !gameObject.activeInHierarchy)
            {
                return;
            }
            awakeId = id;
            playing = playOnAwake && enabled && clipValue != null;
            playStart = Time.time;
        }
    }
}
