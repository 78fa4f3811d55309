using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AudioManager : MonoBehaviour {
	public static AudioManager inst;
    public bool isSound;
    public bool isMusic;
	public AudioSource[] sfxSource;
	public AudioSource mainSource;
	public AudioType audio;
	public List<AudioClip> clips = new List<AudioClip>();
	
	// Attributes
	public AudioSource SfxSource {
		// Returns the first idle effects source; when all are busy the first one is reused and its
		// clip is cut off.
		get {
			foreach (var a_sfxSource in sfxSource) {
				if (!a_sfxSource.isPlaying) {
					return a_sfxSource;
				}
			}
			
			return sfxSource[0];
		}
	}
	
	public AudioType Audio {
		get {
			return audio;
		}
		
		set {
			audio = value;
			if (value != AudioType.None) {
				
				AudioClip clip;
				// Clips are cached by name, so AudioType names must match clip asset names under
				// Resources/Sounds. A failed load adds null to the cache and PlayClip then throws.
				if (clips.Exists(t => t.name == audio.ToString())) {
					clip = clips.First(t => t.name == audio.ToString());
				} else {
					clip = Resources.Load<AudioClip>("Sounds/" + value);
					clips.Add(clip);
				}
				PlayClip(clip);
			}
		}
	}
	
	public int Sound {
		// Get
		get {
			return PlayerPrefs.GetInt("Sound", 1);
		}
		
		// Set
		set {
            // Only the value 1 counts as on; any other stored value is treated as off.
            isSound = value == 1 ? true : false;
			PlayerPrefs.SetInt("Sound", value);
			if (!isSound) {
				//stop all audio when sound is turned off
				StopAllSFX();
			}			
		}
	}

	public int Music {
		// Get
		get {
			return PlayerPrefs.GetInt("Music", 1);
		}
		
		// Set
		set {
            isMusic = value == 1 ? true : false;
			PlayerPrefs.SetInt("Music", value);
			if (!isMusic) {
				StopBGSound();
			}	
		}
	}
	
	
	// Functions
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		inst = this;
		// Assigning the stored value to itself copies the saved toggles into isSound and isMusic
		// before the first Play call below.
		Sound = Sound;
        Music = Music;
		
		//start the bg sound if it should be running
		Play(AudioType.BG);
	}

    /// <summary>
    /// Plays the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public void Play(AudioType audio) {
        // BG is gated by the music toggle; every other type is gated by the sound toggle.
        if (isSound && audio != AudioType.BG) {
            Audio = audio;
        } else if (isMusic && audio == AudioType.BG) {
            Audio = audio;
        }
    }

    /// <summary>
    /// Stops all SFX.
    /// </summary>
    public void StopAllSFX() {
        Audio = AudioType.None;
        foreach (AudioSource a_sfxSource in sfxSource) {
            a_sfxSource.Stop();
        }
    }
	
	/// <summary>
	/// Stops the bg sound.
	/// </summary>
	public void StopBGSound() {
		mainSource.Stop();
	}

    /// <summary>
    /// Stops the SFX.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public void StopSFX(AudioType audio) {
        // Resets Audio to None, which loads and plays nothing; the setter skips None.
        Audio = AudioType.None;
        foreach (AudioSource a_sfxSource in sfxSource) {
            if (a_sfxSource.clip != null && a_sfxSource.clip.name == audio.ToString()) {
                a_sfxSource.Stop();
            }
        }
    }
	
	/// <summary>
	/// Plays the specified clip.
	/// </summary>
	/// <param name="clip">Clip.</param>
	void PlayClip(AudioClip clip) {
		
		AudioSource source = null;
		if (clip.name != "BG") {
			source = SfxSource;
		} else {
			source = mainSource;
		}
		// Looping is reset on every play so a reused source does not keep looping from an earlier
		// clip; only FootSteps and BG switch it back on.
		source.loop = false;
		
		switch (clip.name) {
		case "Dead":
		case "Jump":
		case "CheckPoint":
            source.volume = 1f;
			break;		
		case "Scroll":
		case "Click":
            source.volume = 0.8f;
			break;		
		case "LevelComplete":
            source.volume = 0.9f;
			break;		
		case "FootSteps":
            source.loop = true;
            source.volume = 1f;
			break;	
		case "BG":
			source.loop = true;
            source.volume = 0.8f;
			break;			
		}
		source.clip = clip;
		source.Play();
	}

    /// <summary>
    /// Toggles the sound.
    /// </summary>
    public void ToggleSound() {
        // Toggles assume the stored value is 0 or 1; any other value gives a value that is neither
        // on nor off in the expected way.
        Sound = 1 - Sound;
        if (Sound == 1) {
            Play(AudioType.Click);
        }
    }

    /// <summary>
    /// Toggles the music.
    /// </summary>
    public void ToggleMusic() {
        Music = 1 - Music;
        if (Music == 1) {
            Play(AudioType.BG);
        }
    }
}
