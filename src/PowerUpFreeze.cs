/*
 * When a player bullet first touches it, stops every attacker in the factory's list for
 * freezeSeconds, then gives each its recorded speed back. The coroutine runs on the AttackFactory,
 * so it lasts beyond this object, and collected lets only one bullet start it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpFreeze : MonoBehaviour
{
    public AttackFactory attackFactory;
    public float freezeSeconds = 3f;
    bool collected;

    public void SetUp(AttackFactory af)
    {
        attackFactory = af;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collected && attackFactory != null && collision.gameObject.layer == LayerMask.NameToLayer("Bullets"))
        {
            collected = true;
            // Run by the factory: PowerUp deactivates this object before the freeze ends.
            attackFactory.StartCoroutine(Freeze());
        }
    }

    IEnumerator Freeze()
    {
        Dictionary<Attacker, float> speeds = new Dictionary<Attacker, float>();
        foreach (GameObject a in attackFactory.AttackersList)
        {
            Attacker att = a.GetComponentInChildren<Attacker>();
            // One already stopped by another freeze keeps the speed that freeze gives back.
            if (att != null && att.speed > 0)
            {
                speeds[att] = att.speed;
                att.speed = 0;
            }
        }

        yield return new WaitForSeconds(freezeSeconds);

        foreach (KeyValuePair<Attacker, float> s in speeds)
        {
            // An attacker destroyed during the freeze compares equal to null under Unity's
            // equality, so it is skipped.
            if (s.Key != null)
            {
                s.Key.speed = s.Value;
            }
        }
    }
}
