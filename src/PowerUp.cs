/*
 * A pickup that sways back and forth until a collider on the "Bullets" layer touches it. The first
 * such touch plays a sound, fades the sprite out, deactivates the object and reports it to the
 * attack factory. Setup supplies the sound manager and the factory; without it, those two steps
 * are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class PowerUp : MonoBehaviour
{
    SpriteRenderer sprite;
    bool collected;
    static int layerBullets;

    SoundsManager sounds;
    AttackFactory factory;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // Rotates to 20 degrees on z over 2 seconds and back, forever, with easing.
        transform.DORotate(new Vector3(0, 0, 20f), 2f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        collected = false;
        layerBullets = LayerMask.NameToLayer("Bullets");
    }

    public void Setup(SoundsManager s, AttackFactory af)
    {
        sounds = s;
        factory = af;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // collected lets only the first touching bullet count.
        if (!collected && collision.gameObject.layer == layerBullets) 
        {
            collected = true;
            StartCoroutine(PowerUpCollected());
        }
    }

    IEnumerator PowerUpCollected()
    {
        if(sounds != null)
        {
            sounds.PlayPowerUp();
        }
        sprite.DOFade(0f, 0.5f);
        // Waits 0.1 s past the 0.5 s fade before deactivating.
        yield return new WaitForSeconds(0.6f);

        this.gameObject.SetActive(false);

        if(factory != null)
        {
            factory.PowerUpDestroyed(this.gameObject);
        }
    }
}
