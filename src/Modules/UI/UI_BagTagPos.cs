/*
 * Keeps track of the tab chosen at each level of a nested bag filter (main, cloth, shoes, jewelry
 * and its sub-groups, props) and lays out the tag cells to match. The tag managers' onChooseHandle
 * events call the OnChoose handlers. Each handler casts the index to its filter enum, resets the
 * child level to Max when the parent changes, and then raises its callback. TagMainPos,
 * TagShoesPos and TagJewelryPos place the cells from the stored selections. isBabyBag hides the
 * first two main tags, turns off track and motion, and shifts props indices by five.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BagTagPos : UI_TagPosBase
    {
        /// <summary>
        /// Set in the Inspector. It changes which tags show, the special-jewelry check, the track
        /// and motion flags, and how props indices map to enum values.
        /// </summary>
        [SerializeField] private bool isBabyBag;

        /// <summary>
        /// Max means nothing is chosen at that level. The parent handlers write Max back into the
        /// child fields whenever a parent tab changes.
        /// </summary>
        private NewBagFilter_Main _curMainType = NewBagFilter_Main.Max;
        private NewBagFilter_Cloth _curClothingType = NewBagFilter_Cloth.Max;
        private NewBagFilter_Cloth_Shoes _curClothShoesType = NewBagFilter_Cloth_Shoes.Max;
        private NewBagFilter_Jewelry _curJewelryType = NewBagFilter_Jewelry.Max;
        
        private NewBagFilter_Jewelry_Vehicle _curJewelryVehicleType = NewBagFilter_Jewelry_Vehicle.Max;
        private NewBagFilter_Jewelry_Head _curJewelryHeadType = NewBagFilter_Jewelry_Head.Max;
        private NewBagFilter_Jewelry_Hand _curJewelryHandType = NewBagFilter_Jewelry_Hand.Max;
        private NewBagFilter_Jewelry_Body _curJewelryBodyType = NewBagFilter_Jewelry_Body.Max;
        private NewBagFilter_Jewelry_Special _curJewelrySpecialType = NewBagFilter_Jewelry_Special.Max;
        private NewBagFilter_Props _curPropsType = NewBagFilter_Props.Max;

        public NewBagFilter_Main curMainType => _curMainType;
        public NewBagFilter_Cloth curClothingType => _curClothingType;
        public NewBagFilter_Cloth_Shoes curClothShoesType => _curClothShoesType;
        public NewBagFilter_Jewelry curJewelryType => _curJewelryType;
        
        public NewBagFilter_Jewelry_Vehicle curJewelryVehicleType => _curJewelryVehicleType;
        public NewBagFilter_Jewelry_Head curJewelryHeadType => _curJewelryHeadType;
        public NewBagFilter_Jewelry_Hand curJewelryHandType => _curJewelryHandType;
        public NewBagFilter_Jewelry_Body curJewelryBodyType => _curJewelryBodyType;
        public NewBagFilter_Jewelry_Special curJewelrySpecialType => _curJewelrySpecialType;
        public NewBagFilter_Props curPropsType => _curPropsType;

        /// <summary>
        /// Caches the transforms of the main cells at indices 2, 3 and 4 and of the gloves cell
        /// before the base class uses them. Cell 6 is read only when the clothing manager has more
        /// than six tags, so a shorter tag list does not throw.
        /// </summary>
        protected override void InitTagTrans()
        {
            clothTrans = tagManager.TagArray[2].m_Cell.transform;
            jewelryTrans = tagManager.TagArray[3].m_Cell.transform;
            propsTrans = tagManager.TagArray[4].m_Cell.transform;
            clothGlovesTrans = clothingTagManager.TagArray[5].m_Cell.transform;
            if (clothingTagManager.TagArray.Count > 6)
            {
                starClothTrans = clothingTagManager.TagArray[6].m_Cell.transform;
            }
            base.InitTagTrans();
        }
        
        /// <summary>
        /// Works out how far the tags should shift when the first main tag is hidden. len starts at
        /// 1, so the baby bag hides tags 0 and 1 and still returns zero. Otherwise len is the count
        /// of filtered SS cloth items. For example, a count of 0 hides tag 0 and returns (0,
        /// cellHeight, 0), while a count of 3 shows it and returns Vector3.zero.
        /// </summary>
        protected override Vector3 InitOffsetTag()
        {
            var len = 1;
            var grid = tagManager.GetComponent<UIGrid>();
            if (isBabyBag)
            {
                tagManager.TagArray[0].m_Cell.gameObject.SetActive(false);
                tagManager.TagArray[1].m_Cell.gameObject.SetActive(false);
            }
            else
            {
                len = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSSCloth().Count;
                tagManager.TagArray[0].m_Cell.gameObject.SetActive(len > 0);
            }
            // Reposition runs after the SetActive calls, so the grid lays out only the cells that
            // are still active.
            grid.Reposition();
            return len <= 0 ? new Vector3(0f, grid.cellHeight, 0f) : Vector3.zero;
        }
        
        /// <summary>
        /// Clears the positions first, then applies the layout for the current main type. Any value
        /// other than Cloth, Jewelry or Props, including Max, gets the default layout. SetTagActive
        /// runs last, after the positions are set.
        /// </summary>
        public void TagMainPos()
        {
            ResetTagTrans();
            switch (curMainType)
            {
                case NewBagFilter_Main.Cloth:
                    SetSelectClothing();
                    break;
                case NewBagFilter_Main.Jewelry:
                    SetSelectJewelry();
                    break;
                case NewBagFilter_Main.Props:
                    SetSelectProps();
                    break;
                default:
                    SetSelectDefault();
                    break;
            }
            SetTagActive();
        }

        /// <summary>
        /// Lays out the shoes sub-bar under the clothing bar. Only the Shoes clothing type gets an
        /// extra offset and height from SetClothShoes. Any other type clears isSelectClothShoes, so
        /// the sub-bar is hidden.
        /// </summary>
        public override void TagShoesPos()
        {
            base.TagShoesPos();

            var firstClothPos = Vector3.zero;
            int firstClothHeight = 0;
            if (curClothingType == NewBagFilter_Cloth.Shoes)
            {
                (firstClothPos, firstClothHeight) = SetClothShoes(firstClothPos, firstClothHeight);
            }
            else
            {
                isSelectClothShoes = false;
            }
            
            clothingShoesTagManager.gameObject.SetActive(isSelectClothShoes);
            
            // The arrow points one way when the shoes bar is open and is turned 180 degrees about
            // z when it is closed.
            transClothShoes.localEulerAngles = isSelectClothShoes ? Vector3.zero : new Vector3(0, 0, 180f);

            var secondClothPos = Vector3.zero;
            if (isSelectCloth)
            {
                // When cloth is selected, the cells below move down by the clothing bar's base
                // height, on top of any offset from the shoes bar.
                secondClothPos = new Vector3(0, -initClothHeight, 0);
            }

            // The background grows by the shoes bar height. For example, initClothHeight 80 and a
            // shoes bar of 40 give 120. When no shoes are chosen it stays at 80.
            spriteClothingBg.height = initClothHeight + firstClothHeight;

            SetTagTransCellPos(false, true, true, secondClothPos + firstClothPos);
            ShoesDoing();
        }
        
        /// <summary>
        /// Each jewelry sub-type returns the offset and extra height of its own sub-bar. Any other
        /// value, including Max, deselects all five sub-bars and keeps zero offset and height.
        /// JewelryDoing then applies the result.
        /// </summary>
        public override void TagJewelryPos()
        {
            base.TagJewelryPos();
            
            var firstJewelryPos = Vector3.zero;
            int firstJewelryHeight = 0;
            switch (curJewelryType)
            {
                case NewBagFilter_Jewelry.Vehicle:
                    (firstJewelryPos, firstJewelryHeight) = SetSelectJewelryVehicle();
                    break;
                case NewBagFilter_Jewelry.Head:
                    (firstJewelryPos, firstJewelryHeight) = SetSelectJewelryHand();
                    break;
                case NewBagFilter_Jewelry.Hand:
                    (firstJewelryPos, firstJewelryHeight) = SetSelectJewelryHead();
                    break;
                case NewBagFilter_Jewelry.Body:
                    (firstJewelryPos, firstJewelryHeight) = SetSelectJewelryBody();
                    break;
                case NewBagFilter_Jewelry.Special:
                    (firstJewelryPos, firstJewelryHeight) = SetSelectJewelrySpecial();
                    break;
                default:
                    SetJewelrySelect(false, false, false, false, false);
                    break;
            }
            JewelryDoing(firstJewelryPos, firstJewelryHeight);
        }

        /// <summary>
        /// The baby bag always reports 1 and skips the base check.
        /// </summary>
        protected override int CheckJewelrySpecial()
        {
            if (isBabyBag)
                return 1;
            return base.CheckJewelrySpecial();
        }

        protected override bool ShowTrack()
        {
            if (isBabyBag)
                return false;
            return base.ShowTrack();
        }

        protected override bool ShowMotion()
        {
            if (isBabyBag)
                return false;
            return base.ShowMotion();
        }

        /// <summary>
        /// Sets the starting index of every tag manager. The vehicle and special managers are
        /// checked for null because they may not be assigned. OnChooseTagHandle(2) is called
        /// directly, so the main type field and onChooseTag follow index 2.
        /// </summary>
        public override void SetCurrentTagIndex()
        {
            tagManager.SetSelectedIndex(2);
            clothingTagManager.SetSelectedIndex(7);
            clothingShoesTagManager.SetSelectedIndex(2);
            if (jewelryVehicleTagManager != null)
                jewelryVehicleTagManager.SetSelectedIndex(3);
            jewelryTagManager.SetSelectedIndex(7);
            jewelryHeadTagManager.SetSelectedIndex(2);
            jewelryHandTagManager.SetSelectedIndex(3);
            jewelryBodyTagManager.SetSelectedIndex(5);
            if (jewelrySpecialTagManager != null)
                jewelrySpecialTagManager.SetSelectedIndex(5);
            propsTagManager.SetSelectedIndex(10);
            OnChooseTagHandle(2);
        }

        /// <summary>
        /// Each call adds another subscription, and C# events call a handler once per subscription.
        /// Calls must therefore be paired with RemoveTagEvent, or every choice would be handled
        /// more than once.
        /// </summary>
        public override void AddTagEvent()
        {
            tagManager.onChooseHandle += OnChooseTagHandle;
            clothingTagManager.onChooseHandle += OnChooseClothHandle;
            clothingShoesTagManager.onChooseHandle += OnChooseClothShoesHandle;
            if (jewelryVehicleTagManager != null)
                jewelryVehicleTagManager.onChooseHandle += OnChooseJewelryVehicleHandle;
            jewelryTagManager.onChooseHandle += OnChooseJewelryHandle;
            jewelryHeadTagManager.onChooseHandle += OnChooseJewelryHeadHandle;
            jewelryHandTagManager.onChooseHandle += OnChooseJewelryHandHandle;
            if (jewelryBodyTagManager != null)
                jewelryBodyTagManager.onChooseHandle += OnChooseJewelryBodyHandle;
            if (jewelrySpecialTagManager != null)
                jewelrySpecialTagManager.onChooseHandle += OnChooseJewelrySpecialHandle;
            propsTagManager.onChooseHandle += OnChoosePropsHandle;
        }

        public override void RemoveTagEvent()
        {
            tagManager.onChooseHandle -= OnChooseTagHandle;
            clothingTagManager.onChooseHandle -= OnChooseClothHandle;
            clothingShoesTagManager.onChooseHandle -= OnChooseClothShoesHandle;
            if (jewelryVehicleTagManager != null)
                jewelryVehicleTagManager.onChooseHandle -= OnChooseJewelryVehicleHandle;
            jewelryTagManager.onChooseHandle -= OnChooseJewelryHandle;
            jewelryHeadTagManager.onChooseHandle -= OnChooseJewelryHeadHandle;
            if (jewelryHandTagManager != null)
                jewelryHandTagManager.onChooseHandle -= OnChooseJewelryHandHandle;
            jewelryBodyTagManager.onChooseHandle -= OnChooseJewelryBodyHandle;
            if (jewelrySpecialTagManager != null)
                jewelrySpecialTagManager.onChooseHandle -= OnChooseJewelrySpecialHandle;
            propsTagManager.onChooseHandle -= OnChoosePropsHandle;
        }

        /// <summary>
        /// The int goes through byte before the enum, so only its low eight bits are kept. Choosing
        /// Cloth, Jewelry or Props clears that branch's child selection to Max. SS, Recent and Max
        /// leave the stored children as they are. The callback fires after the state changes, so
        /// listeners read the new values.
        /// </summary>
        public override void OnChooseTagHandle(int index)
        {
            _curMainType = (NewBagFilter_Main) (byte) index;
            switch (_curMainType)
            {
                case NewBagFilter_Main.Cloth:
                    _curClothingType = NewBagFilter_Cloth.Max;
                    break;
                case NewBagFilter_Main.Jewelry:
                    _curJewelryType = NewBagFilter_Jewelry.Max;
                    break;
                case NewBagFilter_Main.Props:
                    _curPropsType = NewBagFilter_Props.Max;
                    break;
                case NewBagFilter_Main.SS:
                    break;
                case NewBagFilter_Main.Recent:
                    break;
                case NewBagFilter_Main.Max:
                    break;
            }
            onChooseTag?.Invoke();
        }

        /// <summary>
        /// Only choosing Shoes resets the shoe subtype to Max. Other clothing types keep the old
        /// shoe value, and TagShoesPos ignores it unless the type is Shoes.
        /// </summary>
        public override void OnChooseClothHandle(int index)
        {
            _curClothingType = (NewBagFilter_Cloth) (byte) index;
            if (_curClothingType == NewBagFilter_Cloth.Shoes)
            {
                _curClothShoesType = NewBagFilter_Cloth_Shoes.Max;
            }
            onChooseCloth?.Invoke();
        }        
        
        public override void OnChooseClothShoesHandle(int index)
        {
            _curClothShoesType = (NewBagFilter_Cloth_Shoes) (byte) index;
            onChooseClothShoes?.Invoke();
        }        

        /// <summary>
        /// Changing the jewelry group resets only the child field of the chosen group. The other
        /// groups' stored sub-selections stay as they were.
        /// </summary>
        public override void OnChooseJewelryHandle(int index)
        {
            _curJewelryType = (NewBagFilter_Jewelry) (byte) index;
            switch (_curJewelryType)
            {
                case NewBagFilter_Jewelry.Vehicle:
                    _curJewelryVehicleType = NewBagFilter_Jewelry_Vehicle.Max;
                    break;
                case NewBagFilter_Jewelry.Head:
                    _curJewelryHeadType = NewBagFilter_Jewelry_Head.Max;
                    break;
                case NewBagFilter_Jewelry.Hand:
                    _curJewelryHandType = NewBagFilter_Jewelry_Hand.Max;
                    break;
                case NewBagFilter_Jewelry.Body:
                    _curJewelryBodyType = NewBagFilter_Jewelry_Body.Max;
                    break;
                case NewBagFilter_Jewelry.Special:
                    _curJewelrySpecialType = NewBagFilter_Jewelry_Special.Max;
                    break;
                case NewBagFilter_Jewelry.Max:
                    break;
            }
            onChooseJewelry?.Invoke();
        }      
        
        /// <summary>
        /// The leaf handlers store the cast index and raise their own callback. They reset nothing
        /// else.
        /// </summary>
        public override void OnChooseJewelryVehicleHandle(int index)
        {
            _curJewelryVehicleType = (NewBagFilter_Jewelry_Vehicle) (byte) index;
            onChooseJewelryVehicle?.Invoke();
        }           
        
        public override void OnChooseJewelryHeadHandle(int index)
        {
            _curJewelryHeadType = (NewBagFilter_Jewelry_Head) (byte) index;
            onChooseJewelryHead?.Invoke();
        }          
        
        public override void OnChooseJewelryHandHandle(int index)
        {
            _curJewelryHandType = (NewBagFilter_Jewelry_Hand) (byte) index;
            onChooseJewelryHand?.Invoke();
        }            
        
        public override void OnChooseJewelryBodyHandle(int index)
        {
            _curJewelryBodyType = (NewBagFilter_Jewelry_Body) (byte) index;
            onChooseJewelryBody?.Invoke();
        }        
        
        public override void OnChooseJewelrySpecialHandle(int index)
        {
            _curJewelrySpecialType = (NewBagFilter_Jewelry_Special) (byte) index;
            OnChooseJewelrySpecial?.Invoke();
        }      
        
        /// <summary>
        /// The baby bag's props tags map from the sixth enum value onward. For example, index 0
        /// becomes (NewBagFilter_Props)5, and index 2 becomes value 7. The normal bag maps each
        /// index directly.
        /// </summary>
        public override void OnChoosePropsHandle(int index)
        {
            if (isBabyBag)
            {
                index += 5;
                _curPropsType = (NewBagFilter_Props) (byte) index;
            }
            else
            {
                _curPropsType = (NewBagFilter_Props) (byte) index;
            }
            onChooseProps?.Invoke();
        }
    }
}
