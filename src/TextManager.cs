using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the rent just earned as a label at the house, and the house slot's coin beside it; both
/// hide again after showTime seconds.
/// </summary>
public class TextManager : MonoBehaviour
{
    // Labels are used in turn, so several houses can show their rent at once.
    public Text[] rentTexts;
    // One coin per house slot, 0 to 8.
    public GameObject[] goldSprites;
    public Color rentColor = new Color(1, 1, 1);
    public Color critColor = new Color(1, 0.8f, 0);
    public float showTime = 1;
    int nextText;

    public void ShowRentText(Vector3 position, string text, bool crit = false)
    {
        Text rentText = rentTexts[nextText];
        nextText = (nextText + 1) % rentTexts.Length;
        rentText.text = "+" + text;
        rentText.color = crit ? critColor : rentColor;
        rentText.transform.position = position;
        StartCoroutine(ShowForAMoment(rentText.gameObject));
    }

    public void ShowRentGoldSprite(Vector3 position, int slot)
    {
        goldSprites[slot].transform.position = position;
        StartCoroutine(ShowForAMoment(goldSprites[slot]));
    }

    IEnumerator ShowForAMoment(GameObject shown)
    {
        shown.SetActive(true);
        yield return new WaitForSeconds(showTime);
        shown.SetActive(false);
    }
}
