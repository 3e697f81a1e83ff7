/*
 * Counts taps on the attached Button and, on every needClicks-th tap, resets the count and asks
 * TaoLu to show the version.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVersion : MonoBehaviour {

	int clicks;
	
	public int needClicks = 10;

	// Use this for initialization
	void Start () 
	{
		GetComponent<Button>().onClick.AddListener(()=>
		{       
			if ((++clicks) >= needClicks)
			{
				clicks = 0;
				TaoLu.ShowVersion();
			}
		});
	}
}
