/*
 * Cycles a label through one, two and three dots every half second. It uses unscaled time, so it
 * keeps running while the time scale is zero.
 */
using UnityEngine;
using System.Text;

namespace Modules.UI
{
    public class TypewriterEffecAgain : MonoBehaviour
    {
        [SerializeField]
        UILabel label;
        StringBuilder sb = new StringBuilder();
        float duration;

        int totalCount;

        void Update()
        {
            duration -= Time.unscaledDeltaTime;

            if (duration <= 0)
            {
                
                duration = 0.5F;
                // The reset happens before the increment, which keeps totalCount within 1 to 3: a
                // count of 3 resets to 0 and then becomes 1.
                if (totalCount > 2)
                {
                    totalCount = 0;
                }
                sb.Remove(0, sb.Length);
                label.text = "";
                totalCount++;
                for (int i = 0; i < totalCount; i++)
                {
                    sb.Append(".");
                }
                
                label.text = sb.ToString();
            }
        }
    }
}
