/*
 * Rotation tween that turns this object while resetting every child to identity world rotation
 * after each step. The children therefore move around with the parent but stay upright.
 */
using UnityEngine;

public class TweenCircleMove : TweenRotation
{
    private Transform[] childs;
    private Quaternion[] originQuat;

    void Awake()
    {
        childs = new Transform[transform.childCount];
        originQuat = new Quaternion[childs.Length];
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = transform.GetChild(i);
            originQuat[i] = childs[i].rotation;
        }
        // Applies factor 0 right away, so the start rotation and upright children are in place
        // before the tween's first update.
        OnUpdate(0f, false);
    }

	protected override void OnUpdate (float factor, bool isFinished)
	{
        base.OnUpdate(factor, isFinished);
        
        if (childs != null)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i].rotation = Quaternion.identity;
            }
        }
	}
}
