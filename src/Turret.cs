using UnityEngine;

/// <summary>
/// Sits at the centre: a tap while the game runs turns it to the tap point and fires a bullet there.
/// </summary>
public class Turret : MonoBehaviour
{
    public GameSceneManager _scene;
    public GameObject prefabBullet;
    public float bulletSpeed = 120f;

    bool tapped;

    void Update()
    {
        if (!Input.GetMouseButtonDown(0) || _scene.gameOver || _scene.gamePaused)
        {
            return;
        }

        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 direction = (point - transform.position).normalized;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

        GameObject bullet = Instantiate(prefabBullet, transform.position, transform.rotation);
        bullet.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;

        if (!tapped)
        {
            tapped = true;
            _scene.FirstTap();
        }
    }
}
