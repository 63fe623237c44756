/*
 * On Awake, each object in AllBuboos moves 140 units down in local space with an elastic ease.
 * Durations stagger by index, e.g. the third object (i = 2) takes 2 + 0.2 = 2.2 seconds.
 */
using System.Collections;
using UnityEngine;
namespace Modules.UI
{
    public class UI_PrayBubooTween : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] AllBuboos;
        void Awake()
        {
            for (int i = 0; i < AllBuboos.Length; i++)
            {
                float endY = AllBuboos[i].transform.localPosition.y - 140f;
                StartTween(AllBuboos[i], i * 0.1f + 2f, endY);
            }
        }
        void StartTween(GameObject obj, float time, float y)
        {
            Hashtable hash = new Hashtable();
            hash.Add("time", time);
            hash.Add("y", y);
            hash.Add("islocal", true);
            hash.Add("easetype", iTween.EaseType.easeOutElastic);
            iTween.MoveTo(obj, hash);
        }
    }
}
