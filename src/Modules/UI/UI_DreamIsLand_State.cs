/*
 * Shows a panel of selectable states built from config. Choosing one sends a state-change request
 * with that row's index. The cells are created on the first ShowUI only; later calls just show the
 * panel again.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 梦境岛状态选择
    /// </summary>
    public class UI_DreamIsLand_State : MonoBehaviour
    {
        [SerializeField]
        GameObject btnClose = null;
        [SerializeField]
        UIGrid grid = null;
        [SerializeField]
        GameObject cellInfo = null;
        bool isInit = false;

        void Awake()
        {
            UIEventListener.Get(btnClose).onClick = (go) =>
            {
                gameObject.SetActive(false);
            };
        }

        public void ShowUI()
        {
            gameObject.SetActive(true);
            if (!isInit)
            {
                isInit = true;
                var array = Config_t_partyisland_state.Singleton.Array;
                // Row 0 is skipped. Each cell is named with its row index, and the click handler
                // reads that index back.
                for (int i = 1; i < array.Length; i++)
                {
                    GameObject go = Instantiate(cellInfo, grid.transform);
                    go.SetActive(true);
                    go.name = i.ToString();
                    UISprite spr_icon = go.transform.Find("Sprite").GetComponent<UISprite>();
                    UISprite spr_special = spr_icon.transform.Find("Sprite1").GetComponent<UISprite>();
                    UILabel lb_name = go.transform.Find("_@Label").GetComponent<UILabel>();
                    spr_icon.spriteName = array[i].f_StateIcon;
                    lb_name.text = array[i].f_StateName;
                    // The special marker shows only when f_IsSpecial equals 1.
                    spr_special.gameObject.SetActive(array[i].f_IsSpecial == 1);

                    UIEventListener.Get(go).onClick = (btn) =>
                    {
                        // byte.Parse throws for an index above 255.
                        byte index = byte.Parse(btn.name);
                        //上报统计
                        CSingleton<WebQueue>.Singleton.Add($"101{index}", WebQueue.SendType.Statistic);
                        CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandChangeState(index);
                    };
                }
                // Lays out the grid once all the cells have been added.
                grid.Reposition();
            }
        }
    }
}
