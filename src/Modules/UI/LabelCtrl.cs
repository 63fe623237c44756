/*
 * Shows a floating number that rises 50 units from a given position while a position tween and an
 * alpha tween play. RefreshVal sets the text, restarts both tweens and activates the object.
 * Update watches the position tween and broadcasts "DisposeLabelGameNode" with this label once it
 * reaches its target, so a listener can reclaim it.
 */
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    //飘条脚本
    public class LabelCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel label;
        private TweenAlpha ta;
        private TweenPosition tp;
        private Vector3 targetPos;

        public void RefreshVal(int val, Vector3 pos)
        {
            // Positive values get an explicit plus sign: 5 becomes "+5", while -3 stays "-3" and 0
            // stays "0".
            string str = val > 0 ? val.ToString().Insert(0, "+") : val.ToString();
            NGUtil.SetLblText(label, str);

            this.transform.localPosition = pos;
            this.targetPos = new Vector3(pos.x, pos.y + 50, pos.z);
            if (null == this.ta)
            {
                this.ta = this.gameObject.GetComponent<TweenAlpha>();
            }
            if (null == this.tp)
            {
                this.tp = this.gameObject.GetComponent<TweenPosition>();

            }

            // from and to are set before ResetToBeginning, so a reused label replays from its new
            // start rather than its previous path.
            this.tp.from = this.transform.localPosition;
            this.tp.to = this.targetPos;

            this.ta.ResetToBeginning();
            this.tp.ResetToBeginning();

            this.ta.PlayForward();
            this.tp.PlayForward();
            this.gameObject.SetActive(true);
        }

        public void Stop()
        {
            this.gameObject.SetActive(false);
        }

        void Update()
        {
            Vector3 v = this.tp.transform.localPosition - this.targetPos;
            if (v.magnitude < 0.2f)
            {
                // Moving the label far from the target keeps this distance check from matching
                // while the label sits parked.
                this.tp.transform.localPosition = new Vector3(1000, 0, 0);
                Messenger<LabelCtrl>.Broadcast("DisposeLabelGameNode", this);
            }
        }
    }
}
