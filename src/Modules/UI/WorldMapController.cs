/*
 * Wraps the world map view with lazy creation. LoadModel creates the view once and runs the
 * callback right away if the view exists, or after WorldMapView.Create hands it back. Destroy
 * clears the reference so the next LoadModel builds a new view, and the other calls do nothing
 * while there is no view.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class WorldMapController
    {
        /// <summary>
        /// True only when a view exists and its Show is set.
        /// </summary>
        public bool Showing { get { return m_view && m_view.Show; } }
        public WorldMapView View { get { return m_view; } }

        public void LoadModel(Action callback = null)
        {
            if (m_view != null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            WorldMapView.Create(v =>
            {
                m_view = v;
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public void Destroy()
        {
            if (m_view)
            {
                m_view.Destroy();
                m_view = null;
            }
        }

        public void SetActive(bool active)
        {
            if (View)
            {
                View.Show = active;
            }
        }

        public void DragMap(float x)
        {
            if (View)
            {
                View.DragMap(x);
            }
        }

        public void OpenBuilding(WorldMapView.BuildingType type, UIFlag hideFlag = UIFlag.none)
        {
            WorldMapView.OpenBuilding(type, hideFlag);
        }

        WorldMapView m_view;
    }
}
