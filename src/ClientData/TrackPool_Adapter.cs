/*
 * Holds a pooled track object, its type and animation; Destory clears the animation and destroys
 * the object.
 */
using UnityEngine;

namespace ClientData
{ 
    public class TrackPool_Adapter
    {
        public GameObject obj;
        public ItemTrack_Type t_type;
        public Animation Anim_Special1;

        public void Destory()
        {
            Anim_Special1 = null;
            Object.Destroy(obj);
        }
    }
}
