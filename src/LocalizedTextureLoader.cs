/*
 * Loads the texture named by the serialized folder and name. It puts the texture on this object's
 * UITexture, or, when there is none, on its Renderer's shared material. The asset item is
 * destroyed together with the component.
 */
using UnityEngine;
using Common;

public class LocalizedTextureLoader : MonoBehaviour
{
    MainImageAssetItem m_asset;
    
    [SerializeField]
    string m_subFolder;

    [SerializeField]
    string m_name;

    void Awake()
    {
        UITexture uiTx = GetComponent<UITexture>();
        if (uiTx != null)
        {
            m_asset = new MainImageAssetItem(m_subFolder, m_name, true, true);
            m_asset.Load(() =>
            {
                uiTx.mainTexture = m_asset.TexObject;
            });
        }
        else
        {
            Renderer render = GetComponent<Renderer>();
            if (render && render.sharedMaterial)
            {
                m_asset = new MainImageAssetItem(m_subFolder, m_name, true, true);
                m_asset.Load(() =>
                {
                    // Writing to the shared material changes every renderer that uses that
                    // material, not only this one.
                    render.sharedMaterial.mainTexture = m_asset.TexObject;
                });
            }
        }
    }


    private void OnDestroy()
    {
        if (m_asset != null)
        {
            m_asset.Destroy();
            m_asset = null;
        }
    }

}
