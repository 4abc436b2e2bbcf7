/*
 * Spawns short-lived floating text from one prefab: points for a killed attacker, shield loss, and
 * "Perfect" bonuses. Each method places a copy near a position, pulled toward the origin by
 * AdjustToScreen, styles its TextMeshPro child, sets the text and schedules the copy's destruction
 * 0.5 to 1.25 seconds later. The prefab needs a TextMeshPro child, and the objects whose colour is
 * copied need a SpriteRenderer.
 */
using UnityEngine;
using TMPro;

public class OverlayPointsFactory : MonoBehaviour
{
    public GameObject goShield;

    public GameObject goPrefabBonusText;

    public void AddBonusPoints(GameObject attacker, int points)
    {
        GameObject attackerPointsObject;
        attackerPointsObject = Instantiate(goPrefabBonusText, AdjustToScreen(attacker.transform.position, 8f), Quaternion.identity);
        
        TextMeshPro pText = attackerPointsObject.GetComponentInChildren<TextMeshPro>();
        SpriteRenderer sr = attacker.GetComponent<SpriteRenderer>();
        // A sorting order of 100 draws the text above sprites with lower orders.
        pText.sortingOrder = 100;
        // The text takes the attacker's sprite colour.
        pText.faceColor = sr.color;
        pText.outlineColor = Color.gray;
        attackerPointsObject.GetComponentInChildren<TextMeshPro>().text = "+" + points.ToString();
        attackerPointsObject.gameObject.SetActive(true);
        Destroy(attackerPointsObject.gameObject, 0.5f);
    }

    public void WaveClearedPerfect(Transform pos)
    {
        GameObject attackerPointsObject;
        attackerPointsObject = Instantiate(goPrefabBonusText, AdjustToScreen(pos.position, 14f), Quaternion.identity);

        TextMeshPro pText = attackerPointsObject.GetComponentInChildren<TextMeshPro>();
        pText.sortingOrder = 100;
        attackerPointsObject.GetComponentInChildren<TextMeshPro>().text = "Perfect!";
        attackerPointsObject.gameObject.SetActive(true);
        pText.faceColor = Color.black;
        pText.outlineColor = Color.gray;
        // The "Perfect!" text stays for 0.8 s.
        Destroy(attackerPointsObject.gameObject, 0.8f);
    }

    public void LoseShield(int points)
    {
        GameObject attackerPointsObject;
        // Shield loss appears 5 units in from the shield, tinted like it, with a yellow outline.
        attackerPointsObject = Instantiate(goPrefabBonusText, AdjustToScreen(goShield.transform.position, 5f), Quaternion.identity);

        TextMeshPro pText = attackerPointsObject.GetComponentInChildren<TextMeshPro>();
        
        SpriteRenderer sr = goShield.GetComponent<SpriteRenderer>();
        pText.faceColor = sr.color;
        pText.outlineColor = Color.yellow;

        attackerPointsObject.GetComponentInChildren<TextMeshPro>().text = "-" + points.ToString();
        pText.sortingOrder = 100;
        attackerPointsObject.gameObject.SetActive(true);
        Destroy(attackerPointsObject.gameObject, 0.5f);
    }

    public void PerfectShieldWave(int points)
    {
        GameObject attackerPointsObject;
        attackerPointsObject = Instantiate(goPrefabBonusText, AdjustToScreen(goShield.transform.position, 9.5f), Quaternion.identity);

        TextMeshPro pText = attackerPointsObject.GetComponentInChildren<TextMeshPro>();

        SpriteRenderer sr = goShield.GetComponent<SpriteRenderer>();
        pText.faceColor = sr.color;
        pText.outlineColor = Color.yellow;

        attackerPointsObject.GetComponentInChildren<TextMeshPro>().text = "Perfect Shield Bonus +" + points.ToString();
        pText.sortingOrder = 100;
        attackerPointsObject.gameObject.SetActive(true);
        Destroy(attackerPointsObject.gameObject, 1.25f);
    }

    /// <summary>
    /// Moves the position toward the origin by offset on each axis, so (12, -3) with offset 8
    /// becomes (4, 5). A coordinate of exactly 0 counts as not positive and moves up or right.
    /// </summary>
    Vector3 AdjustToScreen(Vector3 pos, float offset)
    {
        Vector3 newPos;
        float xmove, ymove;

        if (pos.x > 0f) xmove = -offset;
        else xmove = offset;

        if (pos.y > 0f) ymove = -offset;
        else ymove = offset;

        newPos = pos + new Vector3(xmove, ymove, 0);
        return newPos;
    }

}
