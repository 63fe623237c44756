/*
 * Shows one album reward tier: how many S results the album has against the number this tier
 * needs, the reward item, and a receive button that appears only when the tier can be claimed and
 * reports the tier index when clicked.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

public class UI_StarlightTheatreRewardWidget : UI_BaseWidget
{
    public interface IHaldler
    {
        void GetReward(byte index);
    }

    public Action<byte> OnClickReceiveEvent;

    [SerializeField] private GameObject m_buttonReceive;
    [SerializeField] private UILabel m_labelS;

    private byte m_index;
    private int m_sNeeded;

    private PerformAlbumInfo m_data;

    public bool Received
    {
        get
        {
            // The tier counts as received when its index appears in the album's list of claimed
            // rewards.
            return m_data != null && m_data.m_gotReward.FindIndex(r => r == m_index) > -1;
        }
    }

    public bool CanReceive
    {
        get
        {
            return !Received && m_data != null && m_data.m_nSCount >= m_sNeeded;
        }
    }

	void Start () 
    {
	    UIEventListener.Get(m_buttonReceive).onClick = OnClickReceive;
	}

    void OnClickReceive(GameObject go)
    {
        OnClickReceiveEvent(m_index);
    }

    public void Reset(uint rewardid, int count, int sNeeded, PerformAlbumInfo data, int index)
    {
        // The index is narrowed to a byte, so values above 255 wrap around, for example 256
        // becomes 0.
        m_index = (byte) index;
        m_data = data;
        m_sNeeded = sNeeded;

        m_buttonReceive.gameObject.SetActive(CanReceive);

        int punish = data == null ? 0 : data.m_nSCount;

        m_labelS.text = string.Format("[ffae20]S[-] [554d43]({0}/{1})[-]",
            punish, sNeeded);

        var item = ClientItemData.CreateItem(rewardid, (uint) count);

        // Each call adds another item child under this widget.
        var itemObj = NGUITools.AddChild(gameObject, GoodsItemCtrl.prefab);

        var ctrl = itemObj.GetComponent<GoodsItemCtrl>();

        ctrl.SetScale(GoodsItemCtrl.minScale);

        ctrl.Show(item, Received);
    }
}
