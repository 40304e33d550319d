using System;
using UnityEngine;

/// <summary>
/// Plays the in-game sounds from Resources "Sound/NAME" while the in-game sound setting is on.
/// </summary>
public class MPSoundManager
{
    static MPSoundManager instance;

    public static MPSoundManager getInstance()
    {
        if (instance == null)
        {
            instance = new MPSoundManager();
        }
        return instance;
    }

    static bool SoundOn()
    {
        return BaseGameController.appConfig == null || BaseGameController.appConfig.InGameSound;
    }

    public void PlaySound(string name)
    {
        if (!SoundOn())
        {
            return;
        }
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sound/" + name), new Vector3(0, 0, -10), 1);
    }

    /// <summary>Plays the sound loop times, delay seconds apart, on the active scene's controller.</summary>
    public void PlaySound(string name, int loop, float delay)
    {
        BaseGameController controller = BaseGameController.topController;
        if (!SoundOn() || controller == null)
        {
            return;
        }
        controller.StartCoroutine(controller.PlaySoundWithLoop(name, loop, delay));
    }
}
