/*
 * While any transform is retained, each frame re-enables the renderers hidden in the previous
 * frame. It then hides the renderers of Feedback and Character layer colliders within radius of
 * this object, skipping colliders whose own transform is retained.
 */
using System.Collections.Generic;
using UnityEngine;

public class DanceBallCamerFilter : MonoBehaviour
{
    public List<Transform> retainTras = new List<Transform>(2);
    public List<Renderer> listLastRend = new List<Renderer>();
    public int radius = 1;

    private void Update()
    {
        if (retainTras.Count > 0)
        {
            for (int i = 0; i < listLastRend.Count; i++)
            {
                if (listLastRend[i]!=null)
                {
                    listLastRend[i].enabled = true;
                }
            }
            // Clearing here leaves listLastRend holding only this frame's hidden renderers, so
            // they are restored on the next frame.
            listLastRend.Clear();
            HideMesh(Physics.OverlapSphere(transform.position, radius, LayerMask.GetMask("Feedback")));
            HideMesh(Physics.OverlapSphere(transform.position, radius, LayerMask.GetMask("Character")));
        }
    }

    void HideMesh(Collider[] colliders)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            if (retainTras.Contains(colliders[i].transform))
            {
                continue;
            }
            Renderer [] rends = colliders[i].GetComponentsInChildren<Renderer>();
            listLastRend.AddRange(rends);
            // This loop covers the whole accumulated list, so renderers from earlier colliders are
            // disabled again for every collider.
            for (int j = 0; j < listLastRend.Count; j++)
            {
                listLastRend[j].enabled = false;
            }
        }
    }
}
