/*
 * Holds a child path that ChangeTarget finds under the target for LookAt.
 */
using UnityEngine;

public class VirtualCameraData :MonoBehaviour
{
    public string lookatTarget;
}
