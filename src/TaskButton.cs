/*
 * Runs the inspector-set task, with its callback name, through TaoLu whenever the attached Button
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskButton : MonoBehaviour
{
    public string taskName;
    public string callback;

	// Use this for initialization
	void Start () 
	{
        GetComponent<Button>().onClick.AddListener(() =>
        {
            TaoLu.ExecuteTask(taskName, callback);
        });
	}
}
