using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tab : MonoBehaviour {

	Transform pageIndicators;
	RectTransform contentPanel;
	int pageIndex;
	float pageWidth;

	public float switchTime = 1.0f;

	// Use this for initialization
	void Start () 
	{
		pageIndicators = transform.Find("PageIndicators");
		for (int i = 0; i < pageIndicators.childCount; i++) {
			Transform indicator = pageIndicators.GetChild(i);
			indicator.Find("Text").GetComponent<Text>().text = Localization.GetText("Page" + i);
			
			// A for-loop variable is shared by all its iterations. Without this copy, every
			// listener would switch to the final value of i.
			int index = i;
			indicator.GetComponent<Button>().onClick.AddListener(()=>
			{
				SwitchToPage(index);
			});
		}
		
		contentPanel = transform.Find("Content").GetComponent<RectTransform>();
		RectTransform page = contentPanel.GetChild(0).GetComponent<RectTransform>();
		// Width in world units, because MoveTo's x below is not local. At width 720 and scale
		// 0.01, page 2 moves the content to x = -14.4.
		pageWidth = page.sizeDelta.x * page.lossyScale.x;
	}

	void Update()
	{
		// Escape (the Android back key) reloads the Game scene from any page.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			GoHome();
		}
	}
	
	public void SwitchToPage(int index)
	{
		// pageIndex starts at 0, so page 0 counts as current and clicking the current page does
		// nothing.
		if (pageIndex != index) {

			Transform se = pageIndicators.GetChild(pageIndex);
			Transform ee = pageIndicators.GetChild(index);

			Image se_i = se.GetComponent<Image>();
			Image ee_i = ee.GetComponent<Image>();

			Text se_t = se.Find("Text").GetComponent<Text>();
			Text ee_t = ee.Find("Text").GetComponent<Text>();

			// Swapping the colours moves the highlight from the old indicator to the new one,
			// which assumes only the current indicator carries highlight colours.
			Color c = se_i.color;
			se_i.color = ee_i.color;
			ee_i.color = c;

			c = se_t.color;
			se_t.color = ee_t.color;
			ee_t.color = c;

			pageIndex = index;

			iTween.MoveTo(contentPanel.gameObject, iTween.Hash(
					"x", -pageWidth * index,
					"time", switchTime,
					"easetype", iTween.EaseType.easeInOutSine
				));
		}
	}

	public void GoHome()
	{
		SceneManager.LoadScene("Game");
	}
}
