/*
 * Base widget that clones its own GameObject under a parent, destroys itself, and maps Show to the
 * GameObject's active flag.
 */
using UnityEngine;

public class UI_BaseWidget : MonoBehaviour
{
    public T Instantiate<T>(Transform parent) where T : UI_BaseWidget
    {
        return NGUITools.AddChild(parent.gameObject, gameObject).GetComponent<T>();
    }
    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
    public virtual bool Show
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }
}
