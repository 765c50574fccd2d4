using Config.ConfigObj;
using UnityEngine;

// Plays the background music and the sound effects through the engine's AudioSource, with the
// music and sound switches of LocalDataManager and an overall volume that voice playback lowers.
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioSource music;
    private AudioSource effect;
    private float allVol = 1f;

    void Awake()
    {
        instance = this;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        effect = gameObject.AddComponent<AudioSource>();
    }

    // A sound type's clip is named by the SoundConfig entry of the same number, else by the type.
    private static AudioClip Load(SoundType type)
    {
        SoundConfig config = SoundConfig.Get((int)type);
        return Load(config != null ? config.Res : type.ToString());
    }

    private static AudioClip Load(string name)
    {
        return Resources.Load<AudioClip>(GameDefine.SOUNDPATH + name);
    }

    // Starts a looping background track; SoundType.None stops the music.
    public void PlayBack(SoundType type)
    {
        if (type == SoundType.None || !LocalDataManager.IsMusicON)
        {
            music.Stop();
            return;
        }
        music.clip = Load(type);
        music.volume = allVol;
        music.Play();
    }

    // A looping background track by clip name.
    public void PlayBack(string name)
    {
        if (!LocalDataManager.IsMusicON)
        {
            return;
        }
        music.clip = Load(name);
        music.volume = allVol;
        music.Play();
    }

    public void PlayEvent(SoundType type, bool isOnly = false, float volume = 1f)
    {
        Play(Load(type), isOnly, volume);
    }

    // isOnly plays the sound alone on the effect source, replacing the one it played before;
    // otherwise the sound overlaps the others.
    public void PlayEvent(string name, bool isOnly = false, float volume = 1f)
    {
        Play(Load(name), isOnly, volume);
    }

    private void Play(AudioClip clip, bool isOnly, float volume)
    {
        if (!LocalDataManager.IsSoundON || clip == null)
        {
            return;
        }
        if (isOnly)
        {
            effect.clip = clip;
            effect.volume = volume * allVol;
            effect.Play();
        }
        else
        {
            effect.PlayOneShot(clip, volume * allVol);
        }
    }

    // The overall volume of music and effects (1 normal, lowered while voice plays).
    public void setAllVol(float volume)
    {
        allVol = volume;
        music.volume = volume;
        effect.volume = volume;
    }
}
