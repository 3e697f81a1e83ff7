/*
 * Runs a paged tab view. Start labels each page indicator from Localization, hooks each one to
 * SwitchToPage, and measures the first page's width. SwitchToPage moves the highlight by swapping
 * indicator colours and tweens the content panel so the chosen page comes into view. Pressing
 * Escape loads the Game scene.
 */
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
			
			// This is a per-iteration copy; otherwise every lambda would capture the shared loop
			// variable and every button would get childCount.
			int index = i;
			indicator.GetComponent<Button>().onClick.AddListener(()=>
			{
				SwitchToPage(index);
			});
		}
		
		contentPanel = transform.Find("Content").GetComponent<RectTransform>();
		RectTransform page = contentPanel.GetChild(0).GetComponent<RectTransform>();
		// Scaled by lossyScale, so a width of 720 at scale 0.01 gives 7.2, and page 2 tweens to x
		// = -14.4.
		pageWidth = page.sizeDelta.x * page.lossyScale.x;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			GoHome();
		}
	}
	
	public void SwitchToPage(int index)
	{
		if (pageIndex != index) {

			Transform fromIndicator = pageIndicators.GetChild(pageIndex);
			Transform toIndicator = pageIndicators.GetChild(index);

			Image fromImage = fromIndicator.GetComponent<Image>();
			Image toImage = toIndicator.GetComponent<Image>();

			Text fromText = fromIndicator.Find("Text").GetComponent<Text>();
			Text toText = toIndicator.Find("Text").GetComponent<Text>();

			Color c = fromImage.color;
			fromImage.color = toImage.color;
			toImage.color = c;

			c = fromText.color;
			fromText.color = toText.color;
			toText.color = c;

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
