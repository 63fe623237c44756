/*
 * Shows a love-letter icon and the number of held letters while this object is enabled. The check
 * runs on enable and whenever the CheckLoveLetter message is broadcast. The icon is visible only
 * when letters exist and ClientSetting.GetLoveLetter returns true. Clicking the icon opens the
 * letter-receiving screen.
 */
using Common.Messenger;
using ClientData;
using Modules.UI;
using JallaRa.Network.Utility;
using UnityEngine;


public class UI_LoveLetterListener : MonoBehaviour
{
    [SerializeField] private GameObject m_icon;
    [SerializeField] private UILabel m_labelCount;

    private void Start()
    {
        UIEventListener.Get(m_icon).onClick = OnClickLoveLetter;
    }

    private void OnEnable()
    {
        CheckLoveLetter();
        // Subscribed on enable and removed on disable, so a disabled listener ignores the message.
        Messenger.AddListener(ClientCouple.CheckLoveLetter, CheckLoveLetter);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(ClientCouple.CheckLoveLetter, CheckLoveLetter);
    }

    private void CheckLoveLetter()
    {
        //没有未查看的情书
        bool haveUnwatchLetter = CSingleton<ClientCouple>.Singleton.LoveLetters.Count > 0 &&
                                 CSingleton<ClientSetting>.Singleton.GetLoveLetter();
        m_icon.SetActive(haveUnwatchLetter);
        m_labelCount.text = CSingleton<ClientCouple>.Singleton.LoveLetters.Count.ToString();
        
        // Broadcast after every check so the activity position refreshes whenever the icon's
        // visibility may have changed.
        Messenger.Broadcast(UI_WorldChat_Ctrl.Str_RefreshActivityPos);
    }

    private void OnClickLoveLetter(GameObject go)
    {
        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_receive_love_letter, UIFlag.ui_world, false);
    }
}
