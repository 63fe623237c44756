/*
 * Shows or hides a map object with an entrance animation. On show, the object is first put into a
 * small, lowered and turned pose and activated. Position, scale and rotation then tween back over
 * half a second while a UI sound plays. Hiding only deactivates the object.
 */
using Common;
using UnityEngine;


namespace Modules.UI
{
    public class MapDataInfo
    {
        public GameObject mapObj;
        public BoxCollider collider;
    }

    public class SelectPartMapInfo
    {
        public GameObject mapObj;

        public void SetPartTexture(Texture2D tex)
        {    


        }

        public void SetPartShow(bool show)
        {
            if(show)
            {
                // The target is read before the start pose is written, so it keeps the current x
                // and z with y set to 0.
                Vector3 tweenTagert = this.mapObj.transform.localPosition;
               tweenTagert.y = 0;
                // Start pose is scale 0.1, y at -1.38 and yaw 290 degrees; the three 0.5 s tweens
                // run from here to scale 1.2, the target position and no rotation.
                this.mapObj.transform.localScale = Vector3.one * 0.1f;
                this.mapObj.transform.localPosition =new Vector3( this.mapObj.transform.localPosition.x ,-1.38f, this.mapObj.transform.localPosition.z);
                this.mapObj.transform.localRotation =Quaternion.Euler(new Vector3(0,290,0));
                this.mapObj.SetActive(show);

                TweenPosition tp =  TweenPosition.Begin(this.mapObj.gameObject, 0.5f, tweenTagert);
               tp.method = UITweener.Method.EaseInOut;
               TweenScale ts= TweenScale.Begin(this.mapObj.gameObject, 0.5f, Vector3.one * 1.2f);
               ts.method = UITweener.Method.EaseInOut;

               TweenRotation tr = TweenRotation.Begin(this.mapObj.gameObject, 0.5f, Quaternion.identity);
                // Quaternion interpolation turns the 70 degrees from 290 to 360 instead of
                // sweeping 290 degrees of Euler angle back down to 0.
                tr.quaternionLerp = true;
                tr.method = UITweener.Method.EaseInOut;
                Common.AudioManager.PlayAudio("catwalk_paizi",Common.eAudioChannel.Sound_UI);
            }
            else{
                this.mapObj.SetActive(show);
            }
        }

        public void SetPartPos(Vector3 localPos)
        {
            this.mapObj.transform.localPosition = localPos;

        }
    }
}
