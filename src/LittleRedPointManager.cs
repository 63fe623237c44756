/*
 * Keeps every red point registered by UI objects and updates them in one of two ways. Polled
 * points are refreshed as soon as they are registered and then every 0.7 seconds from Update, and
 * dropped once they no longer exist. Event-driven points go into a dictionary keyed by RedPointKey
 * and change only when Show(key, show) is called. One lazily created shared instance holds both
 * collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class LittleRedPointManager
{
    /// <summary>
    /// When false, Update skips both the timer and the refresh, so polled points stay as they were
    /// until it is set back.
    /// </summary>
    public bool Running = true;

    List<LittleRedPoint> m_points = new List<LittleRedPoint>();
    /// <summary>
    /// Reused buffer of indices to drop, filled and cleared inside each RefreshPoints pass.
    /// </summary>
    List<int> m_toRemoveIndexs = new List<int>();
    /// <summary>
    /// Event-driven points by key; a later point with a key already present is ignored, so the
    /// first one registered keeps the key.
    /// </summary>
    Dictionary<string, LittleRedPoint> m_dicPoints = new Dictionary<string, LittleRedPoint>();

    const float UpdateInterval = 0.7f;
    float m_timer = 0;

    #region singleton
    static LittleRedPointManager s_singleton = null;
    public static LittleRedPointManager Singleton {
        get
        {
            if (s_singleton == null)
            {
                s_singleton = new LittleRedPointManager();
            }
            return s_singleton;
        }
    }
    #endregion

    public void Register(ILittleRedPointable obj)
    {
        if (obj == null)
            return;
        var points = obj.GetLittleRedPoint();
        if (points == null)
            return;
        foreach (var p in points)
        {
            if (p == null)
                continue;
            // An EventShow point waits for Show calls; every other point gets an immediate Refresh
            // so it starts with the right state before the first timed pass.
            if (p.EventShow)
            {
                AddEventDrive(p);
            }
            else
            {
                p.Refresh();
                m_points.Add(p);
            }
        }
    }

    void RefreshPoints()
    {
        // Points that still exist are refreshed; the indices of those that do not are collected in
        // ascending order.
        for (int i = 0; i < m_points.Count; i++)
        {
            var p = m_points[i];
            if (p.Exist)
            {
                p.Refresh();
            }
            else
            {
                m_toRemoveIndexs.Add(i);
            }
        }
        if (m_toRemoveIndexs.Count > 0)
        {
            // Removing from the highest index down keeps the lower collected indices valid, since
            // each RemoveAt shifts only the items after it.
            for (int i = m_toRemoveIndexs.Count - 1; i > -1; i--)
            {
                var idx = m_toRemoveIndexs[i];
                m_points.RemoveAt(idx);
            }
            m_toRemoveIndexs.Clear();
        }
    }

    public void Update()
    {
        if (Running)
        {
            // The timer starts at 0, which is not below 0, so the first refresh comes one frame
            // later once deltaTime has made it negative; after that each refresh restarts a
            // 0.7-second countdown.
            if (m_timer < 0)
            {
                m_timer = UpdateInterval;
                RefreshPoints();
            }
            else
                m_timer -= Time.deltaTime;
        }
    }

    public void Clear()
    {
        // Only the polled list is emptied; event-driven points stay in the dictionary until
        // RemoveEventDrive is called.
        m_points.Clear();
    }
    private void AddEventDrive(LittleRedPoint p)
    {
        if (!m_dicPoints.ContainsKey(p.RedPointKey))
        {
            m_dicPoints.Add(p.RedPointKey, p);
        }
    }

    public void RemoveEventDrive(string key)
    {
        if (m_dicPoints.ContainsKey(key))
        {
            m_dicPoints.Remove(key);
        }
    }

    public void Show(string key, bool show)
    {
        // An unknown key is ignored.
        if (m_dicPoints.TryGetValue(key, out var little))
        {
            little.Show(show);
        }
    }
}
