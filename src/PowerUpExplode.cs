/*
 * A pickup that, when first touched by a collider on the "Bullets" layer, hits every attacker in
 * the factory's list twice. The factory comes from SetUp or the inspector, and touches are ignored
 * while it is null.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class PowerUpExplode : MonoBehaviour
{
    public AttackFactory attackFactory;
    bool collected;
    static int layerBullets;
    
    private void Start()
    {
        collected = false;
        layerBullets = LayerMask.NameToLayer("Bullets");
    }

    public void SetUp(AttackFactory af)
    {
        attackFactory = af;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collected && attackFactory != null && collision.gameObject.layer == layerBullets)
        {
            collected = true;
            // Walks the list from the end so that indices stay valid if a hit removes its attacker
            // from the list. Entries without an Attacker child are skipped.
            for (int c = attackFactory.AttackersList.Count - 1; c >= 0; c--)
            {
                Attacker a = attackFactory.AttackersList[c].GetComponentInChildren<Attacker>();
                if(a != null)
                {
                    a.AttackerHit(false, false);
                    a.AttackerHit(false, false);
                }
            }
        }
    }
}
