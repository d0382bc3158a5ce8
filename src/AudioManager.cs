/*
 * Each enum value is used as an index into its array, so the inspector arrays must list their
 * sources in enum order. Muting works two ways: IsMuted keeps Play from starting a source, and
 * each source's mute flag silences those already playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game's sounds: one source per effect, per music and per roulette number (0 to 36,
/// 37 for "00"), and the wheel's spin sound. Nothing plays while muted.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum Effects
    {
        BET_PLACED_TC,
        BLACK,
        COUNTDOWN_TC,
        GAME_BTN_RT,
        GREEN,
        INFO_BTN_TC,
        LOGIN_SOUND,
        NO_MORE_BET_TC,
        NO_WIN_RT,
        PLACE_BETS_TC,
        RED,
        WHEEL_STOP_DC,
        WHEEL_STOP_TC,
        WIN_RT
    }

    public enum Music
    {
        BUTTON_RT
    }

    public static AudioManager Instance { get; private set; }

    public AudioSource wheelSpinSound;
    public AudioSource[] effects, music, numberSounds;

    public bool IsMuted { get; private set; }

    private void Awake()
    {
        // Instance points at the manager that woke last, so a second one replaces the first.
        Instance = this;
    }

    public void PlayEffects(Effects effect)
    {
        Play(effects[(int)effect]);
    }

    public void PlayMusic(Music track)
    {
        Play(music[(int)track]);
    }

    public void PlayNumberSounds(int number)
    {
        // number is the index as it stands: 37 plays the "00" source, and a number outside the
        // array throws.
        Play(numberSounds[number]);
    }

    public void StopSound()
    {
        foreach (AudioSource source in AllSources())
        {
            source.Stop();
        }
    }

    public void Mute(bool mute)
    {
        IsMuted = mute;
        foreach (AudioSource source in AllSources())
        {
            source.mute = mute;
        }
    }

    private IEnumerable<AudioSource> AllSources()
    {
        // The sequence is built anew on each call. StopSound and Mute reach wheelSpinSound through
        // it, though no Play method here starts it.
        return effects.Concat(music).Concat(numberSounds).Concat(new[] { wheelSpinSound });
    }

    private void Play(AudioSource source)
    {
        if (!IsMuted)
        {
            source.Play();
        }
    }
}
