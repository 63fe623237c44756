using UnityEngine;

/// <summary>
/// Keeps a flying or swimming character out of the world's colliders: the caller records
/// initialPosition before the frame's move, then CollideWithWorld checks the path from there to
/// where the character now is and, if a collider is in the way, stops the character just before
/// it (skinWidth away).
/// </summary>
public class CustomController : MonoBehaviour
{
    public Vector3 initialPosition;
    public float skinWidth = 0.1f;
    public int collisionMask = ~0;

    public void CollideWithWorld()
    {
        Vector3 target = transform.position;
        Vector3 delta = target - initialPosition;
        float distance = delta.magnitude;
        if (distance <= Mathf.Epsilon)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(initialPosition, delta / distance, out hit, distance + skinWidth, collisionMask))
        {
            float allowed = Mathf.Max(0f, hit.distance - skinWidth);
            transform.position = initialPosition + delta / distance * allowed;
        }
    }
}
