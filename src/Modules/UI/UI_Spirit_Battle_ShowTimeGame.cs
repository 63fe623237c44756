/*
 * Runs a timing minigame in which a pointer swings between -90 and 90 degrees and the player
 * presses the catch button to stop it. StartGame resets the pointer and timer and starts the
 * swing. Update moves the pointer each frame and ends the game with a miss when time runs out.
 * OnClickCatch grades the pointer angle as perfect, great or miss. Both paths go through EndGame,
 * which passes the result to the callback given to StartGame and then hides the object; isGameing
 * keeps a result from being produced twice.
 */
using Common;
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Battle_ShowTimeGame : MonoBehaviour
    {
        #region Property
        [SerializeField]
        GameObject m_Btn_Catch;
        [SerializeField]
        GameObject m_Obj_Pointer;
        //出现的结果图
        [SerializeField]
        UISprite m_Sprite_EndRes;
        [SerializeField]
        UITextureEx m_Sprite_PerSpr;
        /// <summary>
        /// Seconds left before an automatic miss; StartGame replaces this value.
        /// </summary>
        private float Timer = 10;
        /// <summary>
        /// Seconds per half swing: the pointer moves 180/speed degrees per second.
        /// </summary>
        private float speed = 1;
        private Vector2 angleRange = new Vector2(-90,90);
        private bool isRight=true;
        private bool isGameing = false;
        /// <summary>
        /// Widths in degrees of the perfect and great zones, both centred on -22.5.
        /// </summary>
        private float angle_p = 36;
        private float angle_g = 72;
        private Vector2 perfectRange;
        private Vector2 greateRange;
        private Action<JallaRa.ECatchSpriteDecideAreaType> resultAct;
        #endregion
        #region Method
        void Start()
        {
            UIEventListener.Get(m_Btn_Catch).onClick = OnClickCatch;
            m_Sprite_PerSpr.SetMainTexture("SpiritImage/", "value_3");
            // x is the upper edge and y the lower edge. Perfect spans -40.5 to -4.5 degrees, and
            // great spans -58.5 to 13.5 degrees.
            perfectRange.x = -22.5f + angle_p / 2;
            perfectRange.y = -22.5f - angle_p / 2;
            greateRange.x = -22.5f + angle_g / 2;
            greateRange.y = -22.5f - angle_g / 2;
        }
        public void StartGame(float timer,Action<JallaRa.ECatchSpriteDecideAreaType> resultAct)
        {
            gameObject.SetActive(true);
            Timer = timer;
            this.resultAct = resultAct;
            isRight = true;
            // The swing starts at +90 and moves toward -90.
            m_Obj_Pointer.transform.localEulerAngles = new Vector3(0, 0, angleRange.y);
            m_Sprite_EndRes.gameObject.SetActive(false);
            isGameing = true;
        }

        void Update()
        {
            if (isGameing)
            {
                Timer -= Time.deltaTime;
                if (Timer <= 0)
                {
                    isGameing = false;
                    m_Sprite_EndRes.spriteName = "miss";
                    EndGame(JallaRa.ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Miss);
                    return;
                }
                // Unity reports the angle in 0–360. Subtracting 360 from values above 180 maps it
                // into -180 to 180, e.g. 300 becomes -60.
                float z = m_Obj_Pointer.transform.localEulerAngles.z;
                float angle = (180 / speed) * Time.deltaTime;
                if(z > 180)
                {
                    z -= 360;
                }
                // Angles between 90 and 180 are mirrored back into range, e.g. 100 becomes 80.
                if (z > 90 && z < 180)
                {
                    z = 180 - z;
                }
                if (isRight)
                {
                    z -= angle;
                    // Overshoot is reflected back off the edge and the direction flips, e.g. -95
                    // becomes -85.
                    if (z < angleRange.x)
                    {
                        z = angleRange.x * 2 - z;
                        isRight = false;
                    }
                }
                else
                {
                    z += angle;
                    if (z > angleRange.y)
                    {
                        z = angleRange.y * 2 - z;
                        isRight = true;
                    }
                }
                m_Obj_Pointer.transform.localEulerAngles = new Vector3(0, 0, z);
            }
        }
        void OnClickCatch(GameObject go)
        {
            if (!isGameing)
            {
                return;
            }
            isGameing = false;
            m_Sprite_EndRes.gameObject.SetActive(true);
            JallaRa.ECatchSpriteDecideAreaType res =  JallaRa.ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Miss;
            float z = m_Obj_Pointer.transform.localEulerAngles.z;
            if (z > 180)
            {
                z -= 360;
            }
            if (z > 90 && z < 180)
            {
                z = 180 - z;
            }
            // Perfect is checked first because its zone lies inside the great zone.
            if (z >= perfectRange.y && z <= perfectRange.x)
            {
                res = JallaRa.ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Perfect;
                m_Sprite_EndRes.spriteName = "perfect";
                AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
            }
            else if(z >= greateRange.y && z <= greateRange.x)
            {
                res = JallaRa.ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Great;
                m_Sprite_EndRes.spriteName = "great";
                AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI);
            }
            else
            {
                res = JallaRa.ECatchSpriteDecideAreaType.ECatchSpriteDecideAreaType_Miss;
                m_Sprite_EndRes.spriteName = "miss";
                AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI);
            }
            EndGame(res);
        }
        public void EndGame(JallaRa.ECatchSpriteDecideAreaType res)
        {
            isGameing = false;
            // The callback is optional; a null one only skips the report.
            if (resultAct != null)
            {
                resultAct(res);
            }
            // Hidden after the callback, so the callback still sees the object active.
            gameObject.SetActive(false);
        }

        #endregion
    }
}
