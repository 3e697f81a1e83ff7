/*
 * Shows elapsed unpaused play time in whole seconds and pushes it to GameManager as the score on
 * each running frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeText : MonoBehaviour {
	
	public int seconds;
	
	Text text;
	float time;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
		time = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This is set before the pause check, so paused frames still show the floored time, e.g.
		// 3.97 as 3.
		seconds = Mathf.FloorToInt(time);
		if (!GameController.GetInstance().paused)
		{
			time += Time.deltaTime;
			seconds = Mathf.FloorToInt(time);
			GameManager.instance.UpdateScore(seconds);
		}
		text.text = seconds.ToString ();
	}
	
	public void Reset()
	{
		time = 0;
		seconds = 0;
	}
}
