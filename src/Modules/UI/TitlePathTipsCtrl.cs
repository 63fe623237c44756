/*
 * Shows a path tip at a given position and fades it in with TweenAlpha; Hide only fades it out and
 * leaves the body active.
 */
using UnityEngine;


namespace Modules.UI
{
    public class TitlePathTipsCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject body;

        [SerializeField]
        private UILabel pathLbl;

        [SerializeField]
        private global::TweenAlpha tweenAlpha;

        public void ShowTips(string path,Vector2 pos)
        {
            body.SetActive(true);
            pathLbl.text = path;
            body.transform.position = pos;
            tweenAlpha.PlayForward();
        }

        public void Hide()
        {
            tweenAlpha.PlayReverse();
        }
    }
}
