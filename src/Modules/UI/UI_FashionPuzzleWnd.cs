/*
 * Shows one jigsaw puzzle at a time from the world jigsaw table, with a character model wearing
 * that puzzle's gender-specific rewards, a grid of 25 cells, a lock flag and the puzzle image, and
 * lets the player step through puzzles with wrapping arrows. Cell state comes from ClientWorld's
 * per-puzzle bitmask, where bit n set means piece n is lit. OnShowWnd fetches that data from the
 * server before Reset builds anything. Every refresh step reads PuzzleConfig, so PuzzleIndex has
 * to be assigned first. Lighting a cell or pressing the unlock button goes through ClientWorld,
 * and on success only the affected part is refreshed.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FashionPuzzleWnd : UI_AutoSortDepthWnd
    {
        /// <summary>
        /// Each index from 0 to CellCount - 1 is both a bit position in the puzzle's uint status
        /// mask and the PieceID looked up in the piece table.
        /// </summary>
        public static int CellCount = 25;

        [SerializeField]
        private UITexture m_textureBackground;
        [SerializeField]
        private GameObject m_btnClose;

        [SerializeField]
        private UITexture m_texturePuzzle;
        [SerializeField]
        private UI_CharacterRenderer m_characterRenderer;
        [SerializeField]
        private GameObject m_btnArrowLeft;
        [SerializeField]
        private GameObject m_btnArrowRight;
        [SerializeField]
        private GameObject m_objLockedFlag;
        [SerializeField]
        private GameObject m_btnUnlock;
        [SerializeField]
        private GameObject m_objCell;
        [SerializeField]
        private UIGrid m_gridCells;
        [SerializeField]
        private UILabel m_labelPuzzleName;

        /// <summary>
        /// Every image asset loaded by the window, kept so OnHideWnd can destroy them; puzzle
        /// textures are appended here as they load.
        /// </summary>
        private List<MainImageAssetItem> m_imageAssets;
        /// <summary>
        /// Puzzle textures already loaded, keyed by resource name, so returning to a puzzle reuses
        /// its texture without a new load or wait indicator.
        /// </summary>
        private Dictionary<string, Texture2D> m_dicTextures = new Dictionary<string, Texture2D>();
        private int m_puzzleIndex;
        /// <summary>
        /// 自动循环
        /// </summary>
        private int PuzzleIndex
        {
            get
            {
                return m_puzzleIndex;
            }
            // Wraps instead of clamping: -1 becomes the last index and Length becomes 0.
            // ++PuzzleIndex evaluates to the value passed here, not the wrapped one, so with 5
            // puzzles at index 4 it yields 5; Reset assigns it again and that assignment wraps it
            // to 0.
            set
            {
                m_puzzleIndex = value;
                var configs = Config_t_world_jigsaw.Singleton.Array;
                if (m_puzzleIndex < 0)
                {
                    m_puzzleIndex = configs.Length - 1;
                    return;
                }
                if(m_puzzleIndex >= configs.Length)
                {
                    m_puzzleIndex = 0;
                }
            }
        }

        private Item_t_world_jigsaw PuzzleConfig
        {
            // Throws rather than returning null when the index lies outside the table, which the
            // wrapping setter leaves possible only for an empty table; every refresh step reads
            // this property.
            get
            {
                var configs = Config_t_world_jigsaw.Singleton.Array;
                if (PuzzleIndex >= 0 && PuzzleIndex < configs.Length)
                {
                    return configs[PuzzleIndex];
                }
                throw new InvalidOperationException("puzzle config is null, index: " + PuzzleIndex);
            }
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_fashion_puzzle;
            }
        }

        public static void Create()
        {
            // Shows the window synchronously through UIManager, passing the travel-world flag
            // before this window's flag.
            UIManager.ShowUISync(
                UIFlag.ui_travel_world,
                UIFlag.ui_fashion_puzzle
                );
        }

        /// <summary>
        /// 判断是否有碎片可以被点亮
        /// </summary>
        /// <returns></returns>
        public static bool CanLightSomeCell()
        {
            // Returns true as soon as any piece of any puzzle is unlit and its material item is
            // held, and false before puzzle info has been fetched. A puzzle missing from the
            // dictionary leaves cellStatus at 0, so all its pieces count as unlit.
            var dicPuzzleInfo = CSingleton<ClientWorld>.Singleton.m_dicPuzzleInfo;
            if (dicPuzzleInfo == null)
            {
                return false;
            }
            var configs = Config_t_world_jigsaw_piece.Singleton.Array;
            foreach (var item in configs)
            {
                uint cellStatus;
                dicPuzzleInfo.TryGetValue((byte)item.f_RelationJigsawID, out cellStatus);
                // Shift binds tighter than &, so this tests bit PieceID: a status of 5 (binary
                // 101) with piece 2 gives 5 & 4 = 4, lit, while piece 1 gives 0, unlit.
                var isLight = (cellStatus & 1 << (int)item.f_PieceID) > 0;
                if (!isLight)
                {
                    var matID = item.f_RelationItemID;
                    var matCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(matID);
                    if (matCount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnArrowLeft).onClick = OnClickArrowLeft;
            UIEventListener.Get(m_btnArrowRight).onClick = OnClickArrowRight;
            UIEventListener.Get(m_btnUnlock).onClick = OnClickUnlock;
            // Assets created here are tracked in m_imageAssets so OnHideWnd can destroy them; the
            // background texture is assigned only when its asynchronous load calls back.
            m_imageAssets = new List<MainImageAssetItem>();
            var assetBG = new MainImageAssetItem("UI_BG/", "bg_travel_world_shop", true);
            m_imageAssets.Add(assetBG);
            assetBG.Load(() =>
            {
                m_textureBackground.mainTexture = assetBG.TexObject;
            });


            // Attaches safe-area handling to the currency bar's left and right anchors; the right
            // anchor also passes a child path to the component.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>
            {
                "CurrencyRoot/Sprite_TopCurrencyBG",
            });
        }

        private void OnClickUnlock(GameObject go)
        {
            // Sends the current puzzle's ID. On error code 0 only the lock flag and button are
            // refreshed from ClientWorld's m_lockPuzzleID; any other code opens the error window.
            CSingleton<ClientWorld>.Singleton.LockPuzzle((byte)PuzzleConfig.f_JigsawID, (uint errorcode) =>
            {
                if (errorcode == 0)
                {
                    ResetLockState();
                }
                else
                {
                    GameHelper.ShowErrorCodeWnd(errorcode);
                }
            });
        }

        private void OnClickArrowRight(GameObject go)
        {
            Reset(++PuzzleIndex);
        }

        private void OnClickArrowLeft(GameObject go)
        {
            Reset(--PuzzleIndex);
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroys every tracked image asset and drops the texture cache along with the list.
            if (m_imageAssets != null)
            {
                for (int i = 0; i < m_imageAssets.Count; i++)
                {
                    var item = m_imageAssets[i];
                    if (item != null)
                    {
                        item.Destroy();
                    }
                }
                m_imageAssets.Clear();
                m_imageAssets = null;
            }
            if (m_dicTextures != null)
            {
                m_dicTextures.Clear();
                m_dicTextures = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Puzzle info is fetched before the first Reset so cells are drawn from the current
            // bitmasks; the window always opens on the first puzzle.
            CSingleton<ClientWorld>.Singleton.GetPuzzleInfo(() =>
            {
                Reset(0);
            });
        }

        private void Reset(int index)
        {
            // Must come first, because each following step reads PuzzleConfig, which depends on
            // this index.
            PuzzleIndex = index;
            m_labelPuzzleName.text = PuzzleConfig.f_JigsawName;
            ResetCharacterModel();
            ResetCells();
            ResetLockState();
            ResetPuzzleTexture();
        }

        private void ResetCharacterModel()
        {
            // Boy selects the male reward string and any other sex the female one; the model is
            // then shown wearing every rewarded item ID.
            Sex_Type sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            var ss = PuzzleConfig;
            var colAward = GameHelper.ParseRewards(sex == Sex_Type.Boy ? ss.f_MReward : ss.f_FReward);
            List<uint> itemsID = new List<uint>();
            for (int i = 0; i < colAward.Count; i++)
            {
                itemsID.Add(colAward[i].ItemID);
            }
            m_characterRenderer.Show(sex, itemsID);
        }

        private void ResetCells()
        {
            for (int i = 0; i < CellCount; i++)
            {
                ResetCell(i);
            }
            // Repositions once, after all cells exist, so newly created cells are laid out
            // together.
            m_gridCells.Reposition();
        }

        private void ResetCell(int cellIndex)
        {
            // Cells are found by using their index as the object name, so each one is created from
            // the template only on the first refresh and reused afterwards.
            var objName = cellIndex.ToString();
            Transform tranCell = m_gridCells.transform.Find(objName);
            if (!tranCell)
            {
                tranCell = NGUITools.AddChild(m_gridCells.gameObject, m_objCell).transform;
                tranCell.name = objName;
            }
            uint cellStatus;
            CSingleton<ClientWorld>.Singleton.m_dicPuzzleInfo.TryGetValue((byte)PuzzleConfig.f_JigsawID, out cellStatus);
            // Same bit test as CanLightSomeCell; with a status of 8, only cell 3 is lit.
            var isLight = (cellStatus & 1 << cellIndex) > 0;
            var tweenScale = tranCell.Find("Flower").GetComponent<TweenScale>();
            // A lit cell's object is hidden entirely, so only unlit cells stay visible and
            // clickable.
            tranCell.gameObject.SetActive(!isLight);
            if (isLight)
            {
                tweenScale.gameObject.SetActive(false);
                return;
            }
            // Finds the piece whose PieceID equals this cell index within the current puzzle.
            var pieceConfig = Array.Find(Config_t_world_jigsaw_piece.Singleton.Array, (p) =>
            {
                return p.f_PieceID == cellIndex && p.f_RelationJigsawID == PuzzleConfig.f_JigsawID;
            });
            var matID = pieceConfig.f_RelationItemID;
            var matCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(matID);
            bool matEnough = matCount > 0;
            // The flower animation plays only when at least one material is held; otherwise it is
            // rewound and the cell is tinted white.
            tweenScale.gameObject.SetActive(matEnough);
            if (matEnough)
            {
                tweenScale.PlayForward();
            }
            else
            {
                tweenScale.ResetToBeginning();
                tranCell.GetComponent<UISprite>().color = Color.white;
            }
            // Assigning onClick replaces the handler from any earlier refresh; matEnough and
            // pieceConfig are captured when the cell is refreshed, not read at click time.
            UIEventListener.Get(tranCell.gameObject).onClick = (GameObject go) =>
            {
                if (matEnough)
                {
                    ToLightCell(pieceConfig, cellIndex);
                }
                else
                {
                    var matName = Config_t_item.Singleton.GetConfig(matID).f_Name;
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("您没有 {0}"), matName));
                }
                Debug.Log(string.Format("id: {0}\treward: {1}\tmat: {2}", pieceConfig.f_PieceID, pieceConfig.f_LightReward, pieceConfig.f_RelationItemID));
            };
        }

        private void ToLightCell(Item_t_world_jigsaw_piece config, int cellIndex)
        {
            // On success only this cell is refreshed, re-reading its bit from ClientWorld, and
            // then the returned rewards are shown.
            CSingleton<ClientWorld>.Singleton.LightPuzzleCell((byte)config.f_RelationJigsawID, (byte)config.f_PieceID, (uint errorcode, List<RewardItemElem> rewards) =>
            {
                if (errorcode == 0)
                {
                    ResetCell(cellIndex);
                    UI_ItemRewardWnd.Create(rewards, UIFlag.none);
                }
                else
                {
                    GameHelper.ShowErrorCodeWnd(errorcode);
                }
            });
        }

        /// <summary>
        /// 重置解锁状态
        /// </summary>
        private void ResetLockState()
        {
            // Only the puzzle whose ID equals ClientWorld's m_lockPuzzleID shows the locked flag;
            // every other puzzle shows the unlock button.
            bool isLock = PuzzleConfig.f_JigsawID == CSingleton<ClientWorld>.Singleton.m_lockPuzzleID;
            m_objLockedFlag.SetActive(isLock);
            m_btnUnlock.SetActive(!isLock);
        }

        private void ResetPuzzleTexture()
        {
            var config = PuzzleConfig;
            var textureName = config.f_JigsawRes;
            // A puzzle without a resource name throws here, after its name, model, cells and lock
            // state have already been refreshed.
            if (string.IsNullOrEmpty(textureName))
            {
                throw new ArgumentException("string.IsNullOrEmpty(textureName), puzzle id: " + config.f_JigsawID);
            }
            Texture2D cacheTex;
            if (m_dicTextures.TryGetValue(textureName, out cacheTex))
            {
                m_texturePuzzle.mainTexture = cacheTex;
            }
            else
            {
                var assetPuzzle = new MainImageAssetItem("Activity/Bg/", textureName, true);
                m_imageAssets.Add(assetPuzzle);
                // The wait indicator covers the load and is dismissed in the callback, where the
                // texture is both shown and cached under its name.
                UIMessageMgr.ShowMsgWait(true, "");
                assetPuzzle.Load(() =>
                {
                    UIMessageMgr.ShowMsgWait(false, "");
                    m_texturePuzzle.mainTexture = assetPuzzle.TexObject;
                    m_dicTextures[textureName] = assetPuzzle.TexObject;
                });
            }
        }
    }
}
