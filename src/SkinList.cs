/*
 * Fills the skin grid at startup by cloning the first child once for each further skin, then grows
 * the panel height to fit the rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinList : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        GameObject firstItem = rectTransform.GetChild(0).gameObject;
        float height = rectTransform.sizeDelta.y;

        for (int i = 1; i < GameManager.instance.skinCosts.Length; i++)
        {
            SkinItem.Create(firstItem, i);
            // Adds one item height whenever a new row starts: 7 skins in 3 columns hit i=3 and
            // i=6, which gives two extra rows.
            if (i % GameManager.instance.skinColumns == 0)
            {
                height += GameManager.instance.skinItemHeight;
            }
        }

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }
}
