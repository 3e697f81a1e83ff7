/*
 * Builds and drives one cell of the skin shop grid. Create clones a template cell and sets its
 * index. Start fills in the icon and cost from GameManager's tables, places the cell by row and
 * column, and wires up the click. Update redraws the lock or selection marker every frame from
 * GameManager's state. A click selects an unlocked skin; otherwise it tries to buy the skin and,
 * if that fails, starts the earn task.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{

    int index;
    Transform skinTransform;
    GameObject coin;
    GameObject marker;
    Image markerImage;

    /// <summary>
    /// The clone gets the template's parent and keeps its local layout, so every cell starts at the
    /// template's local position and Start offsets it from there.
    /// </summary>
    public static SkinItem Create(GameObject firstItem, int index)
    {
        GameObject newItem = (GameObject)Instantiate(firstItem);
        newItem.transform.SetParent(firstItem.transform.parent, false);

        SkinItem skinItem = newItem.GetComponent<SkinItem>();
        skinItem.index = index;

        return skinItem;
    }

    void Start()
    {
        gameObject.name = "Skin" + index;

        transform.Find("Icon").GetComponent<Image>().sprite = GameManager.instance.skinSprites[index];

        coin = transform.Find("Coin").gameObject;
        coin.transform.Find("Cost").GetComponent<Text>().text = GameManager.instance.skinCosts[index].ToString();

        marker = transform.Find("Marker").gameObject;
        markerImage = marker.GetComponent<Image>();

        // Placement is row-major: with skinColumns 3, index 5 gives row 1, column 2, so the cell
        // shifts two widths right and one height down.
        int row = index / GameManager.instance.skinColumns;
        int column = index % GameManager.instance.skinColumns;

        float x = transform.localPosition.x + column * GameManager.instance.skinItemWidth;
        float y = transform.localPosition.y - row * GameManager.instance.skinItemHeight;

        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GameManager.instance.IsSkinUnlocked(index))
            {
                GoogleAnalyticsV4.instance.LogEvent("Shop", "Select", "Skin" + index, 0);
                GameManager.instance.SelectSkin(index);
            }
            else
            {
                if (!GameManager.instance.BuySkin(index))
                {
                    Debug.Log("Not enough coins");
                    GoogleAnalyticsV4.instance.LogEvent("Shop", "Earn", "Skin" + index, 0);
                    TaoLu.Earn();
                }
                else
                {
                    GoogleAnalyticsV4.instance.LogEvent("Shop", "Buy", "Skin" + index, 0);
                }
            }
        });
    }

    void Update()
    {
        // This is polled every frame, so purchases and selections made elsewhere show up without
        // any event.
        if (!GameManager.instance.IsSkinUnlocked(index))
        {
            coin.SetActive(true);
            marker.SetActive(true);
            markerImage.sprite = GameManager.instance.lockedSprite;
        }
        else
        {
            if (GameManager.instance.IsSkinSelected(index))
            {
                coin.SetActive(false);
                marker.SetActive(true);
                markerImage.sprite = GameManager.instance.selectedSprite;
            }
            else
            {
                coin.SetActive(false);
                marker.SetActive(false);
            }
        }
    }
}
