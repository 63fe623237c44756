/*
 * Moves one cell of a dance group mini game across a fixed area, either rising from the bottom
 * edge or falling from the top toward a basket. ResetState places the cell at a random x and sets
 * its target edge, and AutoMove starts a single three-second tween toward that target. Stop
 * broadcasts the cell's score and position, hides it and parks it. IsEnd reports when a cell has
 * finished.
 */
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class DanceGroupGameCellCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite icon;

        /// <summary>
        /// Local-space bounds of the play area; cells spawn at a random x between minX (-270) and
        /// maxX (190).
        /// </summary>
        private float minY = -260f;
        private float maxY = 290f;
        private float maxX = 190f;
        private float minX = -270f;

        private int index;
        private int realValue;
        public bool IsInPool;
        private GameObject basket;
        private Vector3 targetPos = Vector3.zero;
        private bool isMove;

        void Start()
        {
            UIEventListener.Get(gameObject).onClick = ClickSelf;
        }

        private void ClickSelf(GameObject go)
        {
            Stop();
        }

        /// <summary>
        /// 当前的Cell已经触碰到了屏幕的边界
        /// </summary>
        public bool IsEnd
        {
            get{
                // A cell with index 0 finishes at the top edge. A cell with index 1 finishes at
                // the bottom edge, or when caught: within a squared world distance of 0.05 of the
                // basket (about 0.22 units) and not below it. A catch is handled inside this
                // getter, which broadcasts the tree score and calls Stop, so reading IsEnd has
                // side effects.
                if (index.Equals(0))
                {
                    return this.transform.localPosition.y >= maxY;
                }
                else if (index.Equals(1))
                {
                    float dis = (this.transform.position - basket.transform.position).sqrMagnitude;
                    if (dis <= 0.05f && (this.transform.position - basket.transform.position).y >= 0)
                    {
                        Messenger<int>.Broadcast("RefreshTreeScore", realValue);
                        Stop();
                        return true;
                    }
                    return this.transform.localPosition.y <= minY;
                }
                return false;
            }
        }
        
        public void Stop()
        {
            // The score is broadcast first, with the position where the cell stopped. The cell is
            // then hidden and moved to x 0 on the edge it was heading toward.
            Messenger<int, Vector3>.Broadcast("RefreshHotSpringScore", realValue,transform.localPosition);
            this.gameObject.SetActive(false);
            if (index.Equals(0))
            {
                this.transform.localPosition = new Vector3(0, maxY, 0);
            }else if(index.Equals(1))
            {
                this.transform.localPosition = new Vector3(0, minY, 0);
            }
        }
        
        private void ResetState(int index)
        {
            // Only index 0 cells have their collider enabled, so only rising cells can be clicked.
            gameObject.GetComponent<BoxCollider>().enabled = index.Equals(0);
            float x = Random.Range(minX, maxX);
            if (index.Equals(1))
            {
                this.transform.localPosition = new Vector3(x, maxY, 0);
                targetPos = new Vector3(x, minY, 0);
            }
            else if (index.Equals(0))
            {
                this.transform.localPosition = new Vector3(x, minY, 0);
                targetPos = new Vector3(x, maxY, 0);
            }
            IsInPool = false;
            isMove = false;
            this.gameObject.SetActive(true);
        }

        public void AutoMove()
        {
            // The isMove flag stops repeated calls from restarting the tween until ResetState
            // clears it.
            if (false == isMove)
            {
                isMove = true;
                TweenPosition.Begin(this.gameObject, 3, targetPos).PlayForward();
            }
        }
    }
}
