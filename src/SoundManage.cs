using UnityEngine;

/// <summary>
/// Background music and sound effects.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManage : MonoBehaviour
{
    public static SoundManage single;
    public const string NAME_EF_CLICK = "click";
    public const string NAME_EF_GETITEM = "getitem";
    private AudioSource music;

    void Awake()
    {
        single = this;
        music = GetComponent<AudioSource>();
    }

    public void PlaySoundEF(string name)
    {
        music.PlayOneShot(Resources.Load<AudioClip>(ResPath.spath_sndfx + name));
    }

    /// <summary>
    /// Stops the music, or only pauses it when isStop is false.
    /// </summary>
    public void StopSoundBG(bool isStop)
    {
        if (isStop)
            music.Stop();
        else
            music.Pause();
    }

    public void PlaySoundGoOnBG()
    {
        music.UnPause();
    }
}
