/*
 * Plays looping background music on one AudioSource and short sounds on a pool of extra
 * AudioSources added to the same GameObject. The Instance property finds an existing manager in
 * the scene, or creates a persistent one when none exists. A music change fades the current track
 * out over FADE_SEC, swaps the clip and fades back in. The running change is tracked so that a
 * newer request can cut in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{


    private static AudioManager _instance;


    /// <summary>
    /// The first use searches the scene. With more than one manager it logs an error and returns
    /// the first one found; with none it creates a new GameObject that is kept across scene loads.
    /// Later calls return the cached reference.
    /// </summary>
    public static AudioManager Instance {
        get {

            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();
                if (FindObjectsOfType<AudioManager>().Length > 1)
                {
                    Debug.LogError("[Singleton] Something went really wrong " +
                        " - there should never be more than 1 singleton!" +
                        " Reopening the scene might fix it.");
                    return _instance;
                }

                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<AudioManager>();
                    singleton.name = "(singleton) " + typeof(AudioManager).ToString();

                    DontDestroyOnLoad(singleton);

                    Debug.Log("[Singleton] An instance of " + typeof(AudioManager) +
                        " is needed in the scene, so '" + singleton +
                        "' was created with DontDestroyOnLoad.");
                }
                else
                {
                    Debug.Log("[Singleton] Using instance already created: " +
                        _instance.gameObject.name);
                }
            }

            return _instance;

        }
    }



    /// <summary>
    /// Created in Awake and set to loop, so a music clip repeats until replaced or paused.
    /// </summary>
    private AudioSource musicSource;
    private List<AudioSource> soundSources=new List<AudioSource>();
    public float SoundVolumn { get; set; }
    private Queue<AudioSource> freeSounds=new Queue<AudioSource>();

    private const float FADE_SEC=0.2f;
    // The running music change, and the volume it returns to.
    private Coroutine playing;
    private float playVolumn;


    private void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop=true;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void SetMucicVolumn(float volume) {
        musicSource.volume = volume;
    }

    public void SetSoundVolumn(float volumn) { 
    
    }


    /// <summary>
    /// Reuses the first pooled source that is not playing and adds a new one only when all are
    /// busy, so the pool grows to the largest number of overlapping sounds. Final volume is
    /// SoundVolumn times volumeScale, e.g. 0.8 * 0.5 = 0.4.
    /// </summary>
    public void PlaySound(AudioClip clip, float volumeScale = 1f) {

        AudioSource source=null;

        foreach (var item in soundSources)
        {
            if (!item.isPlaying) {
                source=item;
                break;

            }
        }
        if (source == null) {
            source = gameObject.AddComponent<AudioSource>();
            soundSources.Add(source);
        }
        


        source.clip = clip;
        source.volume = SoundVolumn * volumeScale;
        source.Play();


    }


    /// <summary>
    /// Creates and enqueues a source only when the queue is empty, then dequeues one, so a returned
    /// source is no longer in the queue.
    /// </summary>
    private AudioSource GetFreeSource() {
        if (freeSounds.Count == 0) { 
            AudioSource source= gameObject.AddComponent<AudioSource>();
            soundSources.Add(source);
            freeSounds.Enqueue(source);
        }

        return freeSounds.Dequeue();
    }

 


    public void PlayMusic(AudioClip clip) {

        // A change still fading is stopped; the new one returns to the volume from before it.
        if (playing != null) StopCoroutine(playing);
        else playVolumn = musicSource.volume;
        playing = StartCoroutine(_Play(clip));

    }

    public void Pause() {

        musicSource.Pause();
    }

    /// <summary>
    /// v is read from playVolumn before fading down, so the track returns to the volume from before
    /// the first of any overlapping changes.
    /// </summary>
    private IEnumerator _Play(AudioClip clip) {

        

        float v=playVolumn;
        yield return ToVolumn(0);


        musicSource.clip = clip;
        musicSource.Play();

        yield return ToVolumn(v);
        playing = null;
    }

    /// <summary>
    /// Lerp clamps its factor at 1, so once elapsed time reaches FADE_SEC the volume equals the
    /// target exactly and the loop ends. For example, fading from 1 to 0 at 0.05 s per frame gives
    /// 0.75, 0.5, 0.25, then 0, in about four frames.
    /// </summary>
    private IEnumerator ToVolumn(float targetVolumn) {

        float startV = musicSource.volume;


        float time = 0;
        while (true) {
            musicSource.volume = Mathf.Lerp(startV, targetVolumn, (time += Time.deltaTime) / FADE_SEC);
            if (musicSource.volume == targetVolumn) {
                yield break;
            }
            yield return 0;
        }



    }
}
