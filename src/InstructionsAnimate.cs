/*
 * Shows a hand-tap hint that follows a target object at an offset of (9, -9). ShowInstructionsOn
 * fades the three hand images and the text in over a second and sets a deadline seven seconds
 * ahead. Update then changes how many hands are visible every 0.2 seconds, keeps the hint on the
 * target, and starts the fade-out at the deadline. ShowInstructionsOff clears the target, fades
 * everything out over a second and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class InstructionsAnimate : MonoBehaviour
{
    public Image imgHand1;
    public Image imgHand2;
    public Image imgHand3;
    public TextMeshProUGUI tmpText;

    public GameObject goFollow;

    /// <summary>
    /// Time at which Update advances the hand sequence next.
    /// </summary>
    float nextAnimationTime;
    float turnOffAnimationTime;
    float nextAnimationSpeed = 0.2f;

    /// <summary>
    /// Current step, 0 to 5, of the hand-count cycle.
    /// </summary>
    int nextImageSeq;
    float totalAnimationTime = 7.0f;

    static Color transp = new Color(1f, 1f, 1f, 0f);

    public void ShowInstructionsOn(GameObject goFollowObject)
    {
        // Zero-duration tweens make everything transparent at once, so each showing fades in from
        // nothing.
        imgHand1.DOColor(transp, 0);
        imgHand2.DOColor(transp, 0);
        imgHand3.DOColor(transp, 0);
        tmpText.DOColor(transp, 0);

        goFollow = goFollowObject;
        this.transform.position = goFollow.transform.position + new Vector3(9, -9, 0);
        imgHand1.DOColor(Color.white, 1.0f);
        imgHand2.DOColor(Color.white, 1.0f);
        imgHand3.DOColor(Color.white, 1.0f);
        tmpText.DOColor(Color.white, 1.0f);

        this.gameObject.SetActive(true);
        // Auto-hide deadline, seven seconds from now.
        turnOffAnimationTime = Time.time + totalAnimationTime;
    }

    public void ShowInstructionsOff()
    {
        // Clearing the target stops Update from moving and cycling the hint during the fade.
        goFollow = null;
        StartCoroutine(ShowInstructionsOffASync());
    }

    IEnumerator ShowInstructionsOffASync()
    {
        imgHand1.DOColor(transp, 1.0f);
        imgHand2.DOColor(transp, 1.0f);
        imgHand3.DOColor(transp, 1.0f);
        tmpText.DOColor(transp, 1.0f);
        // Deactivation waits for the one-second fade to end.
        yield return new WaitForSeconds(1.0f);
        this.gameObject.SetActive(false);
    }

    private void Start()
    {
        nextAnimationTime = Time.time + nextAnimationSpeed;
    }

    private void Update()
    {
        
        // Only hands 2 and 3 are toggled, and the first stays visible. At 0.2 s per step, the six
        // steps repeat every 1.2 s.
        if (goFollow != null && Time.time > nextAnimationTime)
        {
            // 0 = one hand, 1 = two, 2 = three, 3 = three, 4 = two, 5 = one
            switch (nextImageSeq)
            {
                case (0):
                    imgHand2.gameObject.SetActive(false);
                    imgHand3.gameObject.SetActive(false);
                    break;
                case (1):
                    imgHand2.gameObject.SetActive(true);
                    imgHand3.gameObject.SetActive(false);
                    break;
                case (2):
                    imgHand2.gameObject.SetActive(true);
                    imgHand3.gameObject.SetActive(true);
                    break;
                case (3):
                    imgHand2.gameObject.SetActive(true);
                    imgHand3.gameObject.SetActive(true);
                    break;
                case (4):
                    imgHand2.gameObject.SetActive(true);
                    imgHand3.gameObject.SetActive(false);
                    break;
                case (5):
                    imgHand2.gameObject.SetActive(false);
                    imgHand3.gameObject.SetActive(false);
                    break;
            }
            
            nextImageSeq++;
            // Wraps back to step 0 after step 5.
            if (nextImageSeq > 5) nextImageSeq = 0;
            nextAnimationTime = Time.time + nextAnimationSpeed;
        } 
        
        if (goFollow != null && Time.time > turnOffAnimationTime)
        {
            ShowInstructionsOff();
        }

        if (goFollow != null)
        {
            this.transform.position = goFollow.transform.position + new Vector3(9, -9, 0);
        }
        else ShowInstructionsOff();
    }
}
