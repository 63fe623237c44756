/*
 * Fills one row of sticker cells from a starting offset and hides cells that fall past the group's
 * configured sticker count.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_StickerRow: MonoBehaviour
    {
        [SerializeField] private UI_Cell_Sticker[] m_ArrySticker;

        public void InitData(int min, int max, Item_t_sticker sticker, Item_t_sticker_details stickerDetails, bool isZoom)
        {
            int maxNum = Config_t_sticker_details.Singleton.GetMaxNum(sticker.f_GroupID);
            for (int i = 0, imax = m_ArrySticker.Length; i < imax; i++)
            {
                // Cell i shows sticker min+i+1, so with four cells, min 8 and a count of 10, cells
                // 0 and 1 show stickers 9 and 10 and the rest are hidden.
                if (min + i >= maxNum)
                {
                    m_ArrySticker[i].Hide();
                }
                else
                {
                    m_ArrySticker[i].Show(min + i + 1, sticker, stickerDetails, isZoom);
                    m_ArrySticker[i].IsGif(stickerDetails);
                }
            }
        }
    }
}
