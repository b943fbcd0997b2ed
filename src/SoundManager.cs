/*
 * Keeps a single music player alive across scenes and fades its first AudioSource between silence
 * and 0.5 volume. init makes the first instance the shared one, starts the music, mutes it when
 * the saved setting is off, and destroys later copies. Fades run through Movements.instance.move,
 * which calls fadeIn or fadeOut with a progress value and a MoveState. Starting a fade stops the
 * one still running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    private static float maxVolume = 0.5f;
    private static float fadeTime = 0.2f;

    AudioSource[] sounds;
    /// <summary>
    /// Captured at START, so each fade scales from wherever the previous one stopped.
    /// </summary>
    float currentVolume = 0;
    Coroutine adjustingVolume;

    private void Awake()
    {
    }

    void Update()
    {

    }

    void init()
    {
        if (instance == null)
        {
            instance = this;
            sounds = GetComponents<AudioSource>();
            playMusic();
            if (!PlayerPrefsManager.getMusic())
            {
                sounds[0].volume = 0f;
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void playMusic()
    {
        sounds[0].Play();
    }

    public void startFadeOut()
    {
        if (adjustingVolume != null)
            StopCoroutine(adjustingVolume);
        adjustingVolume = Movements.instance.move(fadeOut, fadeTime);
    }

    public void startFadeIn()
    {
        if (adjustingVolume != null)
            StopCoroutine(adjustingVolume);
        adjustingVolume = Movements.instance.move(fadeIn, fadeTime);
    }

    public void fadeOut(float time, MoveState state)
    {
        if(state == MoveState.START)
        {
            currentVolume = sounds[0].volume;
        }

        if (state == MoveState.MOVE)
        {
            // For example, starting at 0.4, a time of 0.5 gives 0.2.
            sounds[0].volume = currentVolume * (1 - time);
        }

        if(state == MoveState.END)
        {
            sounds[0].volume = 0f;
        }
    }

    public void fadeIn(float time, MoveState state)
    {
        if (state == MoveState.START)
        {
            currentVolume = sounds[0].volume;
        }

        if (state == MoveState.MOVE)
        {
            // For example, starting at 0.1, a time of 0.5 gives 0.1 + 0.4 × 0.5 = 0.3.
            sounds[0].volume = ((maxVolume - currentVolume) * time) + currentVolume;
        }

        if (state == MoveState.END)
        {
            // END sets the exact target, so the fade finishes at maxVolume whatever the last step
            // computed.
            sounds[0].volume = maxVolume;
        }
    }
}
