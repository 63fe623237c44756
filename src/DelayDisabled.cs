using System.Collections;
using UnityEngine;

/// <summary>
/// Hides target02 (or, when it is unset, the children of its object) delayTime02 seconds after
/// the object is enabled.
/// Disabling the object stops the wait.
/// </summary>
public class DelayDisabled : MonoBehaviour
{
    public float delayTime02 = 0f;
    /// <summary>When set, this object is hidden after the delay instead of the children.</summary>
    public GameObject target02;

    private Coroutine routine;

    private void OnEnable()
    {
        routine = StartCoroutine(HideLater());
    }

    private void OnDisable()
    {
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
    }

    private IEnumerator HideLater()
    {
        if (delayTime02 > 0f)
        {
            yield return new WaitForSeconds(delayTime02);
        }
        routine = null;
        if (target02 != null)
        {
            target02.SetActive(false);
            yield break;
        }
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).gameObject.SetActive(false);
        }
    }
}
