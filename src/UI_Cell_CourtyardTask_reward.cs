/*
 * Holds the icon and count label of one reward slot.
 */
using UnityEngine;

public class UI_Cell_CourtyardTask_reward : MonoBehaviour
{
    public UITextureEx icon;
    public UILabel rewardAmount;
}
