/*
 * Publishes each tweened float through a serializable UnityEvent so listeners can be wired up in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class TweenFloat : TweenValue<float>
{
    [System.Serializable]
    public class OnValueUpdateEvent : UnityEvent<float> { }        
    public OnValueUpdateEvent onValueUpdate;

    protected override void OnValueUpdate(float value)
    {
        onValueUpdate.Invoke(value);
    }
}
