/*
 * Assigns the click sound to UIButtonSound components and plays music and effects. As a component,
 * it runs that button setup in Start, and again on each enable if onEnable is set. The setup
 * covers either the whole scene or only this object's hierarchy. Its static helpers load clips
 * from Resources/Audio/Music only when the matching SettingMgr switch is on. Looping music plays
 * on an AudioSource that must already be on the given object. One-shot effects go through an
 * AudioListener's object, which is found or created on demand.
 */
using UnityEngine;

public class AudioMgr : MonoBehaviour {


	/// <summary>
	/// When true, each OnEnable repeats the setup Start does; when false only Start runs it. scene
	/// picks the target: true covers every object in the scene, false only what UnityUtil.Visit
	/// reaches from this object.
	/// </summary>
	public bool         onEnable    = false;
	public bool         scene       = true;

	void Start () {
        if (scene) {
            configSceneButtonSound();
        } else {
            configChildrenButtonSound(gameObject);
        }
	}

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so with onEnable set the setup runs
    /// twice on that first frame and once on each later activation.
    /// </summary>
    void OnEnable() {
        if (onEnable) {
            if (scene) {
                configSceneButtonSound();
            } else {
                configChildrenButtonSound(gameObject);
            }
        }
    }

    private static float volumeDefault = 1.0f;
    private static float pitchDefault = 1.0f;

    /// <summary>
    /// Returns null when background music is off or no clip exists at Audio/Music/&lt;name&gt;; for
    /// example name "menu" loads Audio/Music/menu.
    /// </summary>
    public static AudioClip getBackgroundAudioClip(string name) {
        AudioClip clip = SettingMgr.getBackgroundMusic() ? (Resources.Load("Audio/Music/" + name) as AudioClip) : null;
        return clip;
    }

    public static AudioClip getSoundEffectAudioClip(string name) {
        AudioClip clip = SettingMgr.getSoundEffect() ? (Resources.Load("Audio/Music/" + name) as AudioClip) : null;
        return clip;
    }

    /// <summary>
    /// The click clip is loaded once and shared by every UIButtonSound found; with sound effects
    /// off it is null, so each button's clip is replaced with null.
    /// </summary>
    public static void configSceneButtonSound() {
        AudioClip click = SettingMgr.getSoundEffect() ? (Resources.Load("Audio/Music/click") as AudioClip) : null;
        UnityUtil.VisitScene(delegate(GameObject o) {
            UIButtonSound   sound   = o.GetComponent<UIButtonSound>();
            if (sound == null) { return false; }
            sound.audioClip = click;

            return false;
        });
    }

    public static void configChildrenButtonSound(GameObject go) {
        AudioClip click = SettingMgr.getSoundEffect() ? (Resources.Load("Audio/Music/click") as AudioClip) : null;
        UnityUtil.Visit(go, delegate(GameObject o) {
            UIButtonSound   sound   = o.GetComponent<UIButtonSound>();
            if (sound == null) { return false; }
            sound.audioClip = click;

            return false;
        });
    }

    public static void configButtonSound(GameObject o) {
        if (o == null) { return; }

        AudioClip clip = SettingMgr.getSoundEffect() ? (Resources.Load("Audio/Music/click") as AudioClip) : null;

        UIButtonSound bSound = o.GetComponent<UIButtonSound>();
        if (bSound == null) { return; }
        bSound.audioClip = clip;
    }

    /// <summary>
    /// Needs an AudioSource already on go; none is added, and null is returned if it is absent.
    /// playOnAwake makes the clip start again when the object is reactivated.
    /// </summary>
    public static AudioSource PlaySoundLooply(GameObject go, AudioClip clip) {
        AudioSource aSource = go.GetComponent<AudioSource>();
        if (aSource != null) {
            aSource.clip = clip;
            aSource.mute = false;
            aSource.loop = true;
            aSource.playOnAwake = true;
            aSource.Play();
        }
        return aSource;
    }

