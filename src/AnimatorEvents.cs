/*
 * Exposes public void methods that an animation event can call by name, forwarding to the Audio
 * and Vibration helpers to play clips or vibrate. Methods ending in Here also pass this object's
 * world position.
 */
using UnityEngine;

/// <summary>
/// Ease to use animator events for playing sounds and vibrations.
/// </summary>
public class AnimatorEvents : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip audioClip;
    /// <summary>
    /// Indexed by id in the FromArray methods with no bounds check, so an id outside 0 to Length-1
    /// throws IndexOutOfRangeException.
    /// </summary>
    public AudioClip[] audioClips;

    public void PlaySpecificAudioClip(AudioClip clip)
    {
        Audio.PlayClip(clip);
    }

    public void PlaySpecificAudioClipHere(AudioClip clip)
    {
        Audio.PlayClipAt(clip, transform.position);
    }

    public void PlaySound()
    {
        Audio.PlayClip(audioClip);
    }

    public void PlaySoundHere()
    {
        Audio.PlayClipAt(audioClip, transform.position);
    }

    public void PlayRandomSound()
    {
        // The whole array is handed to the Audio array overload, which makes the pick.
        Audio.PlayClip(audioClips);
    }

    public void PlayRandomSoundHere()
    {
        Audio.PlayClipAt(audioClips, transform.position);
    }

    public void PlaySoundFromArray(int id)
    {
        Audio.PlayClip(audioClips[id]);
    }

    public void PlaySoundHereFromArray(int id)
    {
        Audio.PlayClipAt(audioClips[id], transform.position);
    }

    public void SimpleVibration()
    {
        Vibration.Vibrate();
    }

    /// <summary>
    /// The id is passed to Vibration.Impact unchanged.
    /// </summary>
    public void ImpactVibration(int id)
    {
        Vibration.Impact(id);
    }

    public void NotificationVibration(int id)
    {
        Vibration.Notification(id);
    }

    }
