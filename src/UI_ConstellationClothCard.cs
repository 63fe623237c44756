/*
 * A flippable card for one constellation outfit tier. Its front and back are child objects toggled
 * by ShowTheSide, and a click plays a rotate animation, then swaps sides 0.3 seconds later. Init
 * picks the tier tag from the index. Reset fills a pooled grid of recipe buttons, sets the title
 * from the player's current star sign and can bind a character preview.
 */
using System.Collections.Generic;
using Modules.UI;
using UnityEngine;

public class UI_ConstellationClothCard : UI_BaseWidget {
    [SerializeField]
    private UIAnimation.Actions.ActionRunner    m_animRotate;
	[SerializeField]
    private UISprite                            m_spriteTag;
    [SerializeField]
    private UI_ConstellationClothButton         m_clothButton;
    [SerializeField]
    private UIGrid                              m_gridClothesParent;
    [SerializeField]
    private UILabel                             m_labelTitle;
    [SerializeField]
    private GameObject                          m_objFront;
    [SerializeField]
    private GameObject                          m_objBack;
    [SerializeField]
    private UICharacterTextureCtrl                   m_chaTexCtrl;

    int m_index;
    List<Item_t_star_synthetise> m_config;

    List<UI_ConstellationClothButton> m_buttons = new List<UI_ConstellationClothButton>();

    void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnClickSelf;
        ShowTheSide(true);
	}

	void OnClickSelf(GameObject go)
	{
	    m_animRotate.Run();
	    Invoke("SwitchFrontAndBack", 0.3f);
	}

    void SwitchFrontAndBack()
    {
        // Flips relative to m_frontShowing, which starts true and is updated by ShowTheSide.
        ShowTheSide(!m_frontShowing);
    }

    void ShowTheSide(bool front)
    {
        m_objFront.SetActive(front);
        m_objBack.SetActive(!front);
        m_frontShowing = front;
    }

    public void Init(int index)
    {
        m_index = index;
        string tagSpriteName;
        // Only indices 0, 1 and 2 have a tag sprite; any other index throws.
        switch (index)
        {
            case 0:
                tagSpriteName = "chu";
                break;
            case 1:
                tagSpriteName = "huan";
                break;
            case 2:
                tagSpriteName = "sheng";
                break;
            default:
                throw new System.InvalidOperationException();
        }
        m_spriteTag.spriteName = tagSpriteName;
    }

	public void Reset(List<Item_t_star_synthetise> config, NewPlayer.UIPlayer uiCharacter)
	{
		m_config = config;
        // Buttons are pooled: existing ones are reused in order and extra ones are cloned under
        // the grid. For example, 4 configs with 3 buttons clones one more; with 5 buttons, the
        // fifth is hidden.
        for (int i = 0; i < config.Count; ++i)
        {
            UI_ConstellationClothButton button;
            if (i < m_buttons.Count)
            {
                button = m_buttons[i];
            }
            else
            {
                button = m_clothButton.Instantiate<UI_ConstellationClothButton>(m_gridClothesParent.transform);
                m_buttons.Add(button);
            }
            button.Reset(config[i]);
            button.Show = true;
        }

        for (int i = config.Count; i < m_buttons.Count; ++i)
        {
            m_buttons[i].Show = false;
        }

	    // Lays out the grid again after the buttons change.
	    m_gridClothesParent.Reposition();

        uint currStarSignID = JallaRa.Network.Utility.CSingleton<ClientData.ClientStarSign>.Singleton.CurrStarSignID;
        var starSignConfig = Config_t_star_sign.Singleton.GetConfig(currStarSignID);
	    m_labelTitle.text = string.Format(Localization.Get("{0}套装"), starSignConfig.f_StarSignName);

        // The preview is optional. When one is given, the model plays its pose and a role camera
        // is sized to the preview texture before binding.
        if (uiCharacter != null)
        {
            uiCharacter.model.PlayCommonAnim("tujian_jinsenianhua");
            uiCharacter.CreateRoleCamera(m_chaTexCtrl.ui_Tx.width, m_chaTexCtrl.ui_Tx.height);
            m_chaTexCtrl.TargetPlayer = uiCharacter;
        }
    }

    bool m_frontShowing = true;
}
