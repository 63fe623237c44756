/*
 * Shows one tag of a growth-guide tag bar. InitInfo copies the config entry's name into both
 * labels, starts the tag unselected and activates it. Clicking the unselected face broadcasts
 * "GuideGrowth_SelectTag" with this tag's type. SetTagStateByType then selects the tag only when
 * the given type equals its own.
 */
using UnityEngine;
using Common.Messenger;

public class GuideGrowthTagItem : MonoBehaviour
{
    [SerializeField]
    UILabel tagNameLbl1;

    [SerializeField]
    UILabel tagNameLbl2;

    [SerializeField]
    GameObject tagT;

    [SerializeField]
    GameObject tagF;

    GameObject mObj;
    public GameObject CachedObj
    {
        get
        {
            if (null == mObj)
            {
                mObj = gameObject;
            }
            return mObj;
        }
    }

    uint CurrType;
    Config_t_guidance_of_growth.UpGuideGrowthTagItemData CurrTagData;

    void Start ()
    {
        UIEventListener.Get(tagF).onClick = OnClickTagF;
    }

    /// <summary>
    /// Only tagF has a click handler, so a selected tag cannot be clicked again, because its tagF
    /// is hidden.
    /// </summary>
    void OnClickTagF(GameObject go)
    {
        Messenger<uint>.Broadcast("GuideGrowth_SelectTag", CurrType);
    }
	
	public void InitInfo(Config_t_guidance_of_growth.UpGuideGrowthTagItemData tagData)
    {
        // A null entry leaves the tag's data, labels and active state as they were.
        if (tagData != null)
        {
            CurrTagData = tagData;
            CurrType = tagData.typeEnum;
            tagNameLbl1.text = tagData.typeName;
            tagNameLbl2.text = tagData.typeName;

            SetTagState(false);

            CachedObj.SetActive(true);
        }
    }

    void SetTagState(bool isSelect)
    {
        tagT.SetActive(isSelect);
        tagF.SetActive(!isSelect);
    }

    public void SetTagStateByType(uint type)
    {
        SetTagState(type == CurrType);
    }
}
