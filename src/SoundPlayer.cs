/*
 * Wraps AudioController for game audio and can swap its clips for sound files found on disk. The
 * static instance builds its own GameObject on first access; Init then adds an AudioSource and
 * AudioListener to it and, in the editor, points the search folder at Assets/. ReloadSounds lists
 * that folder and starts one loadFile coroutine per ogg or wav file; each coroutine turns the file
 * name into an audio item name and sub-item index and replaces that clip. The other methods pass
 * straight through to AudioController, giving 0.5 as the time argument for pause, resume and stop.
 */
using UnityEngine;
using System.IO;
using System.Collections;

using System;
using System.Diagnostics;


public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer _instance; // can't be bothered with adding bootstrap logic for sounds; it's the last stage of the project


    FileInfo[] files;

    public GameObject _soundPlayerGameObject;
    private AudioSource _soundSource;
    /// <summary>
    /// Relative to the working directory; Init switches it to Assets/ only when running in the
    /// editor.
    /// </summary>
    private string absolutePath = "./";
    private string[] fileTypes = { "ogg", "wav" };

    /// <summary>
    /// Needs _soundPlayerGameObject set first; the instance getter sets it but does not call Init.
    /// </summary>
    public void Init()
    {
        _soundSource = _soundPlayerGameObject.AddComponent<AudioSource>();
        _soundPlayerGameObject.AddComponent<AudioListener>();

        if (Application.isEditor == true)
        {
            absolutePath = "Assets/";
        }
    }

    private void ReloadSounds()
    {
        DirectoryInfo info = new DirectoryInfo(absolutePath);
        files = info.GetFiles();
        foreach (FileInfo file in files)
        {
            if (ValidFileType(file.FullName))
            {
                UnityEngine.Debug.Log("Start loading " + file.FullName);
                StartCoroutine(loadFile(file.FullName));
            }
        }
    }

    /// <summary>
    /// A path containing .meta is rejected on the first loop pass; otherwise it passes if any
    /// listed type appears anywhere in the path, not only as the extension.
    /// </summary>
    private bool ValidFileType(string filename)
    {
        foreach (string fileType in fileTypes)
        {
            if (filename.IndexOf(".meta") > -1)
            {
                return false;
            }
            else
            {
                if (filename.IndexOf(fileType) > -1)
                {
                    return true;
                }

            }

        }
        return false;
    }

    /// <summary>
    /// Guards the Convert.ToInt32 calls in loadFile so a non-numeric suffix never throws.
    /// </summary>
    private bool IsInt(string str)
    {
        int num = 0;
        return int.TryParse(str, out num);
    }

    private IEnumerator loadFile(string path)
    {
        WWW www = new WWW("file://" + path);
        AudioClip myAudioClip = www.GetAudioClip();
        // Polls the first clip until it is ready, yielding the request between checks, then
        // fetches the clip again as a 2D clip.
        while (myAudioClip.isReadyToPlay == false)
        {
            yield return www;
        }

        AudioClip clip = www.GetAudioClip(false);

        // get the name from the entire path
        string[] parts = path.Split('\\');
        // Takes the part after the last backslash, then the part before the last dot, then the
        // part after the last slash: Assets/jump_hit_2.ogg ends as jump_hit_2.
        clip.name = parts[parts.Length - 1];

        // get rid of the extension
        parts = clip.name.Split('.');
        clip.name = parts[parts.Length - 2];

        parts = clip.name.Split('/');
        clip.name = parts[parts.Length - 1];

        // A numeric last part is the sub-item index: jump_hit_2 gives jump_hit and 2, click_3
        // gives click and 3, menu_music stays menu_music with 0, a_b_c gives a_b with 0, and click
        // gives click with 0.
        parts = clip.name.Split('_');
        int number = 0;
        string name = null;

        if (parts.Length > 2)
        {
            if (IsInt(parts[parts.Length - 1]))
            {
                number = Convert.ToInt32(parts[parts.Length - 1]);
            }

            name = parts[parts.Length - 3] + "_" + parts[parts.Length - 2];
            UnityEngine.Debug.Log("Replacing audio item: " + name + "_" + number);
        }
        else if (parts.Length > 1)
        {
            if (IsInt(parts[parts.Length - 1]))
            {
                number = Convert.ToInt32(parts[parts.Length - 1]);
                name = parts[parts.Length - 2];
                UnityEngine.Debug.Log("Replacing audio item: " + name + "_" + number);
            }
            else
            {
                name = parts[parts.Length - 2] + "_" + parts[parts.Length - 1];
                UnityEngine.Debug.Log("Replacing audio item: " + name);
            }
        }
        else
        {
            number = 0;
            name = parts[parts.Length - 1];
            UnityEngine.Debug.Log("Replacing audio item: " + name);
        }

        // try to find the audio items and replace the clip there
        AudioItem audioItem = AudioController.GetAudioItem(name);
        // If no item has the parsed name, retries with the index appended and fills that item's
        // first sub-item, so jump_hit_2 can match a single-clip item of that full name.
        if (audioItem != null)
        {
            // An index past the item's sub-items is logged and the clip is discarded.
            if (number < audioItem.subItems.Length)
            {
                audioItem.subItems[number].Clip = clip;
                UnityEngine.Debug.Log("Replacement succesful!");
            }
            else
            {
                UnityEngine.Debug.Log("Can't find sub item: " + number);
            }
        }
        else
        {
            audioItem = AudioController.GetAudioItem(name + "_" + number);
            if (audioItem != null)
            {
                audioItem.subItems[0].Clip = clip;
                UnityEngine.Debug.Log("Replacement succesful!");
            }
            else
            {
                UnityEngine.Debug.Log("Can't find audio item: " + name);
            }
        }
    }

    public void SetVolume(string categoryId, float volume)
    {
        AudioController.SetCategoryVolume(categoryId, volume);
    }

    public void Pause()
    {
        AudioController.PauseAll(0.5f);
    }
    public void Resume()
    {
        AudioController.UnpauseAll(0.5f);
    }

    public void PlayMusic(string soundId, float delay = 0)
    {
        AudioController.PlayMusic(soundId, 1f, delay, 0.0f);
    }
    public void PauseMusic()
    {
        AudioController.PauseMusic(0.5f);
    }
    public void ResumeMusic()
    {
        AudioController.UnpauseMusic(0.5f);
    }
    public void StopMusic()
    {
        AudioController.StopMusic(0.5f);
    }

    public void PlaySound(string soundId)
    {
        AudioController.Play(soundId);
    }

    public void StopSound(string soundId)
    {
        AudioController.Stop(soundId);
    }

    public void PlaySound(string soundId, float pitch, float volume = 1f)
    {
        var snd = AudioController.Play(soundId);
        // Play can return null, and then pitch and volume are left alone.
        if (snd != null)
        {
            snd.pitch = pitch;
            snd.volume = volume;
        }
    }

    public void PlaySoundDelayed(string soundId, float delay)
    {
        AudioController.Play(soundId, 1, delay, 0.0f);
    }

    public void PlaySoundDelayed(string soundId, float delay, float pitch)
    {
        var snd = AudioController.Play(soundId, 1, delay, 0.0f);
        if (snd != null)
        {
            snd.pitch = pitch;
        }
    }

    public void SetSoundVolume(float volume)
    {
        AudioController.SetCategoryVolume("Sound FXs", volume);
    }
    public void SetMusicVolume(float volume)
    {
        AudioController.SetCategoryVolume("Music", volume);
    }

    public GameObject soundPlayerGameObject
    {
        get
        {
            return _soundPlayerGameObject;
        }
        set
        {
            _soundPlayerGameObject = value;
        }
    }

    /// <summary>
    /// Builds a GameObject named SoundPlayer on first use and targets the component's own object;
    /// Init still has to be called.
    /// </summary>
    public static SoundPlayer instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (new GameObject("SoundPlayer")).AddComponent<SoundPlayer>();
                _instance.soundPlayerGameObject = _instance.gameObject;
            }
            return _instance;
        }
    }
}
