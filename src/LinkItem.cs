/*
 * A clickable card in an eight-wide grid that loads its icon texture by name and shows or hides a
 * back cover. A click is ignored unless the ClientDreamIsLand singleton allows it; otherwise it
 * sends the open request, shows the face and invokes the singleton's ClickLinkItem callback. Other
 * methods dim, restore or delay-restore the cover, and DestortCell releases the icon asset before
 * destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Common;

public class LinkItem : MonoBehaviour
{
    [SerializeField] private TweenAlpha tweenAlpha;
    [SerializeField] private UITexture m_itemTexture;
    //背景图
    [SerializeField] private UISprite backIcon;
    private int x;
    private int y;
    private string typeName;
    private int cardIndex;

    public int X { get => x;}
    public int Y { get => y; }
    public int CardIndex { get => cardIndex; }
    public string TypeName { get => typeName; set => typeName = value; }

    private MainImageAssetItem m_imageAsset;

    private void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    //初始化
    public void Init(int x, int y, string iconName)
    {
        //从1开始对应的栏变换
        cardIndex = y * 8 + x + 1;

        this.x = x;
        this.y = y;
        TypeName = iconName;

        //加载TX
        LoadIconTX();
    }

    //加载图标
    private void LoadIconTX()
    { 
        m_imageAsset = new MainImageAssetItem("ItemIcon/", TypeName);
        // The texture is set only when the asynchronous load completes.
        m_imageAsset.Load(() => {

            m_itemTexture.mainTexture = m_imageAsset.TexObject;
        });
    }

    //点击方块
    private void OnClickItem(GameObject go)
    {
        //若不能点击
        if (!CSingleton<ClientDreamIsLand>.Singleton.CanClick)
        {
            return;
        }

        CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLinkOpen(cardIndex);
        // The face is shown right after the request is sent; covering it again is left to CloseNow
        // or NormalScale.
        backIcon.gameObject.SetActive(false);

        CSingleton<ClientDreamIsLand>.Singleton.ClickLinkItem?.Invoke(this);
    }

    //牌正反面切换
    public void OpenCard(bool isShow)
    {
        backIcon.gameObject.SetActive(!isShow);
    }

    public void HelpAlpha()
    {
        backIcon.alpha = 0.5f;
    }

    public void CloseNow()
    {
        backIcon.gameObject.SetActive(true);
        backIcon.alpha = 1;
    }

    public void NormalScale()
    {
        // Shows the cover again at full alpha after half a second, letting the player briefly see
        // the face.
        StartCoroutine(waitSecond());
    }

    private IEnumerator waitSecond()
    {
        yield return new WaitForSeconds(0.5f);
        backIcon.gameObject.SetActive(true);
        backIcon.alpha = 1;
    }

    //卸载Assetbundle
    public void DestortCell()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
            m_itemTexture.mainTexture = null;
        }
        Destroy(gameObject);
    }
}
