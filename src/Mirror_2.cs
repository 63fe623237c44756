/*
 * Each frame, including in edit mode, moves this camera to the main camera's position reflected
 * across the mirror plane's local XZ plane.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Mirror_2 : MonoBehaviour
{
    public GameObject mirrorPlane = null;
    public Camera mainCamera = null;
    private Camera mirrorCamera = null;

    private void Start()
    {
        mirrorCamera = GetComponent<Camera>();
    }

    private void Update()
    {
        if (null == mirrorPlane || null == mirrorCamera || null == mainCamera)
            return;

        Vector3 camSpacePos = mirrorPlane.transform.InverseTransformPoint(mainCamera.transform.position);
        // Negating the local y reflects the point through the plane, and the camera's rotation is
        // left unchanged.
        camSpacePos.y = -camSpacePos.y;
        mirrorCamera.transform.position = mirrorPlane.transform.TransformPoint(camSpacePos);
    }
}
