/*
 * Plays a tween of a value of type T from from to to, with the timing taken from Tween. A subclass
 * applies each step in OnValueUpdate, and Type reports the tween as value.
 */
using UnityEngine;

public abstract class TweenValue<T> : Tween
{
    public T from;
    public T to;

    public override void PlayNow()
    {
        // iTween calls OnValueUpdate by name with each value.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", from, "to", to, "time", time, "delay", delay,
            "easetype", easeType, "looptype", loopType,
            "onupdate", "OnValueUpdate", "oncomplete", "OnComplete"
        ));
    }

    protected abstract void OnValueUpdate(T value);

    public override string Type()
    {
        return "value";
    }
}
