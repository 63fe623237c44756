/*
 * Runs a card-matching mini-game on an 8-by-3 grid. Start builds one card per cell from the layout
 * held in the shared dream-island client data, picking each card's icon by index into the
 * configured icon list. Local clicks and server-opened cards both go through OnClickItem, which
 * keeps the first pick and compares it with the second. A matching pair is removed from the grid
 * and the icon groups and destroyed half a second later, while a mismatch resets both picks. The
 * hint button checks currency, asks the server for a tip, and highlights another card of the first
 * pick's icon.
 */
using System.Collections.Generic;
using Common;
using Modules.UI;
using UnityEngine; using Room;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine.SceneManagement;

public class UI_DILandConheartGame : MonoBehaviour
{
    [SerializeField] private Transform Root;
    [SerializeField] private GameObject m_BtnHint;
    [SerializeField] private UILabel m_HintCount;
    [SerializeField] private Transform LinkPrefab;
    /// <summary>
    /// Item id and count charged per hint, read from the game-link config for entry 101.
    /// </summary>
    ClientData.ClientItemData priceOfTip;

    /// <summary>
    /// Row is the x index and Column the y index; FormatPosition spreads x across by width and y
    /// downward by height.
    /// </summary>
    int   Row = 8;
    int   Column = 3;
    int   LinkSpriteWidth = 92;
    int   LinkSpriteHeigh = 130;
    private LinkItem startElement;
    private LinkItem endElement;
    private LinkItem[,] allLink;
    /// <summary>
    /// Cards grouped by icon name. Hints use it to find another card with the same icon, and
    /// DoClear removes matched cards from it.
    /// </summary>
    Dictionary<string, List<LinkItem>> dicLinkCell = new Dictionary<string, List<LinkItem>>();
    List<string> iconsName = new List<string>();
    public System.Action ResetAllCell;

    /// <summary>
    /// Hints received so far; once it reaches limitTimes the hint button is hidden.
    /// </summary>
    int hintTimes;
    /// <summary>
    /// Cards still on the board: counted up in CreateLinkItem and lowered by two for each matched
    /// pair.
    /// </summary>
    uint sumCount;
    public uint SumCount { get { return sumCount; } }
    private uint limitTimes;
    uint priceCount;

    DreamIsLandRoom room;

    /// <summary>
    /// Sets the click handler as the shared ClickLinkItem delegate and subscribes to the open and
    /// tip replies. It then reads icons, hint price and hint limit for config entry 101. This must
    /// happen before Start, which relies on iconsName and allLink.
    /// </summary>
    private void Awake()
    {
        allLink = new LinkItem[8, 3];
        UIEventListener.Get(m_BtnHint).onClick = OnClickHint;

        CSingleton<ClientData.ClientDreamIsLand>.Singleton.ClickLinkItem = OnClickItem;
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.LinkOpenRes += OnLinkOpenRes;
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.LinkTipRes += OnLinkHelpRes;

        iconsName = Config_t_partyisland_gamelink.Singleton.GetGameIconsName(101u);
        priceOfTip = Config_t_partyisland_gamelink.Singleton.GetPriceOfTips(101u);
        limitTimes = Config_t_partyisland_gamelink.Singleton.GetlimitTimes(101u);
        priceCount = priceOfTip.Count;

        m_HintCount.text = priceCount.ToString();

        room = AppInterface.RoomModule.GetRoom() as DreamIsLandRoom;
    }

    private void OnDestroy()
    {
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.LinkOpenRes -= OnLinkOpenRes;
        CSingleton<ClientData.ClientDreamIsLand>.Singleton.LinkTipRes -= OnLinkHelpRes;
    }

    /// <summary>
    /// Each layout value is an index into iconsName: a layout value of 2 at [0,0] gives the card at
    /// x 0, y 0 the third icon name.
    /// </summary>
    void Start()
    {
        int[,] allLinkTemp = CSingleton<ClientData.ClientDreamIsLand>.Singleton.allLink;
        for (int x = 0; x < Row; x++)
        {
            for (int y = 0; y < Column; y++)
            {
                allLink[x, y] = CreateLinkItem(iconsName[allLinkTemp[x, y]], x, y);
            }
        }
    }

    /// <summary>
    /// Instantiates a card under Root, initialises it with its grid coordinates and icon, adds it
    /// to its icon group and counts it in sumCount.
    /// </summary>
    LinkItem CreateLinkItem(string type, int x, int y)
    {
        sumCount++;
        Transform link = Instantiate(LinkPrefab, Root);
        link.localPosition = FormatPosition(x, y);
        link.gameObject.SetActive(true);
        link.localScale = Vector3.one;
        link.GetComponent<LinkItem>().Init(x, y, type);
        if (!dicLinkCell.ContainsKey(type))
        {
            dicLinkCell.Add(type, new List<LinkItem>());
        }
        dicLinkCell[type].Add(link.GetComponent<LinkItem>());
        return link.GetComponent<LinkItem>();

    }

    /// <summary>
    /// For example, x 2 and y 1 give the local position (184, -130, 0).
    /// </summary>
    Vector3 FormatPosition(int x, int y)
    {
        return new Vector3(x * LinkSpriteWidth, -y * LinkSpriteHeigh, 0);
    }

    /// <summary>
    /// Converts the server's flat index to grid coordinates as x = index % 8 and y = index / 8, so
    /// index 13 gives x 5, y 1. The card is opened and then fed into the same pick logic as a local
    /// click.
    /// </summary>
    private void OnLinkOpenRes(int index)
    {
        allLink[index % 8, index / 8].OpenCard(true);
        OnClickItem(allLink[index % 8, index / 8]);
        Debug.Log(string.Format("index={0}; 翻开卡牌：{1},{2}", index, index % 8, index / 8));
    }

