/*
 * Lays out a bag tag panel whose main lists (clothing, jewelry, props) open into sub-tag lists
 * that push the cells below them down. InitPosition must run once first: it captures the jewelry
 * sub-cells, records the starting local position of every cell and computes each list's height as
 * tag count times grid cell height. The SetSelect methods then toggle selection flags and shift
 * the following cells by minus the opened list's height; SetTagActive and JewelryDoing apply the
 * flags to the sub-tag objects, and ResetTagTrans, TagShoesPos and TagJewelryPos move cells back
 * to their recorded spots. Subclasses fill in the virtual hooks and the OnChoose handlers, which
 * do nothing here.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_TagPosBase : MonoBehaviour
    {
        public UITextureEx txTagBg;

        //选择标签
        public UI_TagManager tagManager;//主标签
        public UI_TagManager clothingTagManager;
        public UI_TagManager clothingShoesTagManager;
        public UI_TagManager jewelryTagManager;
        public UI_TagManager jewelryVehicleTagManager;
        public UI_TagManager jewelryHeadTagManager;
        public UI_TagManager jewelryHandTagManager;
        public UI_TagManager jewelryBodyTagManager;
        public UI_TagManager jewelrySpecialTagManager;
        public UI_TagManager propsTagManager;
        public UISprite spriteClothingBg;
        public UISprite spriteJewelryBg;
        public UISprite spritePropsBg;
        public Transform transClothShoes;
        public Transform transJewelryVehicle;
        public Transform transJewelryHead;
        public Transform transJewelryHand;
        public Transform transJewelryBody;
        public Transform transJewelrySpecial;

        /// <summary>
        /// These cell transforms are set in code rather than the Inspector; InitTagTrans fills the
        /// jewelry sub-cells, while clothTrans, jewelryTrans, propsTrans and clothGlovesTrans are
        /// only read in this class, so they must already be assigned when InitPosition runs.
        /// starClothTrans and jewelrySpecialTrans may stay null.
        /// </summary>
        [HideInInspector]
        public Transform clothTrans;
        [HideInInspector]
        public Transform jewelryTrans;
        [HideInInspector]
        public Transform propsTrans;
        [HideInInspector]
        public Transform giftTrans;
        [HideInInspector]
        public Transform clothGlovesTrans;
        [HideInInspector]
        public Transform starClothTrans;
        [HideInInspector]
        public Transform jewelryFaceTrans;
        [HideInInspector]
        public Transform jewelryWingTrans;
        [HideInInspector]
        public Transform jewelryHeadTrans;
        [HideInInspector]
        public Transform jewelryHandTrans;
        [HideInInspector]
        public Transform jewelryBodyTrans;
        [HideInInspector]
        public Transform jewelrySpecialTrans;

        /// <summary>
        /// Starting local positions recorded by InitPosition; every later shift is added to these
        /// rather than to the current position, so repeated toggles never accumulate offsets.
        /// </summary>
        [HideInInspector]
        public Vector3 initClothPos;
        [HideInInspector]
        public Vector3 initJewelryPos;
        [HideInInspector]
        public Vector3 initPropsPos;
        [HideInInspector]
        public Vector3 initClothGlovesPos;
        [HideInInspector]
        public Vector3 initStarClothPos;
        [HideInInspector]
        public Vector3 initJewelryFacePos;
        [HideInInspector]
        public Vector3 initJewelryWingPos;
        [HideInInspector]
        public Vector3 initJewelryHeadPos;
        [HideInInspector]
        public Vector3 initJewelryHandPos;
        [HideInInspector]
        public Vector3 initJewelryBodyPos;
        [HideInInspector]
        public Vector3 initJewelrySpecialPos;

        /// <summary>
        /// Open state of each list; the select methods flip these, so calling the same one twice
        /// opens and then closes its list.
        /// </summary>
        [HideInInspector]
        public bool isSelectCloth;
        [HideInInspector]
        public bool isSelectJewelry;
        [HideInInspector]
        public bool isSelectExpendable;
        [HideInInspector]
        public bool isSelectClothShoes;
        [HideInInspector]
        public bool isSelectJewelryVehicle;
        [HideInInspector]
        public bool isSelectJewelryHead;
        [HideInInspector]
        public bool isSelectJewelryHand;
        [HideInInspector]
        public bool isSelectJewelryBody;
        [HideInInspector]
        public bool isSelectJewelrySpecial;

        /// <summary>
        /// List heights in pixels set by InitPosition, e.g. 4 tags with a grid cellHeight of 50
        /// give 200.
        /// </summary>
        [HideInInspector]
        public int initClothHeight;
        [HideInInspector]
        public int initJewelryHeight;
        [HideInInspector]
        public int initVehicleHeight;
        [HideInInspector]
        public int initPropsHeight;

        public Action onChooseTag;
        public Action onChooseCloth;
        public Action onChooseClothShoes;
        public Action onChooseJewelryVehicle;
        public Action onChooseJewelry;
        public Action onChooseJewelryHead;
        public Action onChooseJewelryHand;
        public Action onChooseJewelryBody;
        public Action OnChooseJewelrySpecial;
        public Action onChooseProps;
        public Action<bool> onChooseCountry;
        public Action<bool> onChooseRecommend;
        public Action onChooseNotSale;

        public void SetTxTagBg()
        {
            txTagBg.SetMainTexture("UI_BG/", "bg_bag_type", true);
        }

        /// <summary>
        /// Empty in this class; subclasses supply the behaviour.
        /// </summary>
        public virtual void SetCurrentTagIndex() { }

        public virtual void AddTagEvent() { }

        public virtual void RemoveTagEvent() { }

        public void CheckTrackShow()
        {
            // TagArray must hold at least two entries; slot 1's cell visibility follows ShowTrack,
            // which subclasses may override.
            if (jewelrySpecialTagManager != null)
            {
                //追踪
                jewelrySpecialTagManager.TagArray[1].m_Cell.gameObject.SetActive(ShowTrack());
            }
        }

        public void CheckMotionShow()
        {
            if (jewelrySpecialTagManager != null)
            {
                //动作
                jewelrySpecialTagManager.TagArray[2].m_Cell.gameObject.SetActive(ShowMotion());
                // Slots 2 to 4 all follow the one motion switch, which is why CheckJewelrySpecial
                // subtracts 3 when motion is off.
                jewelrySpecialTagManager.TagArray[3].m_Cell.gameObject.SetActive(ShowMotion());
                jewelrySpecialTagManager.TagArray[4].m_Cell.gameObject.SetActive(ShowMotion());
            }
        }

        protected virtual bool ShowTrack()
        {
            return GameDefine.IsTrackOpen;
        }

        protected virtual bool ShowMotion()
        {
            return GameDefine.IsMotionOpen;
        }

        public virtual void InitPosition()
        {
            CheckTrackShow();
            CheckMotionShow();
            //初始化位置
            Vector3 clothPos = clothingTagManager.transform.localPosition;
            Vector3 jewelryPos = jewelryTagManager.transform.localPosition;
            Vector3 propsPos = propsTagManager.transform.localPosition;

            InitTagTrans();
            Vector3 offsetPos = InitOffsetTag();

            clothingTagManager.transform.localPosition = clothPos + offsetPos;
            jewelryTagManager.transform.localPosition = jewelryPos + offsetPos;
            propsTagManager.transform.localPosition = propsPos + offsetPos;

            // The jewelry sub-cells read here come from InitTagTrans just above; a null star cloth
            // or special cell leaves its recorded position at zero.
            initClothPos = clothTrans.localPosition;
            initJewelryPos = jewelryTrans.localPosition;
            initPropsPos = propsTrans.localPosition;
            initClothGlovesPos = clothGlovesTrans.localPosition;
            if (starClothTrans != null)
            {
                initStarClothPos = starClothTrans.localPosition;
            }
            initJewelryFacePos = jewelryFaceTrans.localPosition;
            initJewelryWingPos = jewelryWingTrans.localPosition;
            initJewelryHeadPos = jewelryHeadTrans.localPosition;
            initJewelryHandPos = jewelryHandTrans.localPosition;
            initJewelryBodyPos = jewelryBodyTrans.localPosition;
            if (jewelrySpecialTrans != null)
            {
                initJewelrySpecialPos = jewelrySpecialTrans.localPosition;
            }

            // dif is zero, so each height is tag count times cellHeight truncated to int; 5 tags
            // with a cellHeight of 60 give 300.
            int dif = 0;
            UIGrid clothGrid = clothingTagManager.GetComponent<UIGrid>();
            initClothHeight = clothingTagManager.TagArray.Count * (int)clothGrid.cellHeight + dif;
            // The vehicle list is optional; without it initVehicleHeight keeps its previous value,
            // zero on a fresh object.
            if (jewelryVehicleTagManager != null)
            {
                UIGrid vehicleGrid = jewelryVehicleTagManager.GetComponent<UIGrid>();
                initVehicleHeight = jewelryVehicleTagManager.TagArray.Count * (int)vehicleGrid.cellHeight + dif;
            }
            UIGrid jewelryGrid = jewelryTagManager.GetComponent<UIGrid>();
            initJewelryHeight = jewelryTagManager.TagArray.Count * (int)jewelryGrid.cellHeight + dif;
            UIGrid propsGrid = propsTagManager.GetComponent<UIGrid>();
            initPropsHeight = propsTagManager.TagArray.Count * (int)propsGrid.cellHeight + dif;

            // Each background starts at its list's full height; initVehicleHeight is not applied
            // to any sprite here.
            spriteClothingBg.height = initClothHeight;
            spriteJewelryBg.height = initJewelryHeight;
            spritePropsBg.height = initPropsHeight;
        }

        /// <summary>
        /// Maps jewelry tag slots 1 to 5 to the face, wing, head, hand and body cells, and slot 6
        /// to the special cell only when a seventh tag exists; fewer than six tags makes the
        /// indexing throw.
        /// </summary>
        protected virtual void InitTagTrans()
        {
            jewelryFaceTrans = jewelryTagManager.TagArray[1].m_Cell.transform;
            jewelryWingTrans = jewelryTagManager.TagArray[2].m_Cell.transform;
            jewelryHeadTrans = jewelryTagManager.TagArray[3].m_Cell.transform;
            jewelryHandTrans = jewelryTagManager.TagArray[4].m_Cell.transform;
            jewelryBodyTrans = jewelryTagManager.TagArray[5].m_Cell.transform;
            if (jewelryTagManager.TagArray.Count > 6)
            {
                jewelrySpecialTrans = jewelryTagManager.TagArray[6].m_Cell.transform;
            }
        }

        /// <summary>
        /// Offset added to all three lists in InitPosition; zero here, so subclasses decide any
        /// shift.
        /// </summary>
        protected virtual Vector3 InitOffsetTag()
        {
            return Vector3.zero;
        }

        /// <summary>
        /// Returns the star cloth, jewelry and props cells to their recorded spots; the cloth cell
        /// and jewelry sub-cells are left as they are.
        /// </summary>
        protected void ResetTagTrans()
        {
            if (starClothTrans != null)
            {
                starClothTrans.localPosition = initStarClothPos;
            }
            jewelryTrans.localPosition = initJewelryPos;
            propsTrans.localPosition = initPropsPos;
        }

        protected virtual Vector3 SetSelectClothing()
        {
            Vector3 pos = Vector3.zero;

            // SetTagSelect overwrites all three main flags, so toggling clothing also closes
            // jewelry and props.
            SetTagSelect(!isSelectCloth, false, false, false);

            // When clothing opens, the jewelry and props cells drop by initClothHeight (200 gives
            // y -200); when it closes, pos stays zero and they return to their recorded spots.
            if (isSelectCloth)
            {
                pos = new Vector3(0, -initClothHeight, 0);
            }

            SetTagTransCellPos(false, true, true, pos);

            // If the shoes list was open, the gloves and star cloth cells go back to recorded
            // spots, but isSelectClothShoes itself stays set.
            if (isSelectClothShoes)
            {
                TagShoesPos();
            }

            return pos;
        }

        protected virtual Vector3 SetSelectJewelry()
        {
            Vector3 pos = Vector3.zero;

            // Opening jewelry closes clothing and props; only the props cell is shifted, by
            // -initJewelryHeight when jewelry is open and back to zero when it closes.
            SetTagSelect(false, false, !isSelectJewelry, false);

            if (isSelectJewelry)
            {
                pos = new Vector3(0, -initJewelryHeight, 0);
            }

            SetTagTransCellPos(false, false, true, pos);

            // Any open jewelry sub-list has its cells put back; the sub flags are not cleared
            // here.
            if (isSelectJewelryVehicle || isSelectJewelryHead || isSelectJewelryBody || isSelectJewelryHand || isSelectJewelrySpecial)
            {
                TagJewelryPos();
            }

            return pos;
        }

        protected (Vector3, int) SetSelectJewelryVehicle()
        {
            Vector3 pos = Vector3.zero;
            int height = 0;

            int dif = 0;
            // Each jewelry sub-select toggles one flag and clears the other four through
            // SetJewelrySelect, so at most one sub-list is open at a time.
            SetJewelrySelect(!isSelectJewelryVehicle, false, false, false, false);

            // The flag toggles even when the vehicle list is absent, but then pos stays zero and
            // nothing moves.
            if (isSelectJewelryVehicle && jewelryVehicleTagManager != null)
            {
                // A fixed height of 100 moves the face, wing, head, hand, body and special cells
                // to y -100 relative to their recorded spots.
                height = 100 + dif;
                pos = new Vector3(0, -height, 0);
            }

            SetJewelryTransCellPos(true, true, true, true, pos);

            return (pos, height);
        }

        protected (Vector3, int) SetSelectJewelryHand()
        {
            Vector3 pos = Vector3.zero;
            int height = 0;

            int dif = 0;
            // Toggles isSelectJewelryHead and clears the rest; when open, the hand, body and
            // special cells drop by 100.
            SetJewelrySelect(false, !isSelectJewelryHead, false, false, false);

            if (isSelectJewelryHead)
            {
                height = 100 + dif;
                pos = new Vector3(0, -height, 0);
            }

            SetJewelryTransCellPos(false, true, true, true, pos);

            return (pos, height);
        }

        protected (Vector3, int) SetSelectJewelryHead()
        {
            Vector3 pos = Vector3.zero;
            int height = 0;

            int dif = 0;

            // Toggles isSelectJewelryHand; when open, the body and special cells drop by 150.
            SetJewelrySelect(false, false, !isSelectJewelryHand, false, false);

            if (isSelectJewelryHand)
            {
                height = 150 + dif;
                pos = new Vector3(0, -height, 0);
            }

            SetJewelryTransCellPos(false, false, true, true, pos);

            return (pos, height);
        }

        protected (Vector3, int) SetSelectJewelryBody()
        {
            Vector3 pos = Vector3.zero;
            int height = 0;

            int dif = 0;
            // When open, only the special cell drops, by 250.
            SetJewelrySelect(false, false, false, !isSelectJewelryBody, false);

            if (isSelectJewelryBody)
            {
                height = 250 + dif;
                pos = new Vector3(0, -height, 0);
            }

            SetJewelryTransCellPos(false, false, false, true, pos);

            return (pos, height);
        }

        protected (Vector3, int) SetSelectJewelrySpecial()
        {
            Vector3 pos = Vector3.zero;
            int height = 0;

            int dif = 0;
            // No cell is moved here; the height is 50 per visible special tag, so with track on
            // and motion off CheckJewelrySpecial gives 5 - 3 = 2 and the height is 100.
            SetJewelrySelect(false, false, false, false, !isSelectJewelrySpecial);

            if (isSelectJewelrySpecial)
            {
                height = CheckJewelrySpecial() * 50 + dif;
                pos = new Vector3(0, -height, 0);
            }

            return (pos, height);
        }

        /// <summary>
        /// Starts from five special tags and removes one when track is off and three when motion is
        /// off; both off leaves 1.
        /// </summary>
        protected virtual int CheckJewelrySpecial()
        {
            int num = 5;
            if (!GameDefine.IsTrackOpen)
            {
                num -= 1;
            }
            if (!GameDefine.IsMotionOpen)
            {
                num -= 3;
            }
            return num;
        }

        /// <summary>
        /// Moves the chosen cells to recorded position plus pos; cells whose flag is false are left
        /// where they are, not reset.
        /// </summary>
        protected void SetTagTransCellPos(bool showCloth, bool showJewelry, bool showProps, Vector3 pos)
        {
            if (showCloth)
            {
                clothTrans.localPosition = initClothPos + pos;
            }
            if (showJewelry)
            {
                jewelryTrans.localPosition = initJewelryPos + pos;
            }
            if (showProps)
            {
                propsTrans.localPosition = initPropsPos + pos;
            }
        }

        /// <summary>
        /// showVehicle moves the face, wing and head cells together; the special cell is skipped
        /// when it was never assigned.
        /// </summary>
        protected void SetJewelryTransCellPos(bool showVehicle, bool showHand, bool showBody, bool showSpecial, Vector3 pos)
        {
            if (showVehicle)
            {
                jewelryFaceTrans.localPosition = initJewelryFacePos + pos;
                jewelryWingTrans.localPosition = initJewelryWingPos + pos;
                jewelryHeadTrans.localPosition = initJewelryHeadPos + pos;
            }
            if (showHand)
            {
                jewelryHandTrans.localPosition = initJewelryHandPos + pos;
            }
            if (showBody)
            {
                jewelryBodyTrans.localPosition = initJewelryBodyPos + pos;
            }
            if (showSpecial && jewelrySpecialTrans != null)
            {
                jewelrySpecialTrans.localPosition = initJewelrySpecialPos + pos;
            }
        }

        protected virtual void SetSelectProps()
        {
            // Toggling props closes clothing and jewelry, and the props background returns to its
            // full height either way.
            SetTagSelect(false, false, false, !isSelectExpendable);

            spritePropsBg.height = initPropsHeight;
        }

        protected virtual void SetSelectDefault()
        {
            // Closes all three main lists.
            SetTagSelect(false, false, false, false);
        }

        protected (Vector3 pos, int height) SetClothShoes(Vector3 pos, int height)
        {
            int dif = 0;
            // Flips the shoes flag directly instead of through SetTagSelect.
            isSelectClothShoes = !isSelectClothShoes;

            // When shoes open, the caller's pos and height are replaced with y -100 and 100; when
            // they close, the caller's values pass through unchanged and are also used to place
            // the gloves and star cloth cells.
            if (isSelectClothShoes)
            {
                height = 100 + dif;
                pos = new Vector3(0, -height, 0);
            }

            clothGlovesTrans.localPosition = initClothGlovesPos + pos;
            if (starClothTrans != null)
            {
                starClothTrans.localPosition = initStarClothPos + pos;
            }

            return (pos, height);
        }

        protected void SetTagSelect(bool _isSelectCloth, bool _isSelectVehicle, bool _isSelectJewelry, bool _isSelectExpendable)
        {
            // Overwrites the main flags together, so choosing one list always closes the others.
            isSelectCloth = _isSelectCloth;
            isSelectJewelry = _isSelectJewelry;
            isSelectExpendable = _isSelectExpendable;
        }

        protected void SetJewelrySelect(bool _isSelectJewelryVehicle, bool _isSelectJewelryHead, bool _isSelectJewelryHand, bool _isSelectJewelryBody, bool _isSelectJewelrySpecial)
        {
            // Same rule for the jewelry sub-lists: every sub flag is written on each call.
            isSelectJewelryVehicle = _isSelectJewelryVehicle;
            isSelectJewelryHead = _isSelectJewelryHead;
            isSelectJewelryHand = _isSelectJewelryHand;
            isSelectJewelryBody = _isSelectJewelryBody;
            isSelectJewelrySpecial = _isSelectJewelrySpecial;
        }

        protected virtual void SetTagActive()
        {
            // An open list has its tags cleared of selection before it is shown; a closed list is
            // only hidden.
            if (isSelectCloth)
            {
                clothingTagManager.SetAllUnSelected();
            }
            clothingTagManager.gameObject.SetActive(isSelectCloth);

            if (isSelectJewelry)
            {
                jewelryTagManager.SetAllUnSelected();
            }
            jewelryTagManager.gameObject.SetActive(isSelectJewelry);

            if (isSelectExpendable)
            {
                propsTagManager.SetAllUnSelected();
            }
            propsTagManager.gameObject.SetActive(isSelectExpendable);
        }

        public virtual void TagShoesPos()
        {
            // Puts the cells under the shoes list back to their recorded spots; subclasses may
            // move more.
            clothGlovesTrans.localPosition = initClothGlovesPos;
            if (starClothTrans != null)
            {
                starClothTrans.localPosition = initStarClothPos;
            }
        }

        protected void ShoesDoing()
        {
            // Clears the shoes list's selection only while it is open; visibility is not changed
            // here.
            if (isSelectClothShoes)
            {
                clothingShoesTagManager.SetAllUnSelected();
            }
        }

        public virtual void TagJewelryPos()
        {
            // Undoes every jewelry sub-shift by restoring all recorded sub-cell positions.
            jewelryFaceTrans.localPosition = initJewelryFacePos;
            jewelryWingTrans.localPosition = initJewelryWingPos;
            jewelryHeadTrans.localPosition = initJewelryHeadPos;
            jewelryHandTrans.localPosition = initJewelryHandPos;
            jewelryBodyTrans.localPosition = initJewelryBodyPos;
            if (jewelrySpecialTrans != null)
            {
                jewelrySpecialTrans.localPosition = initJewelrySpecialPos;
            }
        }

        protected Vector3 JewelryDoing(Vector3 pos, int height)
        {
            // Applies the jewelry sub-flags: each sub-list is shown only when open, and its
            // matching trans transform gets zero rotation when open or 180 degrees about z when
            // closed.
            if (jewelryVehicleTagManager != null)
            {
                jewelryVehicleTagManager.gameObject.SetActive(isSelectJewelryVehicle);
            }
            jewelryHeadTagManager.gameObject.SetActive(isSelectJewelryHead);
            jewelryHandTagManager.gameObject.SetActive(isSelectJewelryHand);
            jewelryBodyTagManager.gameObject.SetActive(isSelectJewelryBody);
            if (jewelrySpecialTagManager != null)
            {
                jewelrySpecialTagManager.gameObject.SetActive(isSelectJewelrySpecial);
            }
            if (transJewelryVehicle != null)
            {
                transJewelryVehicle.localEulerAngles = isSelectJewelryVehicle ? Vector3.zero : new Vector3(0, 0, 180);
            }
            transJewelryHead.localEulerAngles = isSelectJewelryHead ? Vector3.zero : new Vector3(0, 0, 180);
            transJewelryHand.localEulerAngles = isSelectJewelryHand ? Vector3.zero : new Vector3(0, 0, 180);
            transJewelryBody.localEulerAngles = isSelectJewelryBody ? Vector3.zero : new Vector3(0, 0, 180);
            if (transJewelrySpecial != null)
            {
                transJewelrySpecial.localEulerAngles = isSelectJewelrySpecial ? Vector3.zero : new Vector3(0, 0, 180);
            }
            if (isSelectJewelrySpecial && jewelrySpecialTagManager != null)
            {
                // The special grid is laid out again each time that sub-list is open.
                jewelrySpecialTagManager.GetComponent<UIGrid>().Reposition();
            }

            // pos1 is the jewelry list's own drop, zero when jewelry is closed, and pos is the
            // open sub-list's drop.
            Vector3 pos1 = Vector3.zero;
            if (isSelectJewelry)
            {
                pos1 = new Vector3(0, -initJewelryHeight, 0);
            }
            // Example: initJewelryHeight 300 with an open body sub-list of 250 gives a background
            // of 550, and with jewelry open the props cell moves to y -550.
            spriteJewelryBg.height = initJewelryHeight + height;
            
            SetTagTransCellPos(false, false, true, pos1 + pos);

            if (jewelryVehicleTagManager != null)
            {
                if (isSelectJewelryVehicle)
                {
                    jewelryVehicleTagManager.SetAllUnSelected();
                }
                jewelryVehicleTagManager.gameObject.SetActive(isSelectJewelryVehicle);
            }
            // Each open sub-list has its selection cleared; closed ones keep theirs.
            if (isSelectJewelryHead)
            {
                jewelryHeadTagManager.SetAllUnSelected();
            }
            if (isSelectJewelryHand)
            {
                jewelryHandTagManager.SetAllUnSelected();
            }
            if (isSelectJewelryBody)
            {
                jewelryBodyTagManager.SetAllUnSelected();
            }
            if (isSelectJewelrySpecial && jewelrySpecialTagManager != null)
            {
                jewelrySpecialTagManager.SetAllUnSelected();
            }

            // Returns the same combined offset applied to the props cell.
            return pos1 + pos;
        }

        #region ChooseTagHandle

        /// <summary>
        /// Each handler in this region is empty here; subclasses act on the chosen tag index.
        /// </summary>
        public virtual void OnChooseTagHandle(int index)
        {

        }

        public virtual void OnChooseClothHandle(int index)
        {

        }

        public virtual void OnChooseClothShoesHandle(int index)
        {

        }

        public virtual void OnChooseJewelryVehicleHandle(int index)
        {

        }

        public virtual void OnChooseJewelryHandle(int index)
        {

        }

        public virtual void OnChooseJewelryHeadHandle(int index)
        {

        }
        public virtual void OnChooseJewelryHandHandle(int index)
        {

        }

        public virtual void OnChooseJewelryBodyHandle(int index)
        {

        }

        public virtual void OnChooseJewelrySpecialHandle(int index)
        {

        }

        public virtual void OnChoosePropsHandle(int index)
        {

        }

        #endregion
    }
}
