/*
 * Handles task results, each arriving as a JSON string parsed into TaskResult. A code of 0 counts
 * as success. Each handler logs the raw result and a Succeed or Failed analytics event, and only
 * the reward, gain and relive handlers change game state.
 */
using UnityEngine;

/// <summary>
/// Field names must match the JSON keys for JsonUtility. Keys missing from the payload leave a
/// field at 0 or null, so a result without code reads as success.
/// </summary>
public class TaskResult
{
    public int code;
    public string error;
    public int idata;
}

/// <summary>
/// The handler names must stay equal to the callback strings TaoLu passes, such as OnRewarded,
/// OnGained or OnRelived.
/// </summary>
public class TaskCallback : MonoBehaviour
{
    void OnRewarded(string result)
    {
        Debug.Log("TaskCallback.OnRewarded: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Reward", "Succeed", 0);

            // idata is passed on unchanged; what it means is left to GameManager.OnRewarded.
            GameManager.instance.OnRewarded(taskResult.idata);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Reward", "Failed", 0);
        }
    }

    void OnGained(string result)
    {
        Debug.Log("TaskCallback.OnGained: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Gain", "Succeed", 0);

            // idata is forwarded unchanged here as well.
            GameManager.instance.OnGained(taskResult.idata);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Gain", "Failed", 0);
        }
    }

    void OnRelived(string result)
    {
        Debug.Log("TaskCallback.OnRelived: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Relive", "Succeed", 0);
   
            // On success, the game resumes through GameController rather than GameManager.
            GameController.GetInstance().ReliveGame();
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Relive", "Failed", 0);
        }
    }

    void OnShared(string result)
    {
        Debug.Log("TaskCallback.OnShared: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Share", "Succeed", 0);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Share", "Failed", 0);
        }
    }

    void OnRated(string result)
    {
        Debug.Log("TaskCallback.OnRated: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Rate", "Succeed", 0);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Rate", "Failed", 0);
        }
    }

    void OnInterstitial(string result)
    {
        Debug.Log("TaskCallback.OnInterstitial: result=" + result);

        TaskResult taskResult = JsonUtility.FromJson<TaskResult>(result);
        if (taskResult.code == 0)
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Interstitial", "Succeed", 0);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Interstitial", "Failed", 0);
        }
    }
}
