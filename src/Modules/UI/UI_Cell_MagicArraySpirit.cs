/*
 * Shows one spirit that can be placed in the magic array: its icon, a name coloured by quality, a
 * row of stars, its crit chance and its time reduction. It shows a Put button or an already-placed
 * marker depending on whether the spirit is already in the array, and calling UpdateState again
 * refreshes only that part. Clicking Put hands the spirit's ID to the magic array window given to
 * Show.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_MagicArraySpirit : MonoBehaviour
    {
        [SerializeField] private UILabel lblName;
        [SerializeField] private GameObject[] starArray;
        [SerializeField] private UILabel lblCrit;
        [SerializeField] private UILabel lblStarTime;
        [SerializeField] private UITexture txIcon;
        [SerializeField] private GameObject btnPut;
        [SerializeField] private GameObject alreadyPutObj;

        private Common.MainImageAssetItem m_IconElem;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = transform;
                }
                return m_Trans;
            }
        }

        private GameObject m_Obj;
        private Transform m_Trans;

        private ClientData.ClientSpiritData spiritData;

        private UI_SpiritMagicArray magicArrayWnd;

        void Start()
        {
            UIEventListener.Get(btnPut).onClick = OnClickBtnPut;
        }

        public void Show(ClientData.ClientSpiritData data, UI_SpiritMagicArray wnd)
        {
            magicArrayWnd = wnd;
            spiritData = data;
            // A reused cell releases the previous spirit's icon before it loads the new one.
            ClearTxIcon();
            m_IconElem = new Common.MainImageAssetItem("ItemIcon/", data.Config.f_SpiritResources, true);
            m_IconElem.Load(() =>
            {
                txIcon.mainTexture = m_IconElem.TexObject;
            });
            this.lblName.text = data.SpiritName;
            ClientData.SpiritCommonDef.SetSpiritNameColor(lblName, spiritData.Quality);
            // Stars with an index below f_SpiritStar are lit. With 3 stars and five slots, slots 0
            // to 2 show and slots 3 and 4 hide.
            for (int i = 0, _cnt = starArray.Length; i < _cnt; i++)
            {
                if (i < spiritData.Config.f_SpiritStar)
                {
                    starArray[i].SetActive(true);
                }
                else
                {
                    starArray[i].SetActive(false);
                }
            }
            UpdateState();
            // The config crit value is divided by 100 before it is shown, so 2500 shows as 25%.
            lblCrit.text = string.Format("{0}%", spiritData.Config.f_MagicCritChance / 100);
            // The reduce time is divided by 60 before it is shown, so 600 shows as 10.
            lblStarTime.text = string.Format(Localization.Get("-{0}分"), spiritData.Config.f_MagicReduceTimes / 60);
            cachedGameObject.SetActive(true);
        }

        public void UpdateState()
        {
            // Placement is looked up in the player's spirit data by the spirit's unique ID, so
            // calling this after a change updates the buttons.
            if (CSingleton<ClientData.ClientSpirit>.Singleton.CheckSpiritPutMagicArray(spiritData.SingleID))
            {
                alreadyPutObj.SetActive(true);
                btnPut.SetActive(false);
            }
            else
            {
                alreadyPutObj.SetActive(false);
                btnPut.SetActive(true);
            }
        }

        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                txIcon.mainTexture = null;
            }
        }

        public void Hide()
        {
            ClearTxIcon();
            // Hide drops the spirit and the window, so a hidden cell holds no references to them.
            spiritData = null;
            magicArrayWnd = null;
            cachedGameObject.SetActive(false);
        }

        private void OnClickBtnPut(GameObject go)
        {
            magicArrayWnd.OnChangeSpirit(spiritData.SingleID);
        }
    }

}