    /// <summary>
    /// Does nothing while clicks are locked. After the currency check passes, a tip is requested
    /// only when exactly one card has been picked; otherwise the player is told to choose a card.
    /// </summary>
    private void OnClickHint(GameObject btn)
    {
        Debug.Log("hintTimes: " + hintTimes);
        if (!CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick)
        {
            return;
        }
        if (ChickCoin())
        {
            if (startElement && !endElement)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendMsgDreamIsLandLinkTip();
            }else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请选择一张卡牌"), null, null);
            }
        }
        

    }

    /// <summary>
    /// Counts the hint before using it, so a limit of 3 hides the button after the third reply. It
    /// then highlights the first card in the start pick's icon group that isn't the start pick
    /// itself, so startElement must still be set when the reply arrives.
    /// </summary>
    private void OnLinkHelpRes()
    {
        if (++hintTimes >= limitTimes)
        {
            m_BtnHint.SetActive(false);
        }
        for(int b=0;b< dicLinkCell[startElement.TypeName].Count; b++)
        {
            if(startElement == dicLinkCell[startElement.TypeName][b])
            {
                continue;
            }else
            {
                dicLinkCell[startElement.TypeName][b].HelpAlpha();
                return;
            }
        }
    }

    /// <summary>
    /// Checks that the hint price item is a known currency type and has an item config, then
    /// compares the player's gold or gem balance with priceCount. Any other currency type leaves
    /// the balance at 0, so a positive price fails. When the balance is short, a dialog offers to
    /// open the gold purchase window.
    /// </summary>
    bool ChickCoin()
    {
        Item_t_item config = Config_t_item.Singleton.GetConfig(priceOfTip.ItemID);
        var type = Config_t_consume.Singleton.GetConsumeItemType(priceOfTip.ItemID);
        if (type == Config_t_consume.eConsumeItemType.None)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get(string.Format("货币类型不存在{0}", priceOfTip.ItemID)));
            return false;
        }
        if (config == null)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
            return false;
        }
        uint curCoin = 0;
        switch (type)
        {
            case Config_t_consume.eConsumeItemType.Gold:
                curCoin = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.GoldCount;
                break;
            case Config_t_consume.eConsumeItemType.Gem:
                curCoin = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.GemCount;
                break;
        }
        if (curCoin < priceCount)
        {
            string itemName = config.f_Name;
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("CoinDontEnough"), itemName), () =>
            {
                Modules.UI.UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Gold);
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// The first pick is only stored. A second pick becomes endElement and is compared at once. In
    /// single-player mode, input stays locked until the comparison resets or the delayed removal
    /// finishes.
    /// </summary>
    private void OnClickItem(LinkItem item)
    {
        room.PlayEffectAudio(room.GetAudioName(5));
        if (startElement)
        {
            if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.isSingle)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick = false;
            }
            endElement = item;
            ChickSame();
        }else
        {
            startElement = item;
            return;
        }
    }

    /// <summary>
    /// A matching pair is cleared, and if it was the last pair LinkFinish is raised with a count of
    /// 0. On a mismatch both cards return to normal scale and both picks are cleared, so the next
    /// click starts a new pair.
    /// </summary>
    private void ChickSame()
    {
        if (isTypeSame(startElement, endElement))
        {
            if (!startElement || !endElement)
            {
                return;
            }
            DoClear();
            Debug.Log(string.Format("当前剩余牌数{0}", sumCount));
            if (sumCount == 0)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.LinkFinish?.Invoke(sumCount);
            }
        }
        else
        {
            startElement.NormalScale();
            endElement.NormalScale();
            Debug.Log("两者不相同，直接返回");
            startElement = endElement = null;
            if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.isSingle)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick = true;
            }
        }

    }    

    /// <summary>
    /// Removes the pair from the grid and the icon groups right away and lowers sumCount by two.
    /// Destroying the card objects and clearing the picks is left to the coroutine.
    /// </summary>
    void DoClear()
    {
        room.PlayEffectAudio(room.GetAudioName(6));
        allLink[startElement.X, startElement.Y] = null;
        allLink[endElement.X, endElement.Y] = null;
        dicLinkCell[startElement.TypeName].Remove(startElement);
        dicLinkCell[endElement.TypeName].Remove(endElement);
        StartCoroutine(DestoryItem());
        sumCount -= 2;
    }

   /// <summary>
   /// Copies the picks into locals and clears the fields before waiting, so picks made during the
   /// 0.5-second delay don't change which cards get destroyed.
   /// </summary>
   System.Collections.IEnumerator DestoryItem()
    {
        LinkItem temp = startElement;
        LinkItem sTemp = endElement;
        startElement = endElement = null;
        yield return new WaitForSeconds(0.5f);
        temp.DestortCell();
        sTemp.DestortCell();

        if (CSingleton<ClientData.ClientDreamIsLand>.Singleton.isSingle)
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.CanClick = true;
        }
    }

    void ClearAllItem()
    {
        for (int i = 0; i < Row+2; i++)
        {
            for (int j = 0; j < Column+2; j++)
            {
                Destroy(allLink[i, j].gameObject);
            }
        }
    }

    /// <summary>
    /// Returns false when either card is missing or both are the same object, so clicking an
    /// already picked card again never counts as a pair. Otherwise it compares icon names.
    /// </summary>
    private bool isTypeSame(LinkItem start, LinkItem end)
    {
        if (!start || !end)
        {
            return false;
        }
        if(start == end)
        {
            return false;
        }
        return start.TypeName == end.TypeName ? true : false; 
    }
}
