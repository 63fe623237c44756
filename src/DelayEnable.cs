using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the children of its object delayTime seconds after the object is enabled (they are
/// hidden until then), so effects under it start late. Disabling the object stops the wait.
/// </summary>
public class DelayEnable : MonoBehaviour
{
    public float delayTime = 0f;

    private Coroutine routine;

    private void OnEnable()
    {
        SetChildrenActive(false);
        routine = StartCoroutine(ShowLater());
    }

    private void OnDisable()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
    }

    private IEnumerator ShowLater()
    {
        if (delayTime > 0f)
        {
            yield return new WaitForSeconds(delayTime);
        }
        routine = null;
        SetChildrenActive(true);
    }

    private void SetChildrenActive(bool active)
    {
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).gameObject.SetActive(active);
        }
    }
}
