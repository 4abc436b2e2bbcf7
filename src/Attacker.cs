using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves at its target (Vector3.zero is the shield). Each hit takes one size off; at 0 it dies.
/// Touching the shield damages it by the current size, then it is pushed back and comes again.
/// A negative wave marks an enemy bullet: not counted, and gone after touching the shield.
/// </summary>
public class Attacker : MonoBehaviour
{
    [HideInInspector]
    public int wave;
    [HideInInspector]
    public int points;
    public float speed = 6.0f;
    [HideInInspector]
    public Vector3 target;

    OverlayPointsFactory overlayFactory;
    AttackFactory attackFactory;
    GameSceneManager _scene;
    int size;
    bool dead;
    float moveTime;

    public void SetExtra(OverlayPointsFactory overlay, int w, AttackFactory factory, Vector3 t)
    {
        overlayFactory = overlay;
        wave = w;
        attackFactory = factory;
        _scene = factory._scene;
        target = t;
    }

    public void SetSize(int s)
    {
        size = s;
        float scale = 0.5f + 0.25f * s;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void SetColor(Color c)
    {
        GetComponent<SpriteRenderer>().color = c;
    }

    //Waits before moving, while the level loads
    public void SetLoader()
    {
        moveTime = Time.time + 2.0f;
    }

    public int GetDamage()
    {
        return size;
    }

    void Update()
    {
        if (dead || _scene.gameOver || _scene.gamePaused || Time.time < moveTime)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (dead)
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Bullets"))
        {
            other.GetComponent<Bullet>().BulletKilled();
            AttackerHit(true, true);
        }
        else if (other.gameObject == _scene.goShield && !_scene.gameOver)
        {
            int damage = GetDamage();
            attackFactory.ShieldHit(gameObject);
            overlayFactory.LoseShield(damage);
            _scene.ShieldHit(damage);

            if (wave < 0)
            {
                dead = true;
                attackFactory.AttackerDestroyed(gameObject);
            }
            else
            {
                transform.position += (transform.position - other.transform.position).normalized * 20f;
            }
        }
    }

    /// <summary>
    /// One hit: one size less, and death at 0. showPoints shows the "+points" overlay of a kill;
    /// flash blinks the attacker when it survives the hit.
    /// </summary>
    public void AttackerHit(bool showPoints, bool flash)
    {
        if (dead)
        {
            return;
        }

        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        SetSize(size - 1);
        if (size > 0)
        {
            if (flash)
            {
                sr.DOFade(0.3f, 0.1f).SetLoops(2, LoopType.Yoyo);
            }
            return;
        }

        dead = true;
        if (showPoints && wave >= 0)
        {
            overlayFactory.AddBonusPoints(gameObject, points);
        }
        sr.DOFade(0f, 0.4f);
        attackFactory.AttackerDestroyed(gameObject);
    }
}
