/*
 * Scales its transform uniformly by how far the screen's aspect departs from 1280 by 720, once on
 * start by default.
 */
using UnityEngine;

public class AutoScaleSize : MonoBehaviour
{
    [SerializeField]
    private float m_AspectWidth = 1280, m_AspectHeight = 720;


    private Transform trans;
    private float tempVal;

    [SerializeField]
    private bool runOnlyOnce = true;

    // Use this for initialization
    private void Start()
    {
        trans = this.transform;
        // Called directly so the scale applies before the first frame.
        Update();
    }
    private void AdjustScaleSize()
    {
        float fWidthRate = Screen.width / m_AspectWidth;
        float fHeightRate = Screen.height / m_AspectHeight;
        //不用Screen.width / 800，计算灯片大小理论上应该是和height有关的
        if (fWidthRate < fHeightRate)
        {
            // Dividing the larger rate by the smaller keeps the factor at 1 or above. Example: a
            // 2400 by 1080 screen gives 1.875 / 1.5 = 1.25.
            tempVal = fHeightRate / fWidthRate;
        }
        else
        {
            tempVal = fWidthRate / fHeightRate;
        }
        trans.localScale = Vector3.one * tempVal;
    }

    // Update is called once per frame
    private void Update()
    {
        AdjustScaleSize();
        if (runOnlyOnce && Application.isPlaying)
        {
            this.enabled = false;
        }
    }
}
