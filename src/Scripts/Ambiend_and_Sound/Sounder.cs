/*
 * Plays named sound effects from a fixed pool of child AudioSources, reachable through a static
 * instance. Awake stores the instance and builds or collects the pool. Play hands a clip looked up
 * in StaticData.Audio to the first idle source, and IsPlaying searches the pool for that clip, so
 * StaticData.Init must have loaded the clips before either runs.
 */
using UnityEngine;

public class Sounder : MonoBehaviour
{
    public static Sounder Instance;

    private AudioSource[] sources;
    public int SourcesCount = 5;



    void Awake()
    {
      
        Instance = this;
        Refresh();
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // A pool whose size differs from SourcesCount is torn down and rebuilt; a pool of matching
        // size is reused as it is.
        if (transform.childCount != SourcesCount)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
                DestroyImmediate(transform.GetChild(i).gameObject);
            sources = new AudioSource[SourcesCount];
            for (int i = 0; i < SourcesCount; i++)
            {
                GameObject go = new GameObject("Source" + (i + 1));
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                sources[i] = go.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].loop = false;
            }
        }
        else
        {
            sources = GetComponentsInChildren<AudioSource>();
        }
    }

    public void Play(string name)
    {
        Play(name, 1f);
    }

    public void Play(string name, float volume)
    {
        AudioClip clip = StaticData.Audio[name];
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i].isPlaying == false)
            {
                sources[i].clip = clip;
                sources[i].volume = volume;
                sources[i].Play();
                return;
            }
        }
        // Every source is busy, so a random one at index 0 to SourcesCount-1 is cut off and
        // reused.
        AudioSource source = sources[Random.Range(0, SourcesCount)];
        source.clip = clip;
        source.volume = volume;
        source.Play();

    }

    public bool IsPlaying(string name)
    {
        AudioClip clip = StaticData.Audio[name];
        for (int i = 0; i < sources.Length; i++)
        {
            // Matches by clip reference, so any source playing the same asset counts.
            if (sources[i].clip == clip && sources[i].isPlaying == true)
                return true;
        }
        return false;
    }

    public void PlayButtonSound()
    {
        Play("BtnDown");
    }
}
