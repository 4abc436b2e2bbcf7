using UnityEngine;

/// <summary>
/// Once its attacker stands at its firing location, fires an enemy bullet at the shield every few
/// seconds while the game runs: an attacker of size 1 and wave -1, which no wave counts.
/// </summary>
public class AttackerFiring : MonoBehaviour
{
    public AttackFactory attackFactory;
    public GameObject prefabBullet;
    public float fireSeconds = 3f;

    Color bulletColor;
    float nextFireTime;

    public void SetBulletColor(Color c)
    {
        bulletColor = c;
    }

    void Update()
    {
        Attacker attacker = GetComponent<Attacker>();
        if (attackFactory._scene.gameOver || attackFactory._scene.gamePaused || transform.position != attacker.target || Time.time < nextFireTime)
        {
            return;
        }
        nextFireTime = Time.time + fireSeconds;

        GameObject b = Instantiate(prefabBullet, transform.position, Quaternion.identity);
        Attacker bullet = b.GetComponent<Attacker>();
        bullet.SetExtra(attackFactory.overlayFactory, -1, attackFactory, Vector3.zero);
        bullet.SetSize(1);
        bullet.SetColor(bulletColor);
        attackFactory.AttackersList.Add(b);
    }
}
