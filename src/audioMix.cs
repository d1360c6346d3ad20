/*
 * Restores two mixer switches, sound effects and music, from saved preferences on Start, then
 * keeps the mixer, the saved value and the on/off icons in step whenever a toggle handler runs.
 * Each channel is stored as a decibel value: 0 for on, -80 for off.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class audioMix : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private Toggle SFXToggle;
    [SerializeField] private Toggle MusicToggle;
    public GameObject sfxOn;
    public GameObject sfxOff;
    public GameObject musicOn;
    public GameObject musicOff;
    
    void Start()
    {
        // A missing key reads as 0, so a first launch starts with sound effects on; any negative
        // saved value counts as off.
        float SFXTog = PlayerPrefs.GetFloat("SFX");
        audioMixer.SetFloat("SFXVol", SFXTog);
        if (SFXTog < 0)
        {
            SFXToggle.isOn = false;
            sfxOn.SetActive(false);
            sfxOff.SetActive(true);
        }
        else
        {
            SFXToggle.isOn = true;
            sfxOn.SetActive(true);
            sfxOff.SetActive(false);
        }

        // Same rule as sound effects, with its own keys: the preference MUSIC and the mixer
        // parameter musicVol.
        float MusicTog = PlayerPrefs.GetFloat("MUSIC");
        audioMixer.SetFloat("musicVol", MusicTog);
        if (MusicTog < 0)
        {
            MusicToggle.isOn = false;
            musicOn.SetActive(false);
            musicOff.SetActive(true);

        }
        else
        {
            MusicToggle.isOn = true;
            musicOn.SetActive(true);
            musicOff.SetActive(false);

        }


    }

    /// <summary>
    /// The bool is the new toggle state; mixer, saved value and both icons change together so the
    /// next Start restores the same state.
    /// </summary>
    public void SetSFXVol(bool SFXVol)
    {
        if(SFXVol)
        {
            audioMixer.SetFloat("SFXVol", 0f);
            PlayerPrefs.SetFloat("SFX", 0f);
            sfxOn.SetActive(true);
            sfxOff.SetActive(false);

        }
        else
        {
            audioMixer.SetFloat("SFXVol", -80f);
            PlayerPrefs.SetFloat("SFX", -80f);
            sfxOn.SetActive(false);
            sfxOff.SetActive(true);
        }

    }

    public void SetMusicVol(bool MusicVol)
    {
        if (MusicVol)
        {
            audioMixer.SetFloat("musicVol", 0f);
            PlayerPrefs.SetFloat("MUSIC", 0f);
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
        else
        {
            audioMixer.SetFloat("musicVol", -80f);
            PlayerPrefs.SetFloat("MUSIC", -80f);
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
    }
}
