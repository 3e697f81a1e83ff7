/*
 * Base for inspector-configured iTween animations. Subclasses build the iTween call in PlayNow and
 * name their tween kind in Type, which limits Stop, Pause and Resume to that kind on this object.
 * Play waits playDelay in a coroutine before calling PlayNow; this wait is separate from the delay
 * handed to iTween. Subclasses register OnUpdate and OnComplete by name as iTween callbacks, and
 * OnComplete counts loops and fires onAllComplete once loopTimes is reached.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public static class TweenEvents
{
    [System.Serializable]
    public class OnUpdateEvent : UnityEvent<GameObject> { }

    [System.Serializable]
    public class OnCompleteEvent : UnityEvent<GameObject> { }
}

public abstract class Tween : MonoBehaviour
{
    public bool playOnStart = true;
    public bool destroyOnComplete = false;

    public float time = 1;
    public float delay = 0;
    public float playDelay = 0;

    public iTween.LoopType loopType = iTween.LoopType.none;
    public int loopTimes = 0;
    public iTween.EaseType easeType = iTween.EaseType.linear;

    public TweenEvents.OnUpdateEvent onUpdate;
    public TweenEvents.OnCompleteEvent onComplete;
    public TweenEvents.OnCompleteEvent onAllComplete;

    int playTimes = 0;
	
    void Start()
    {
        if (playOnStart)
        {
            playTimes = 0;
            Play();
        }
    }

    IEnumerator PlayDelayed()
    {
        yield return new WaitForSeconds(playDelay);
        PlayNow();
    }
	
    public virtual void Play()
	{
        if (playDelay > 0)
        {
            StartCoroutine(PlayDelayed());
        }
        else
        {
		    PlayNow();	
        }
	}

    public abstract void PlayNow();

    public void Stop()
	{
		playTimes = 0;
		
        iTween.Stop(gameObject, Type());
	}
	
	public void Pause()
	{
        iTween.Pause(gameObject, Type());
	}
	
	public void Resume()
	{
        iTween.Resume(gameObject, Type());
	}

    public abstract string Type();
	
    protected virtual void OnUpdate()
	{
        onUpdate.Invoke(gameObject);
	}
	
    protected virtual void OnComplete()
	{
        onComplete.Invoke(gameObject);
		
        if (loopType == iTween.LoopType.none)
		{
			if (destroyOnComplete)
			{
                Destroy(gameObject);
			}
		}
		else
		{
			// With loopTimes 0 the tween loops forever. With 3, the third completion stops the
			// tween and fires onAllComplete, and Stop resets the count for the next play.
			if (loopTimes > 0)
			{
				if (++playTimes >= loopTimes)
				{                    
                    Stop();
                    onAllComplete.Invoke(gameObject);
				}
			}
		}
	}
}
