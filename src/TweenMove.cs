/*
 * Moves the object with iTween, either to a fixed position or by an offset, in local or world
 * space.
 */
using UnityEngine;

public class TweenMove : Tween
{    
	public Vector3 position;
		
    /// <summary>
    /// When true, MoveBy treats position as a relative amount; when false, MoveTo treats position
    /// as the destination.
    /// </summary>
    public bool offsetMode = false;
	/// <summary>
	/// Maps to Space.Self for MoveBy and to islocal for MoveTo.
	/// </summary>
	public bool localSpace = false;
	public bool useLossyScale = false;

    public override void PlayNow()
    {
        if (offsetMode)
        {
            Vector3 amount = position;
            if (useLossyScale)
            {
                // Multiplies the offset per axis by the world scale: (1,0,0) at scale (2,2,2)
                // becomes (2,0,0). position itself stays as set, so each play moves as far.
                amount.Scale(transform.lossyScale);
            }

            // OnUpdate and OnComplete are passed by name so iTween reaches the base class
            // handlers.
            iTween.MoveBy(gameObject, iTween.Hash(
                "amount", amount, "time", time, "delay", delay,
                "space", localSpace ? Space.Self : Space.World,
                "easetype", easeType, "looptype", loopType,
                "onupdate", "OnUpdate", "oncomplete", "OnComplete"
            ));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", position, "time", time, "delay", delay,
                "islocal", localSpace, "easetype", easeType, "looptype", loopType,
                "onupdate", "OnUpdate", "oncomplete", "OnComplete"
            ));
        }
    }

    public override string Type()
    {
        return "move";
    }
}
