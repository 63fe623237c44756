using System;
using UnityEngine;

/// <summary>
/// Opens and closes a panel with the tweens on its object: Show activates the object and plays
/// them forward, Hide plays them back and then deactivates it. OnShow / OnHide run once the
/// tweens have finished (on the next frame when the object has none), so a window may set
/// OnHide = Close right after calling Hide.
/// </summary>
public class BackAndForthWindow : MonoBehaviour
{
    public Action OnShow;
    public Action OnHide;

    private UITweener[] m_tweens;
    private int m_pending;
    private bool m_forward;

    private UITweener[] Tweens
    {
        get
        {
            if (m_tweens == null)
                m_tweens = GetComponents<UITweener>() ?? new UITweener[0];
            return m_tweens;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        Play(true);
    }

    public void Hide()
    {
        if (!gameObject.activeInHierarchy)
        {
            Finished(false);
            return;
        }
        Play(false);
    }

    private void Play(bool forward)
    {
        m_forward = forward;
        m_pending = 0;
        foreach (UITweener tween in Tweens)
        {
            if (tween == null)
                continue;
            m_pending++;
            tween.SetOnFinished(OnTweenFinished);
            tween.Play(forward);
        }
        if (m_pending == 0 && isActiveAndEnabled)
            StartCoroutine(FinishNextFrame(forward));
        else if (m_pending == 0)
            Finished(forward);
    }

    private System.Collections.IEnumerator FinishNextFrame(bool shown)
    {
        yield return null;
        // A later Play supersedes this one (a Show right after a Hide, as a guide's next step does).
        if (shown == m_forward) Finished(shown);
    }

    private void OnTweenFinished()
    {
        if (m_pending > 0 && --m_pending == 0)
            Finished(m_forward);
    }

    private void Finished(bool shown)
    {
        if (shown)
        {
            if (OnShow != null)
                OnShow();
        }
        else
        {
            gameObject.SetActive(false);
            if (OnHide != null)
                OnHide();
        }
    }
}
