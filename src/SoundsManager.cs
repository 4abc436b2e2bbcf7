/*
 * Plays one clip per game event through a single AudioSource, using PlayOneShot, so sounds can
 * overlap. The source and all the clips are assigned from outside, as the scene builder does,
 * before any Play method is called.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clipPowerUp;
    public AudioClip clipButtonClick;
    public AudioClip clipLevelUp;
    public AudioClip clipShieldExplosion;
    public AudioClip clipAttackerKilled;
    public AudioClip clipShieldHit;

    public void PlayPowerUp()
    {
        audioSource.PlayOneShot(clipPowerUp);
    }

    public void PlayButtonClick()
    {
        audioSource.PlayOneShot(clipButtonClick);
    }

    public void PlayLevelUp()
    {
        audioSource.PlayOneShot(clipLevelUp);
    }

    public void PlaySheildExplosion()
    {
        audioSource.PlayOneShot(clipShieldExplosion);
    }

    public void PlayAttackerKilled()
    {
        audioSource.PlayOneShot(clipAttackerKilled);
    }

    public void PlayShieldHit()
    {
        audioSource.PlayOneShot(clipShieldHit);
    }
}
