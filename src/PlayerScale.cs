/*
 * Sets a player's uniform scale. Male models stand 6 percent larger than female ones, and
 * animation playback uses scale 1 for both.
 */
using ClientData;
using NewPlayer;
using UnityEngine;

public class PlayerScale
{

    private Player player;
    private Sex_Type PlayerSex;
    public PlayerScale(Player player, Sex_Type sexType)
    {
        this.player = player;
        PlayerSex = sexType;
    }

    /// <summary>
    /// 这里设置玩家放大比例
    /// </summary>
    public void ResetModelScale()
    {
        // Does nothing when the player or its transform is missing.
        if(player != null && player.transform != null)
        {
            if(PlayerSex == Sex_Type.Male)
            {
                player.transform.localScale = Vector3.one * 1.06f;    
            }
            else
            {
                player.transform.localScale = Vector3.one;   
            } 
        }
    }

    /// <summary>
    /// 播放动作的玩家比例
    /// </summary>
    public void SetPlayAnimScale()
    {
        if(player != null && player.transform != null)
        {
           // Scale 1 is used regardless of sex.
           player.transform.localScale = Vector3.one;   
        }
    }
}
