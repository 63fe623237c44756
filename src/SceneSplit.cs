/*
 * Culls scene pieces by horizontal distance from the local player. Start flattens every descendant
 * of roots (inactive ones are excluded by GetComponentsInChildren's default) plus wholeCells into
 * one list, and picks a squared view radius from the device level. Update finds the player through
 * the room module, and once they are at least 2 units from the last checkpoint, it activates or
 * deactivates one quarter of the list per frame. After the fourth quarter, the checkpoint moves to
 * the current position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class SceneSplit : MonoBehaviour
{
    public List<Transform> roots;
    public List<Transform> wholeCells;
    public GameObject hideInLowPower;

    List<Transform> all = new List<Transform>();

    int showDistance = 40;
    private Room.RoomPlayer palyer = null;

    //分线隐藏
    private int startNode = 0;
    private int endNode = 0;
    private Vector3 lastPos;
    const int SplitHideStep = 4;
    int splitHideIndex = 0;

    /// <summary>
    /// This is compared with a squared distance, so the player must move 2 units.
    /// </summary>
    const int TriggerDistance = 4;

	void Start () {
        foreach(Transform root in roots)
        {
            foreach(Transform child in root.GetComponentsInChildren<Transform>())
            {
                if(child != root)
                {
                    all.Add(child);
                }
            }
        }
        all.AddRange(wholeCells);

        Device.SystemLevel.SysLevel level = Device.SystemLevel.Level();

        switch(level)
        {
            case Device.SystemLevel.SysLevel.Low:
                showDistance = 36;
                break;
            case Device.SystemLevel.SysLevel.Midding:
                showDistance = 46;
                break;
            case Device.SystemLevel.SysLevel.High:
                showDistance = 60;
                // hideInLowPower is only switched on for High; other levels leave its state as
                // authored.
                hideInLowPower.SetActive(true);
                break;
        }

        // The radius is squared to match V2SqrDistance, so 36 becomes 1296; levels outside the
        // switch keep 40, giving 1600.
        showDistance *= showDistance;
	}

    void Update()
    {
        try
        {
            #region 查找用户位置
            if (palyer == null)
            {
                // The do/while(false) only provides break, and the lookup repeats each frame until
                // the player is found.
                do
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo == null)
                    {
                        break;
                    }
                    palyer = Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
                    if (palyer == null)
                    {
                        break;
                    }
                } while (false);
            }
            if (palyer == null || palyer.player == null || palyer.player.gameObject == null)
            {
                return;
            }

            Vector3 playerPos = palyer.player.gameObject.transform.position;

            if (V2SqrDistance(playerPos, lastPos) < TriggerDistance)
            {
                return;
            }

            int startIndex = splitHideIndex%SplitHideStep;
            startNode = (all.Count / SplitHideStep) * startIndex;
            // With 10 entries the slices are [0,2), [2,4), [4,6) and [6,10), so the last slice
            // takes the remainder.
            endNode = (startIndex == (SplitHideStep - 1)) ? all.Count : (all.Count / SplitHideStep) * (startIndex + 1);
            ++splitHideIndex;
            if (startIndex == (SplitHideStep-1))
            {
                splitHideIndex = 0;
                lastPos = playerPos;
            }

            #endregion

            #region 隐藏
            for (int i = startNode; i < endNode; i++)
            {
                Transform t = all[i];
                // Unity's overloaded null comparison also treats destroyed pieces as null.
                if (t == null)
                {
                    continue;
                }
                if (V2SqrDistance(playerPos, t.position) < showDistance)
                {
                    t.gameObject.SetActive(true);
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            #endregion
        }
        catch (Exception e)
        {
            // Exceptions are logged with the object name, and the next frame tries again.
            Debug.LogError(string.Format("{0} , {1}", gameObject.name, e));
        }

    }

    /// <summary>
    /// Height is ignored, so pieces above or below count by ground distance only.
    /// </summary>
    float V2SqrDistance(Vector3 v1, Vector3 v2)
    {
        float dis = v1.x - v2.x;
        float dis2 = v1.z - v2.z;
        return (dis * dis + dis2 * dis2);
    }

}
