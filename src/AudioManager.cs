/*
 * Keeps one persistent audio player that plays music and one-shot effects through two sources and
 * saves mute choices in PlayerPrefs. Start loads the saved flags, and each Play method returns
 * early while its flag is set. Each toggle method updates the flag, the source's mute state and
 * the saved value together, so all three stay in step.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [Header("Audio Sources")]
    public AudioSource efxSource;
    public AudioSource musicSource;

    [Header("Background Music")]
    public AudioClip bgMusic;

    [Header("Sound Effects")]
    public AudioClip ballBumb;
    public AudioClip fillInk;
    public AudioClip coin;
    public AudioClip gameOver;
    public AudioClip alert;
    public AudioClip buttonClick;
    public AudioClip noMoney;
    public AudioClip addMoney;
    public AudioClip highScore;
    public AudioClip spin;
    public AudioClip win;
    public AudioClip explode;

    private bool muteMusic;
    private bool muteEfx;

    void Awake()
    {
        // The first instance becomes the shared Instance, and any later copy destroys its own
        // object.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        // A missing key reads as 0, so both channels start unmuted on a first run.
        muteMusic = PlayerPrefs.GetInt("MuteMusic") == 1;
        muteEfx = PlayerPrefs.GetInt("MuteEfx") == 1;
        // The OR keeps a mute already set on the source in the inspector instead of clearing it.
        musicSource.mute = musicSource.mute || muteMusic;
        efxSource.mute = efxSource.mute || muteEfx;
    }

    public void PlayMusic(AudioClip clip)
    {
        if (muteMusic)
        {
            return;
        }
        musicSource.clip = clip;
        if(musicSource.isPlaying == false)
        {
            musicSource.Play();
        }
    }

    void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlayEffects(AudioClip clip)
    {
        if (muteEfx)
        {
            return;
        }
        efxSource.PlayOneShot(clip);
    }

    public void MuteMusic()
    {
        if (muteMusic)
        {
            musicSource.mute = false;
            muteMusic = false;
            // The flag is cleared before this call because PlayMusic returns early while it is
            // set.
            PlayMusic(bgMusic);
            PlayerPrefs.SetInt("MuteMusic",0);
        }
        else
        {
            musicSource.mute = true;
            muteMusic = true;
            StopMusic();
            PlayerPrefs.SetInt("MuteMusic", 1);
        }
    }

    public void MuteEfx()
    {
        if (muteEfx)
        {
            efxSource.mute = false;
            PlayerPrefs.SetInt("MuteEfx", 0);
        }
        else
        {
            efxSource.mute = true;
            PlayerPrefs.SetInt("MuteEfx", 1);
        }
        muteEfx = !muteEfx;
    }

    public bool IsMusicMute()
    {
        return muteMusic;
    }
    public bool IsEfxMute()
    {
        return muteEfx;
    }
}
