/*
 * Popup that explains the wheel-of-fortune result. It reads the price and currency from sundry
 * config 12, formats the price into the localized message and places the currency sprite over the
 * gap left by the "####" marker. Its buttons close the popup and forward to the
 * UI_SpiritWhellFortune passed as ExData: top close goes to OnClickBtnClose, cancel to
 * BeginChallenge and OK to GoChallenge.
 */
using System;
using Common;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_WhellFortuneHelpWnd : UI_PopupWnd
    {
        public UILabel lblContent;
        public UISprite spCurrency;
        private UI_SpiritWhellFortune whellWnd;
        private uint needPrices;
        private MallCurrencyType currencyType;
        public Vector2 offsetPos = new Vector2(23,4);
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_whell_fortune_help;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            whellWnd = (UI_SpiritWhellFortune)wndData.ExData;
            string message = Localization.Get(
                "[565656]命运之轮指向魔女，您需要与魔女进行斗舞，[ff517a]斗舞胜利方可获得魔女的宝箱[-]。" +
                "您也可以支付[ff517a]{0}####[-]进行[ff517a]改运[-]，" +
                "改运之后命运之轮再度旋转，您将有机会直接获取[ff517a]天使的宝箱。[-]");
           Item_t_sundry tmp = Config_t_sundry.Singleton.GetConfig(12);
           // f_Value must be numeric text; uint.Parse throws otherwise.
           needPrices = uint.Parse(tmp.f_Value);
           message = string.Format(message, needPrices);
           currencyType = (MallCurrencyType) tmp.f_CurrencyType;
           spCurrency.spriteName = CommonClass.GetCurrencySpriteName(currencyType);
           string symbol = "    ";
           // The offset is taken before replacing the marker. Four spaces match the marker's
           // length, so the offset stays valid.
           int index = message.LastIndexOf("####");
           message = message.Replace("####", symbol);
           lblContent.text = message;
           string result = lblContent.processedText;
           lblContent.UpdateNGUIText();
           NGUIText.PrintExactCharacterPositions(result, mTempVerts, mTempIndices);
           lblContent.ApplyOffset(mTempVerts, 0);
           // Converts the string offset into the position of the printed character, which indexes
           // its vertex pair.
           for (int i = 0; i < mTempIndices.buffer.Length; i++)
           {
               if (mTempIndices.buffer[i] == index)
               {
                   index = i;
                   break;
               }
           }
           Vector2 vec =new Vector2();
           // Each printed character adds two vertices, so index*2-2 and index*2-1 belong to the
           // character before the gap. The sprite sits at that character's right edge and vertical
           // middle, shifted by offsetPos.
           vec.x = mTempVerts[index * 2 - 1].x;
           vec.y = (mTempVerts[index * 2 - 2].y + mTempVerts[index * 2 - 1].y) * 0.5f;
           spCurrency.cachedTransform.localPosition = vec + offsetPos;
           mTempVerts.Clear();
           mTempIndices.Clear();
        }
        protected override void OnClickBtnTopClose(GameObject go)
        {
            CloseWnd();
            whellWnd.OnClickBtnClose(null);
        }
        protected override void OnClickCannel(GameObject go)
        {
            CloseWnd();
            whellWnd.BeginChallenge();
        }
        protected override void OnClickBtnOk(GameObject go)
        {
            CloseWnd();
            whellWnd.GoChallenge();
        }
        private void OnClickMsgBoxOK()
        {
            OnClickBtnOk(null);
        }

        /// <summary>
        /// Static scratch buffers shared by all instances and cleared after each use.
        /// </summary>
        private static BetterList<Vector3> mTempVerts = new BetterList<Vector3>();
        private static BetterList<int> mTempIndices = new BetterList<int>();
    }


}
