using UnityEngine;

//Class to let bullet know when it has been fired out of the screen to be removed
public class Bullet : MonoBehaviour
{
    private int offScreenCheck;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //Only need occasional check, doesn't need to be 60fps
        offScreenCheck++;
        // The counter passes 30 on every 31st frame, so bounds are checked about twice a second at
        // 60 fps.
        if (offScreenCheck > 30) 
        {
            OffScreen();
            offScreenCheck = 0;
        }
    }

    void OffScreen()
    {
        //If bullet has gone off screen remove it - no point tracking it - still do a check incase we did not stop firing and bullet list is filling up with non existent bullets
        float x, y;
        x = gameObject.transform.position.x;
        y = gameObject.transform.position.y;
        // Bullets are removed once beyond x ±120 or y ±100.
        if (x > 120 || x < -120 || y > 100 || y < -100)
        {
            BulletKilled();
        }
    }

    //Hide the gameobject and let destroy remove it in 100ms - This is because if its not there its already been removed by the collision and the next code will throw an error, even though the bullet has actually already gone
    //Its invisible and gone.  It needs a few MS delay to account for this as its usually OnEnable->Update->OnDisable->Destroy in one Unity Game Tick Cycle
    public void BulletKilled()
    {
        //Hide gameobject and destroy it shortly after
        gameObject.SetActive(false);
        // Deactivated first so it vanishes and stops updating at once, then destroyed 0.1 s later.
        Destroy(gameObject, 0.1f);
    }
}
