/*
 * Cycles a UILabel's text colour endlessly through six bright hues. StartNameEffect looks up the
 * label and may darken its effect colour. The NameEffect coroutine, started in Start, waits 0.1 s
 * and then uses lbl_Name, so StartNameEffect has to run before then. ClearEffect stops the cycle
 * and leaves the colour where it is.
 */
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
    public class UI_ChatInfoNameEffect : MonoBehaviour
    {
        UILabel lbl_Name;
        /// <summary>
        /// Index of the next target hue, from 0 to 5, wrapping after 5.
        /// </summary>
        int chageIndex = 0;
        Color targetColor = new Color();
        private void Start()
        {
            // Stopping by name first keeps a restart from running two copies; stopping by name
            // only works because the coroutine is started by name.
            StopCoroutine("NameEffect");
            StartCoroutine("NameEffect");
        }

        public void StartNameEffect(uint id)
        {
            lbl_Name = gameObject.GetComponent<UILabel>();

            // A non-zero id sets effectColor to dark grey (50/255 in each channel), while id 0
            // leaves it unchanged.
            if(id != 0)
            {
                lbl_Name.effectColor = new Color(50 / 255f, 50 / 255f, 50 / 255f);
            }
        }
        IEnumerator NameEffect()
        {
            yield return new WaitForSeconds(0.1f);

            ChangeColor();
            var originColor = lbl_Name.color;
            // setp starts at 0.1 and grows by 0.008 each frame, so each fade takes about 113
            // frames ((1 - 0.1) / 0.008 = 112.5); every new fade begins partway, at roughly 11%.
            float setp = 0.1f;
            while (true)
            {
                //过渡速度
                setp += 0.008f;
                //改变文本颜色
                lbl_Name.color = Color.Lerp(originColor, targetColor, setp);
                //判断文本颜色是否已达到目标颜色
                if (setp >= 1f)
                {
                    ChangeColor();
                    originColor = lbl_Name.color;
                    //重置颜色过渡度
                    setp = 0.1f;
                }
                yield return null;
            }
        }

        public void ClearEffect()
        {
            StopCoroutine("NameEffect");
        }

        /// <summary>
        /// Targets in order: red, yellow, green, cyan, blue and magenta, with 0.3 as the lowest
        /// channel value.
        /// </summary>
        private void ChangeColor()
        {
            switch (chageIndex)
            {
                case 0:
                    targetColor = new Color(1, 0.3f, 0.3f);
                    break;

                case 1:
                    targetColor = new Color(1, 1, 0.3f);
                    break;

                case 2:
                    targetColor = new Color(0.3f, 1, 0.3f);
                    break;

                case 3:
                    targetColor = new Color(0.3f, 1, 1);
                    break;

                case 4:
                    targetColor = new Color(0.3f, 0.3f, 1);
                    break;

                case 5:
                    targetColor = new Color(1, 0.3f, 1);
                    break;
            }
            chageIndex++;
            if (chageIndex > 5)
            {
                chageIndex = 0;
            }
        }
    }
}