    /// <summary>
    /// With clear false the clip and flags stay, so a later Play reuses the same setup; clear true
    /// also mutes the source and unsets looping and playOnAwake.
    /// </summary>
    public static AudioSource StopSoundLooply(GameObject go, bool clear = false) {
        AudioSource aSource = go.GetComponent<AudioSource>();
        if (aSource != null) {
            if (clear) {
                aSource.clip = null;
                aSource.mute = true;
                aSource.loop = false;
                aSource.playOnAwake = false;
            }
            aSource.Stop();
        }
        return aSource;
    }

    /// <summary>
    /// Volumes at or below 0.01, such as 0.005, play nothing and return null. The listener is
    /// looked for on go, then anywhere in the scene. As a last step one is added to Camera.main or,
    /// failing that, to the first Camera found; with no camera the result is null. The one-shot
    /// plays on the listener object's AudioSource, which is created if needed, and the pitch set
    /// here stays on that shared source for later plays.
    /// </summary>
    public static AudioSource PlaySound(GameObject go, AudioClip clip, float volume = 1.0f, float pitch = 1.0f) {
        if (clip == null || volume <= 0.01f) { return null; }
        
        AudioListener listener = null;;
        if (listener == null && go != null) {
            listener = go.GetComponent<AudioListener>();
        }
        if (listener == null) {
            listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (listener == null) {
                Camera cam = Camera.main;
                if (cam == null) {
                    cam = FindObjectOfType(typeof(Camera)) as Camera;
                }
                if (cam != null) {
                    listener = cam.gameObject.AddComponent<AudioListener>();
                }
            }
        }
        if (listener != null) {
            AudioSource source = listener.audio;
            if (source == null) {
                source = listener.gameObject.AddComponent<AudioSource>();
            }
            source.pitch = pitch;
            source.PlayOneShot(clip, volume);

            return source;
        }
        return null;
    }

    /// <summary>
    /// Same lookup and playback as the overload above, without first checking a given object.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, float volume = 1.0f, float pitch = 1.0f) {
        if (clip == null || volume <= 0.01f) { return null; }

        AudioListener listener = null;
        if (listener == null) {
            listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (listener == null) {
                Camera cam = Camera.main;
                if (cam == null) {
                    cam = FindObjectOfType(typeof(Camera)) as Camera;
                }
                if (cam != null) {
                    listener = cam.gameObject.AddComponent<AudioListener>();
                }
            }
        }
        if (listener != null) {
            AudioSource source = listener.audio;
            if (source == null) {
                source = listener.gameObject.AddComponent<AudioSource>();
            }
            source.pitch = pitch;
            source.PlayOneShot(clip, volume);
            
            return source;
        }
        return null;
    }

    public static void PlaySoundBackground(GameObject go, string name) {
        PlaySoundLooply(go, getBackgroundAudioClip(name));
    }
    public static void PlaySoundBackground(GameObject go, AudioClip clip) {
        PlaySoundLooply(go, clip);
    }
    public static void StopSoundBackground(GameObject go) {
        StopSoundLooply(go, false);
    }

    /// <summary>
    /// Effects are skipped while sound effects are off in SettingMgr.
    /// </summary>
    public static void PlaySoundEffect(AudioClip clip, float volume = 1, float pitch = 1) {
        if (!SettingMgr.getSoundEffect() || clip == null) { return; }
        PlaySound(clip, volume, pitch);
    }
    /// <summary>
    /// A name with no matching resource gives a null clip, which PlaySound ignores and answers with
    /// null.
    /// </summary>
    public static void PlaySoundEffect(string clipName, float volume = 1, float pitch = 1) {
        if (!SettingMgr.getSoundEffect() || clipName == null) { return; }
        AudioClip clip = AudioMgr.getSoundEffectAudioClip(clipName);
        AudioMgr.PlaySound(clip, volume, pitch);
    }
}
