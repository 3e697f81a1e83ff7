/*
 * Shakes the object's position, rotation or scale with iTween, as chosen by shakeType, using the
 * base time, delay and loop settings.
 */
using UnityEngine;

public class TweenShake : Tween
{
    [System.Serializable]
    public enum ShakeType
    {
        Position,
        Rotation,
        Scale
    }
    public ShakeType shakeType;

    /// <summary>
    /// Shake strength per axis, passed unchanged to whichever iTween shake runs.
    /// </summary>
    public Vector3 amount;
    /// <summary>
    /// Position shakes take this as islocal; rotation and scale shakes take it as Space.Self or
    /// Space.World.
    /// </summary>
    public bool localSpace = false;


    public override void PlayNow()
    {
        switch (shakeType)
        {
            case ShakeType.Position:
                iTween.ShakePosition(gameObject, iTween.Hash(
                    "amount", amount, "time", time, "delay", delay, 
                    "islocal", localSpace, "looptype", loopType, 
                    "onupdate", "OnUpdate", "oncomplete", "OnComplete"
                ));
                break;
            case ShakeType.Rotation:
                iTween.ShakeRotation(gameObject, iTween.Hash(
                    "amount", amount, "time", time, "delay", delay, 
                    "space", localSpace ? Space.Self : Space.World, 
                    "looptype", loopType, 
                    "onupdate", "OnUpdate", "oncomplete", "OnComplete"
                ));
                break;
            case ShakeType.Scale:
                iTween.ShakeScale(gameObject, iTween.Hash(
                    "amount", amount, "time", time, "delay", delay, 
                    "space", localSpace ? Space.Self : Space.World, 
                    "looptype", loopType, 
                    "onupdate", "OnUpdate", "oncomplete", "OnComplete"
                ));
                break;
        }
    }

    /// <summary>
    /// All three shakes share one kind string, so Stop, Pause and Resume affect any shake running
    /// on this object.
    /// </summary>
    public override string Type()
    {
        return "shake";
    }
}
