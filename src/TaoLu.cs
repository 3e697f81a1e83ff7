/*
 * Bridges the game to the Android host activity. Each public call fetches the current UnityPlayer
 * activity through AndroidJavaClass and invokes a Java method by name; the iOS branches and other
 * platforms do nothing. ExecuteTask is the shared path for reward, share, rate and similar tasks,
 * and the callback string it forwards matches a TaskCallback handler name such as OnRewarded. Each
 * call catches and logs its exceptions instead of rethrowing them.
 */
using System;
using UnityEngine;

public static class TaoLu
{
	static AndroidJavaClass _unityPlayerClass;
    static AndroidJavaClass _unityPlayerActivityClass;

    /// <summary>
    /// The class is created on first use and cached for later calls.
    /// </summary>
    static AndroidJavaClass unityPlayerClass
    {
        get
        {
            if (_unityPlayerClass == null)
            {
                _unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }

            return _unityPlayerClass;
        }
    }

    static AndroidJavaClass unityPlayerActivityClass
    {
        get
        {
            if (_unityPlayerActivityClass == null)
            {
                // The class name is built from the app's bundle identifier at first use.
                string packageName = Application.bundleIdentifier;
                _unityPlayerActivityClass = new AndroidJavaClass(packageName + ".UnityPlayerActivity");
            }

            return _unityPlayerActivityClass;
        }
    }

	public static void ExecuteTask(string name = "", string callback = "")
	{
		try
		{
            // An empty name is reported as List, which is the label Earn and Relive end up with.
            Umeng.Analytics.Event("Task", string.IsNullOrEmpty(name) ? "List" : name);
            GoogleAnalyticsV4.instance.LogEvent("TaoLu", "Task", string.IsNullOrEmpty(name) ? "List" : name, 0);

			if (Application.platform == RuntimePlatform.Android)
			{
				// The using block disposes the local reference to the Java activity after the
				// call.
				using(AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{   
					activity.Call("executeTask", name, callback);         
				}                
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer) 
			{
			}
		}
		catch (Exception ex) 
		{
			Debug.LogException(ex);
		}
	}

    public static void ShowVersion()
    {
        try
        {
            Debug.Log("Show Version");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("showVersion");
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    public static string GetChannel()
    {
        // This default is returned off Android, or when the Java call throws.
        var channel = "zalrimex";
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    channel = activity.Call<string>("getChannel");
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

        return channel;
    }

    /// <summary>
    /// Uses the same empty task name as Relive but reports back to OnRewarded.
    /// </summary>
    public static void Earn()
    {
        ExecuteTask(string.Empty, "OnRewarded");
    }

	public static void Reward()
	{
		ExecuteTask("reward", "OnRewarded");
	}

	public static void Gain()
	{
		ExecuteTask("gain", "OnGained");
	}

	public static void Relive()
	{
		ExecuteTask(string.Empty, "OnRelived");
	}

	public static void Share()
	{
		ExecuteTask("share", "OnShared");
	}

    public static void Rate()
    {
        ExecuteTask("rate", "OnRated");
    }

    public static void ShowInterstitial()
    {
        ExecuteTask("intersititial", "OnInterstitial");
    }
}
