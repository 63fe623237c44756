/*
 * Shows a UISacrificeBoss camera's render texture in a UITexture: assigning TargetBoss takes the
 * boss camera's target texture, and assigning null clears the texture.
 */
using NewPlayer;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UISacrificeBossTextureCtrl : MonoBehaviour
{
    public UITexture ui_Tx;

    private UISacrificeBoss targetBoss;

    public UISacrificeBoss TargetBoss
    {
        get { return targetBoss; }
        set
        {
            targetBoss = value;
            Init();
        }
    }

    private Camera m_Cm;
    private void Init()
    {
        if (targetBoss != null)
        {
            m_Cm = targetBoss.bossCamera.GetComponent<Camera>();
            ui_Tx.mainTexture = m_Cm.targetTexture;
        }
        else
        {
            m_Cm = null;
            ui_Tx.mainTexture = null;
        }
    }
}
