/*
 * Tracks the mall filter's current selections (main section plus the sub-choices for country,
 * recommend, clothing, jewelry, props and limited sale) and lays out the vertical tag column so
 * expanded sub-panels push the cells below them down. Tag managers report clicks through
 * onChooseHandle with an index; the OnChoose handlers turn that index into an enum, reset
 * dependent sub-choices and raise the base class's events so other code can refresh. Layout runs
 * in order: InitTagTrans grabs the main cell transforms, InitPosition records their start
 * positions and panel heights, then TagMainPos, TagShoesPos and TagJewelryPos restore those
 * positions and add negative y offsets equal to the open panels' heights. isBabyMall shifts
 * main-tag indices by one and drops the gift, track and motion sections. SetCurrentTagIndex pushes
 * the stored enums back into the tag managers, for example after reopening.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Extends UI_TagPosBase, whose tag managers, transforms, heights and select flags for
    /// clothing, jewelry and props are used here alongside this class's country, recommend and
    /// limited-sale panels.
    /// </summary>
    public class UI_MallTagPos : UI_TagPosBase
    {
        /// <summary>
        /// When true, main-tag indices are shifted by one, the props index is offset by five,
        /// InitOffsetTag adds no gift offset, CheckJewelrySpecial returns 1, ShowTrack and
        /// ShowMotion return false, and the recommend sub-panel can be shown.
        /// </summary>
        public bool isBabyMall = false;

        public UI_TagManager countryTagManager;
        public UI_TagManager recommendTagManager;
        public UI_TagManager notSaleTagManager;

        public UISprite spriteCountryBg;
        public UISprite spriteRecommendBg;
        public UISprite spriteNotSaleBg;

        /// <summary>
        /// Most sub-choices start at their enum's Max value, which SetCurrentTagIndex casts to byte
        /// and passes as the selected index; _curRecommendType instead starts at its enum's zero
        /// value.
        /// </summary>
        private ClientData.MallFilter_CountryType2 _curCountryType2 = ClientData.MallFilter_CountryType2.Max;
        private ClientData.MallFilter_Main _curMainType = ClientData.MallFilter_Main.Max;
        private ClientData.MallFilter_Recommend _curRecommendType;
        private ClientData.MallFilter_Clothing _curClothingType = ClientData.MallFilter_Clothing.Max;
        private ClientData.MallFilter_Cloth_Shoes _curClothShoesType = ClientData.MallFilter_Cloth_Shoes.Max;
        private ClientData.MallFilter_Jewelry _curJewelryType = ClientData.MallFilter_Jewelry.Max;
        private ClientData.MallFilter_Jewelry_Vehicle _curJewelryVehicleType = ClientData.MallFilter_Jewelry_Vehicle.Max;
        private ClientData.MallFilter_Jewelry_Head _curJewelryHeadType = ClientData.MallFilter_Jewelry_Head.Max;
        private ClientData.MallFilter_Jewelry_Hand _curJewelryHandType = ClientData.MallFilter_Jewelry_Hand.Max;
        private ClientData.MallFilter_Jewelry_Body _curJewelryBodyType = ClientData.MallFilter_Jewelry_Body.Max;
        private ClientData.MallFilter_Jewelry_Special _curJewelrySpecialType = ClientData.MallFilter_Jewelry_Special.Max;
        private ClientData.MallFilter_Props _curPropsType = ClientData.MallFilter_Props.Max;
        private ClientData.MallFilter_NotForMale _curNotForMaleType = ClientData.MallFilter_NotForMale.Max;

        /// <summary>
        /// Country, clothing, shoes and several jewelry sub-choices are read-only here and change
        /// only through the OnChoose handlers or IsCloseCountryTag.
        /// </summary>
        public ClientData.MallFilter_CountryType2 curCountryType2 => _curCountryType2;

        public ClientData.MallFilter_Recommend curRecommendType
        {
            get => _curRecommendType;
            set => _curRecommendType = value;
        }
        public ClientData.MallFilter_Main curMainType
        {
            get => _curMainType;
            set => _curMainType = value;
        }
        public ClientData.MallFilter_Clothing curClothingType => _curClothingType;
        public ClientData.MallFilter_Cloth_Shoes curClothShoesType => _curClothShoesType;
        public ClientData.MallFilter_Jewelry curJewelryType
        {
            get => _curJewelryType;
            set => _curJewelryType = value;
        }
        public ClientData.MallFilter_Jewelry_Vehicle curJewelryVehicleType => _curJewelryVehicleType;
        public ClientData.MallFilter_Jewelry_Head curJewelryHeadType => _curJewelryHeadType;
        public ClientData.MallFilter_Jewelry_Hand curJewelryHandType
        {
            get => _curJewelryHandType;
            set => _curJewelryHandType = value;
        }
        public ClientData.MallFilter_Jewelry_Body curJewelryBodyType => _curJewelryBodyType;
        public ClientData.MallFilter_Jewelry_Special curJewelrySpecialType => _curJewelrySpecialType;
        public ClientData.MallFilter_Props curPropsType
        {
            get => _curPropsType;
            set => _curPropsType = value;
        }
        public ClientData.MallFilter_NotForMale curNotForMaleType => _curNotForMaleType;

        /// <summary>
        /// Assigned by InitTagTrans from the main tag cells; TagMainPos moves them back to the
        /// matching init positions before applying any offset.
        /// </summary>
        [HideInInspector]
        public Transform recommendTrans;
        [HideInInspector]
        public Transform notSaleTrans;
        [HideInInspector]
        public Vector3 initRecommendPos;
        [HideInInspector]
        public Vector3 initNotSalePos;
        /// <summary>
        /// Stays at its default when there is no gift cell, since InitPosition only records it if
        /// giftTrans is set.
        /// </summary>
        [HideInInspector]
        public Vector3 initGiftPos;

        /// <summary>
        /// Which local sub-panel is expanded; TagMainPos passes the negated flag, so clicking the
        /// same main tag again collapses the panel.
        /// </summary>
        [HideInInspector]
        public bool isSelectCounty = false;
        [HideInInspector]
        public bool isSelectRecommend = false;
        [HideInInspector]
        public bool isSelectNotSale = false;

        /// <summary>
        /// Each height is tag count times the grid's cellHeight truncated to int, e.g. 4 tags with
        /// cellHeight 52.5 give 4 * 52 = 208.
        /// </summary>
        [HideInInspector]
        public int initCountyHeight;
        [HideInInspector]
        public int initRecommendHeight;
        [HideInInspector]
        public int initNotSaleHeight;
        /// <summary>
        /// The country, vehicle and special managers are optional, so they are null-checked; every
        /// other manager is assumed present.
        /// </summary>
        public override void SetCurrentTagIndex()
        {
            if (countryTagManager != null)
            {
                countryTagManager.SetSelectedIndex((byte)curCountryType2);
            }
            tagManager.SetSelectedIndex((byte)curMainType);
            recommendTagManager.SetSelectedIndex((byte)curRecommendType);
            clothingTagManager.SetSelectedIndex((byte)curClothingType);
            clothingShoesTagManager.SetSelectedIndex((byte)curClothShoesType);
            jewelryTagManager.SetSelectedIndex((byte)curJewelryType);
            if (jewelryVehicleTagManager != null)
            {
                jewelryVehicleTagManager.SetSelectedIndex((byte)curJewelryVehicleType);
            }
            jewelryHeadTagManager.SetSelectedIndex((byte)curJewelryHeadType);
            jewelryHandTagManager.SetSelectedIndex((byte)curJewelryHandType);
            jewelryBodyTagManager.SetSelectedIndex((byte)curJewelryBodyType);
            if (jewelrySpecialTagManager != null)
            {
                jewelrySpecialTagManager.SetSelectedIndex((byte)curJewelrySpecialType);
            }
            propsTagManager.SetSelectedIndex((byte)curPropsType);
            notSaleTagManager.SetSelectedIndex((byte)curNotForMaleType);
        }

        /// <summary>
        /// Must stay paired with RemoveTagEvent under the same null checks, or a later AddTagEvent
        /// would leave a handler subscribed twice and fire it twice per click.
        /// </summary>
        public override void AddTagEvent()
        {
            if (countryTagManager != null)
            {
                countryTagManager.onChooseHandle += OnChooseCountryHandle;
            }
            recommendTagManager.onChooseHandle += OnChooseRecommendHandle;
            tagManager.onChooseHandle += OnChooseTagHandle;
            clothingTagManager.onChooseHandle += OnChooseClothHandle;
            clothingShoesTagManager.onChooseHandle += OnChooseClothShoesHandle;
            if (jewelryVehicleTagManager != null)
            {
                jewelryVehicleTagManager.onChooseHandle += OnChooseJewelryVehicleHandle;
            }
            jewelryTagManager.onChooseHandle += OnChooseJewelryHandle;
            jewelryHeadTagManager.onChooseHandle += OnChooseJewelryHeadHandle;
            jewelryHandTagManager.onChooseHandle += OnChooseJewelryHandHandle;
            jewelryBodyTagManager.onChooseHandle += OnChooseJewelryBodyHandle;
            if (jewelrySpecialTagManager != null)
            {
                jewelrySpecialTagManager.onChooseHandle += OnChooseJewelrySpecialHandle;
            }
            propsTagManager.onChooseHandle += OnChoosePropsHandle;
            notSaleTagManager.onChooseHandle += OnChooseNotSaleHandle;
        }

        public override void RemoveTagEvent()
        {
            if (countryTagManager != null)
            {
                countryTagManager.onChooseHandle -= OnChooseCountryHandle;
            }
            recommendTagManager.onChooseHandle -= OnChooseRecommendHandle;
            tagManager.onChooseHandle -= OnChooseTagHandle;
            clothingTagManager.onChooseHandle -= OnChooseClothHandle;
            clothingShoesTagManager.onChooseHandle -= OnChooseClothShoesHandle;
            if (jewelryVehicleTagManager != null)
            {
                jewelryVehicleTagManager.onChooseHandle -= OnChooseJewelryVehicleHandle;
            }
            jewelryTagManager.onChooseHandle -= OnChooseJewelryHandle;
            jewelryHeadTagManager.onChooseHandle -= OnChooseJewelryHeadHandle;
            jewelryHandTagManager.onChooseHandle -= OnChooseJewelryHandHandle;
            jewelryBodyTagManager.onChooseHandle -= OnChooseJewelryBodyHandle;
            if (jewelrySpecialTagManager != null)
            {
                jewelrySpecialTagManager.onChooseHandle -= OnChooseJewelrySpecialHandle;
            }
            propsTagManager.onChooseHandle -= OnChoosePropsHandle;
            notSaleTagManager.onChooseHandle -= OnChooseNotSaleHandle;
        }

        /// <summary>
        /// recommendTrans and notSaleTrans must already be assigned by InitTagTrans, or the first
        /// two reads fail.
        /// </summary>
        public override void InitPosition()
        {
            base.InitPosition();

            initRecommendPos = recommendTrans.localPosition;
            initNotSalePos = notSaleTrans.localPosition;
            if (giftTrans != null)
            {
                initGiftPos = giftTrans.localPosition;
            }

            // Panel heights come from the number of tags rather than active children, so hidden
            // tags still count.
            UIGrid grid = notSaleTagManager.GetComponent<UIGrid>();
            initNotSaleHeight = notSaleTagManager.TagArray.Count * (int)grid.cellHeight;

            UIGrid gridRecommend = recommendTagManager.GetComponent<UIGrid>();
            initRecommendHeight = recommendTagManager.TagArray.Count * (int)gridRecommend.cellHeight;

            if (countryTagManager != null)
            {
                UIGrid gridCountry = countryTagManager.GetComponent<UIGrid>();
                // Without a country manager initCountyHeight stays 0, so a country background, if
                // present, is sized to 0 below.
                initCountyHeight = countryTagManager.TagArray.Count * (int)gridCountry.cellHeight;
            }

            if(spriteCountryBg!=null)
                spriteCountryBg.height = initCountyHeight;

            spriteRecommendBg.height = initRecommendHeight;
            spriteNotSaleBg.height = initNotSaleHeight;
        }

        /// <summary>
        /// Main tags sit in a fixed order: recommend at 1, clothing 2, jewelry 3, props 4, limited
        /// sale 5, gift 6; the baby mall has no slot ahead of recommend, so each index drops by
        /// one.
        /// </summary>
        protected override void InitTagTrans()
        {
            int babyOffset = isBabyMall ? 1 : 0;
            recommendTrans = tagManager.TagArray[1 - babyOffset].m_Cell.transform;
            clothTrans = tagManager.TagArray[2 - babyOffset].m_Cell.transform;
            jewelryTrans = tagManager.TagArray[3 - babyOffset].m_Cell.transform;
            propsTrans = tagManager.TagArray[4 - babyOffset].m_Cell.transform;
            notSaleTrans = tagManager.TagArray[5 - babyOffset].m_Cell.transform;
            // The gift cell is read only when its slot exists, e.g. a normal mall with 7 tags has
            // 7 > 6 and takes index 6; with 6 tags giftTrans stays unset.
            int giftMinCount = isBabyMall ? 5 : 6;
            if (tagManager.TagArray.Count > giftMinCount)
            {
                giftTrans = tagManager.TagArray[6 - babyOffset].m_Cell.transform;
            }
            // Requires at least six clothing tags; index 5 is taken as the gloves cell.
            clothGlovesTrans = clothingTagManager.TagArray[5].m_Cell.transform;
            // Runs last so the base class sees the transforms assigned above.
            base.InitTagTrans();
        }

        /// <summary>
        /// Shifts the recommend and limited-sale managers by the returned offset and hands it to
        /// the base layout; the offset is zero unless the first main cell is hidden in a normal
        /// mall.
        /// </summary>
        protected override Vector3 InitOffsetTag()
        {
            Vector3 pos1 = recommendTagManager.transform.localPosition;
            Vector3 pos2 = notSaleTagManager.transform.localPosition;
            Vector3 pos3 = Vector3.zero;
            if (!isBabyMall)
            {
                //宝贝的没有赠送道具
                bool isGiftActive = tagManager.TagArray[0].m_Cell.gameObject.activeSelf;
                UIGrid grid = tagManager.GetComponent<UIGrid>();
                // Repositions the grid before the offset is used so the cell layout matches the
                // current active state of the first cell.
                grid.Reposition();

                // A hidden first cell yields one cell height upward, e.g. cellHeight 60 gives (0,
                // 60, 0) added to both sub-panels.
                pos3 = isGiftActive ? Vector3.zero : new Vector3(0, grid.cellHeight, 0);
            }
            recommendTagManager.transform.localPosition = pos1 + pos3;
            notSaleTagManager.transform.localPosition = pos2 + pos3;
            return pos3;
        }

        public void TagMainPos()
        {
            // Every transform is restored first so offsets from an earlier layout never accumulate
            // across calls.
            recommendTrans.localPosition = initRecommendPos;
            clothTrans.localPosition = initClothPos;
            notSaleTrans.localPosition = initNotSalePos;
            if (giftTrans != null)
            {
                giftTrans.localPosition = initGiftPos;
            }
            ResetTagTrans();
            Vector3 posOffset = Vector3.zero;
            switch (curMainType)
            {
                case ClientData.MallFilter_Main.Country://国家风格商品
                    {
                        // Calls base.SetSelectDefault rather than the override, because the
                        // override would clear the three local flags just set.
                        SetSelect(!isSelectCounty, false, false);
                        base.SetSelectDefault();
                        if (isSelectCounty)
                        {
                            // Expanded country panel pushes everything below down by its height,
                            // e.g. initCountyHeight 180 moves recommend, limited sale and gift to
                            // y - 180.
                            posOffset = new Vector3(0, -initCountyHeight, 0);
                        }
                        recommendTrans.localPosition = initRecommendPos + posOffset;
                        notSaleTrans.localPosition = initNotSalePos + posOffset;
                        if (giftTrans != null)
                        {
                            giftTrans.localPosition = initGiftPos + posOffset;
                        }

                        SetTagTransCellPos(true, true, true, posOffset);
                    }
                    break;
                case ClientData.MallFilter_Main.Recommend://推荐
                    {
                        SetSelect(false, !isSelectRecommend, false);
                        base.SetSelectDefault();

                        // Only the baby mall shows the recommend sub-panel, so only it needs room
                        // for it; in a normal mall the offset stays zero.
                        if (isSelectRecommend)
                        {
                            if (isBabyMall)
                            {
                                posOffset = new Vector3(0, -initRecommendHeight, 0);
                            }
                            else
                            {
                                posOffset = new Vector3(0, 0, 0);
                            }

                        }

                        SetTagTransCellPos(true, true, true, posOffset);
                        // Limited sale is moved separately because it is managed here, not by the
                        // base cell layout.
                        notSaleTrans.localPosition = initNotSalePos + posOffset;
                    }

                    break;
                case ClientData.MallFilter_Main.Clothing://服饰
                    // These overrides compute their offset in the base class and then clear the
                    // local flags and move limited sale, in SetSelectFalse.
                    SetSelectClothing();
                    break;
                case ClientData.MallFilter_Main.Jewelry://珠宝
                    SetSelectJewelry();
                    break;
                case ClientData.MallFilter_Main.Item://实用道具
                    SetSelectProps();
                    break;
                case ClientData.MallFilter_Main.NotSale:
                    // Limited sale is the last local panel, so opening it moves nothing else.
                    SetSelect(false, false, !isSelectNotSale);
                    base.SetSelectDefault();
                    break;
                // The override clears both the base flags and the local ones, so all panels close.
                case ClientData.MallFilter_Main.Gift:
                    SetSelectDefault();
                    break;
                default:
                    SetSelectDefault();
                    break;
            }
            // Runs after the flags are final so the base panels match the chosen section.
            SetTagActive();
            //国家风格
            if (countryTagManager != null)
            {
                countryTagManager.gameObject.SetActive(isSelectCounty);
            }
            //推荐
            if (isBabyMall)
            {
                recommendTagManager.gameObject.SetActive(isSelectRecommend);
            }
            else
            {
                // In a normal mall the recommend sub-panel is always hidden, whatever
                // isSelectRecommend holds.
                recommendTagManager.gameObject.SetActive(false);
            }
            //限时特卖
            notSaleTagManager.gameObject.SetActive(isSelectNotSale);
        }

        /// <summary>
        /// Shows the first main cell only while in a room whose model is Japan or Hawaii, then also
        /// makes Country the current section with sub-type Normal and labels the cell; in any other
        /// case the cell is hidden and the stored types are left unchanged.
        /// </summary>
        public void IsCloseCountryTag()
        {
            if (Room.RoomBase.IsInRoom)
            {
                if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Japan)
                {
                    tagManager.TagArray[0].m_Cell.gameObject.SetActive(true);
                    _curCountryType2 = ClientData.MallFilter_CountryType2.Normal;
                    _curMainType = ClientData.MallFilter_Main.Country;
                    tagManager.TagArray[0].m_Cell.SetSelectedCountry("日本", "Japan");
                }
                else if (Common.AppInterface.RoomModule.GetRoom().EModel == Room.eRoomModel.Hawaii)
                {
                    tagManager.TagArray[0].m_Cell.gameObject.SetActive(true);
                    _curCountryType2 = ClientData.MallFilter_CountryType2.Normal;
                    _curMainType = ClientData.MallFilter_Main.Country;
                    tagManager.TagArray[0].m_Cell.SetSelectedCountry("夏威夷", "Hawaii");
                }
                else
                {
                    tagManager.TagArray[0].m_Cell.gameObject.SetActive(false);
                }
            }
            else
            {
                tagManager.TagArray[0].m_Cell.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the base offset after applying it to limited sale, so callers see the same
        /// shift.
        /// </summary>
        protected override Vector3 SetSelectClothing()
        {
            Vector3 vec = base.SetSelectClothing();
            SetSelectFalse(vec);
            return vec;
        }

        protected override Vector3 SetSelectJewelry()
        {
            Vector3 vec = base.SetSelectJewelry();
            SetSelectFalse(vec);
            return vec;
        }

        /// <summary>
        /// Open consumables push limited sale down by initPropsHeight; otherwise it returns to its
        /// initial spot.
        /// </summary>
        protected override void SetSelectProps()
        {
            Vector3 vec = Vector3.zero;
            base.SetSelectProps();
            if (isSelectExpendable)
            {
                vec = new Vector3(0, -initPropsHeight, 0);
            }
            SetSelectFalse(vec);
        }

        protected override void SetSelectDefault()
        {
            base.SetSelectDefault();
            SetSelect(false, false, false);
        }

        /// <summary>
        /// Closes all local panels and places limited sale under whatever offset the base section
        /// produced.
        /// </summary>
        private void SetSelectFalse(Vector3 pos)
        {
            SetSelect(false, false, false);
            notSaleTrans.localPosition = initNotSalePos + pos;
        }

        private void SetSelect(bool _isSelectCounty, bool _isSelectRecommend, bool _isSelectNotSale)
        {
            isSelectCounty = _isSelectCounty;
            isSelectRecommend = _isSelectRecommend;
            isSelectNotSale = _isSelectNotSale;
        }

        /// <summary>
        /// Lays out the clothing section with the optional shoes sub-panel; when clothing is not
        /// Shoes the shoes panel is forced closed.
        /// </summary>
        public override void TagShoesPos()
        {
            base.TagShoesPos();
            Vector3 pos = Vector3.zero;
            int height = 0;
            if (curClothingType == ClientData.MallFilter_Clothing.Shoes)
            {
                // SetClothShoes returns the extra offset and height the shoes panel adds below
                // clothing.
                var (vector, item2) = SetClothShoes(pos, height);
                pos = vector;
                height = item2;
            }
            else
            {
                isSelectClothShoes = false;
            }

            clothingShoesTagManager.gameObject.SetActive(isSelectClothShoes);
            // The arrow is rotated 180 degrees about z while the shoes panel is closed.
            transClothShoes.localEulerAngles = isSelectClothShoes ? Vector3.zero : new Vector3(0, 0, 180);

            Vector3 kk = Vector3.zero;
            if (isSelectCloth)
            {
                kk = new Vector3(0, -initClothHeight, 0);
            }

            // Background grows by the shoes height, e.g. initClothHeight 240 and shoes height 120
            // give 360.
            spriteClothingBg.height = initClothHeight + height;
            // Offset is the clothing panel height when expanded plus the shoes offset, applied to
            // the later cells and to limited sale alike.
            SetTagTransCellPos(false, true, true, kk + pos);
            notSaleTrans.localPosition = initNotSalePos + kk + pos;
            ShoesDoing();
        }

        public override void TagJewelryPos()
        {
            base.TagJewelryPos();
            Vector3 posOffset = Vector3.zero;
            int posHeight = 0;
            // Each sub-type case takes an offset and height from a base helper; any other value
            // closes all five jewelry sub-panels.
            switch (curJewelryType)
            {
                case ClientData.MallFilter_Jewelry.Vehicle://载具
                    var (vector, item2) = SetSelectJewelryVehicle();
                    posOffset = vector;
                    posHeight = item2;
                    break;
                case ClientData.MallFilter_Jewelry.Head://头
                    var (vector1, item21) = SetSelectJewelryHand();
                    posOffset = vector1;
                    posHeight = item21;
                    break;
                case ClientData.MallFilter_Jewelry.Hand://手部
                    var (vector2, item22) = SetSelectJewelryHead();
                    posOffset = vector2;
                    posHeight = item22;
                    break;
                case ClientData.MallFilter_Jewelry.Body://身体
                    var (vector3, item23) = SetSelectJewelryBody();
                    posOffset = vector3;
                    posHeight = item23;
                    break;
                case ClientData.MallFilter_Jewelry.Special://特殊
                    var (vector4, item24) = SetSelectJewelrySpecial();
                    posOffset = vector4;
                    posHeight = item24;
                    break;
                default:
                    SetJewelrySelect(false, false, false, false, false);
                    break;
            }
            // JewelryDoing combines the sub-panel result into the offset that limited sale
            // follows.
            Vector3 vector_1 = JewelryDoing(posOffset, posHeight);
            notSaleTrans.localPosition = initNotSalePos + vector_1;
        }

        /// <summary>
        /// In the baby mall 1 is returned directly instead of consulting the base check.
        /// </summary>
        protected override int CheckJewelrySpecial()
        {
            if (isBabyMall)
                return 1;
            return base.CheckJewelrySpecial();
        }

        protected override bool ShowTrack()
        {
            if (isBabyMall) {
                return false;
            }
            return base.ShowTrack();
        }

        protected override bool ShowMotion()
        {
            if (isBabyMall) {
                return false;
            }
            return base.ShowMotion();
        }

        /// <summary>
        /// 国家
        /// </summary>
        public void OnChooseCountryHandle(int index)
        {
            // The index is cast directly to the country enum; listeners are told whether the Gift
            // entry was picked.
            _curCountryType2 = (ClientData.MallFilter_CountryType2)index;
            bool isGift = curCountryType2 == ClientData.MallFilter_CountryType2.Gift;
            onChooseCountry?.Invoke(isGift);
        }

        /// <summary>
        /// 主选项
        /// </summary>
        public override void OnChooseTagHandle(int index)
        {
            // The baby mall has no first main tag, so its index is shifted up, e.g. index 0
            // becomes enum value 1.
            int val = index;
            if (isBabyMall)
            {
                val = index + 1;
            }
            _curMainType = (ClientData.MallFilter_Main)(byte)val;
            // Opening a section clears its sub-choice back to Max (Props to its Other bucket),
            // except for Recommend, which defaults to Hot. Country and Gift keep their sub-state.
            switch (_curMainType)
            {
                case ClientData.MallFilter_Main.Recommend:
                    _curRecommendType = ClientData.MallFilter_Recommend.Hot;
                    break;
                case ClientData.MallFilter_Main.Country:
                    break;
                case ClientData.MallFilter_Main.Clothing:
                    _curClothingType = ClientData.MallFilter_Clothing.Max;
                    break;
                case ClientData.MallFilter_Main.Jewelry:
                    _curJewelryType = ClientData.MallFilter_Jewelry.Max;
                    break;
                case ClientData.MallFilter_Main.Item:
                    _curPropsType = ClientData.MallFilter_Props.Other;
                    break;
                case ClientData.MallFilter_Main.NotSale:
                    _curNotForMaleType = ClientData.MallFilter_NotForMale.Max;
                    break;
                case ClientData.MallFilter_Main.Gift:
                    break;
                case ClientData.MallFilter_Main.Max:
                    break;
            }
            onChooseTag?.Invoke();
        }


        /// <summary>
        /// 推荐
        /// </summary>
        public void OnChooseRecommendHandle(int index)
        {
            // Index 1 only signals a rush pick; the stored recommend type is kept, so a later
            // SetCurrentTagIndex restores the previous choice.
            bool isRush = (byte)index == 1;
            if (!isRush)
            {
                _curRecommendType = (ClientData.MallFilter_Recommend)index;
            }
            onChooseRecommend?.Invoke(isRush);
        }

        /// <summary>
        /// 服饰
        /// </summary>
        public override void OnChooseClothHandle(int index)
        {
            // Picking Shoes clears the shoes sub-choice so the panel opens with nothing selected.
            _curClothingType = (ClientData.MallFilter_Clothing)index;
            if (_curClothingType == ClientData.MallFilter_Clothing.Shoes)
            {
                _curClothShoesType = ClientData.MallFilter_Cloth_Shoes.Max;
            }

            onChooseCloth?.Invoke();
        }

        /// <summary>
        /// 鞋子
        /// </summary>
        public override void OnChooseClothShoesHandle(int index)
        {
            _curClothShoesType = (ClientData.MallFilter_Cloth_Shoes)index;
            onChooseClothShoes?.Invoke();
        }

        /// <summary>
        /// 珠宝
        /// </summary>
        public override void OnChooseJewelryHandle(int index)
        {
            // Choosing a jewelry sub-type clears only that sub-type's own choice; the others keep
            // theirs.
            _curJewelryType = (ClientData.MallFilter_Jewelry)index;
            switch (_curJewelryType)
            {
                case ClientData.MallFilter_Jewelry.Vehicle:
                    _curJewelryVehicleType = ClientData.MallFilter_Jewelry_Vehicle.Max;
                    break;
                case ClientData.MallFilter_Jewelry.Head:
                    _curJewelryHeadType = ClientData.MallFilter_Jewelry_Head.Max;
                    break;
                case ClientData.MallFilter_Jewelry.Hand:
                    _curJewelryHandType = ClientData.MallFilter_Jewelry_Hand.Max;
                    break;
                case ClientData.MallFilter_Jewelry.Body:
                    _curJewelryBodyType = ClientData.MallFilter_Jewelry_Body.Max;
                    break;
                case ClientData.MallFilter_Jewelry.Special:
                    _curJewelrySpecialType = ClientData.MallFilter_Jewelry_Special.Max;
                    break;
            }
            onChooseJewelry?.Invoke();
        }

        /// <summary>
        /// Sub-tag handlers store the index as the enum and notify listeners without touching other
        /// state.
        /// </summary>
        public override void OnChooseJewelryVehicleHandle(int index)
        {
            _curJewelryVehicleType = (ClientData.MallFilter_Jewelry_Vehicle)index;
            onChooseJewelryVehicle?.Invoke();
        }

        public override void OnChooseJewelryHeadHandle(int index)
        {
            _curJewelryHeadType = (ClientData.MallFilter_Jewelry_Head)index;
            onChooseJewelryHead?.Invoke();
        }

        public override void OnChooseJewelryHandHandle(int index)
        {
            _curJewelryHandType = (ClientData.MallFilter_Jewelry_Hand)index;
            onChooseJewelryHand?.Invoke();
        }

        public override void OnChooseJewelryBodyHandle(int index)
        {
            _curJewelryBodyType = (ClientData.MallFilter_Jewelry_Body)index;
            onChooseJewelryBody?.Invoke();
        }

        public override void OnChooseJewelrySpecialHandle(int index)
        {
            _curJewelrySpecialType = (ClientData.MallFilter_Jewelry_Special)index;
            OnChooseJewelrySpecial?.Invoke();
        }

        /// <summary>
        /// 实用道具
        /// </summary>
        public override void OnChoosePropsHandle(int index)
        {            
            // Baby mall props start further into the enum, e.g. index 0 maps to value 5 and index
            // 2 to value 7.
            if (isBabyMall)
            {
                _curPropsType = (ClientData.MallFilter_Props)((byte)index+5);
            }
            else
            {
                _curPropsType = (ClientData.MallFilter_Props)index;
            }
            
            onChooseProps?.Invoke();
        }

        /// <summary>
        /// 限时特卖
        /// </summary>
        public void OnChooseNotSaleHandle(int index)
        {
            // The index maps straight onto the limited-sale enum without offset.
            _curNotForMaleType = (ClientData.MallFilter_NotForMale)index;
            onChooseNotSale?.Invoke();
        }
    }

    /// <summary>
    /// Holds an item id that starts at 0.
    /// </summary>
    public class MallExtend
    {
        public uint itemId = 0;
    }
}
