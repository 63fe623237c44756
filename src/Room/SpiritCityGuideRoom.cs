/*
 * Turns the spirit city room into a guided version for the local player alone: other players are
 * filtered out, the normal spirit list is replaced by a single spirit built from game config, and
 * spirit point updates are handled by empty overrides. Once characters load, the player is placed
 * beside that spirit's spawn point; once the rest loads, the spirit is spawned with a collider and
 * a range-idle state. ClickSpirit opens the sports window for the guide spirit and destroys every
 * loaded spirit.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace Room
{
    public class SpiritCityGuideRoom : SpiritCityRoom
    {
        public static ushort SpiritPoint = 30;
        public SpiritCityGuideRoom() : base(eRoomModel.Guide_SpiritCity) { }
        protected override List<ClientData.RoomPlayerData> GetAllRoomPlayers()
        {
            List<RoomPlayerData> playerList = base.GetAllRoomPlayers();
            List<RoomPlayerData> dataList = new List<RoomPlayerData>();
            if (playerList != null)
            {
                for (int i = 0; i < playerList.Count; i++)
                {
                    // Keeps only entries for the local role, so a null or empty base list yields
                    // an empty list.
                    if (playerList[i] != null && playerList[i].roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                        dataList.Add(playerList[i]);
                }
            }
            return dataList;
        }
        protected override Dictionary<byte, List<ClientData.ClientSpiritRefreshPoint>> GetRoomSpirits()
        {
            // Returns an empty dictionary; the guide spirit comes from GetGuideRoomSpirits
            // instead.
            var roomSpiritList = new Dictionary<byte, List<ClientData.ClientSpiritRefreshPoint>>();

            return roomSpiritList;
        }

        protected Dictionary<byte, List<ClientData.ClientSpiritRefreshPoint>> GetGuideRoomSpirits()
        {
            var roomSpiritList = new Dictionary<byte, List<ClientData.ClientSpiritRefreshPoint>>();
            List<ClientData.ClientSpiritRefreshPoint> pointsList = new List<ClientData.ClientSpiritRefreshPoint>();
            // One point in area 1 at SpiritPoint 30, with the spirit ID taken from game config;
            // LoadOtherComplete reads it back as entry [1][0].
            ClientData.ClientSpiritRefreshPoint test = new ClientData.ClientSpiritRefreshPoint()
            {
                SpiritID = Config_t_game_config.Singleton.SpiritCityGuide_SpiritID,
                area = 1,
                Point = SpiritPoint,
                IsFighting = false,
                CatchType = ClientData.eSpiritCatchType.SportsMeeting
            };
            pointsList.Add(test);
            roomSpiritList[1] = pointsList;
            return roomSpiritList;
        }

        protected override void OnNewPointList(Dictionary<byte, List<ushort>> listNewPoint)
        {

        }

        protected override void OnRemoveOneSprite(int _area, int point)
        {

        }

        protected override void LoadCharacterComplete()
        {
            base.LoadCharacterComplete();
            if (IsLoadCharacterComplete)
            {
                if (LocalPlayer != null && LocalPlayer.player != null)
                {
                    // Uses the same spawn transform as the spirit, then shifts one unit along
                    // world x and faces -z; ResetPos is called on the vehicle only after the
                    // player has moved.
                    LocalPlayer.player.transform.position = spiritAreaPos[1][SpiritPoint].position;
                    LocalPlayer.player.transform.position += new Vector3(1, 0f);
                    LocalPlayer.player.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
                    if (LocalPlayer.player.CurrentVehicle != null)
                        LocalPlayer.player.CurrentVehicle.ResetPos();
                }
            }
        }

        protected override void OnClickSpiritInScene(GameObject obj) { }

        public void ClickSpirit()
        {
            Modules.UI.UI_SpiritSportsWnd.Create(true, Config_t_game_config.Singleton.SpiritCityGuide_SpiritID);
            if (roomSpiritList != null)
            {
                // Destroys each loaded spirit and clears the list, so no spirit is left in the
                // scene.
                for (int i = 0; i < roomSpiritList.Count; i++)
                {
                    RoomSpirit spirit = roomSpiritList[i];
                    if (spirit != null)
                        spirit.Destroy();
                }
                roomSpiritList.Clear();
            }
        }


        protected override void LoadOtherComplete()
        {
            base.LoadOtherComplete();
            if (!IsLoadOtherComplete)
                return;

            var spiritPointList = GetGuideRoomSpirits();
            // GetGuideRoomSpirits always fills key 1 with one point, so entry [1][0] below is
            // present.
            if (spiritPointList == null || spiritPointList.Count < 1)
                return;
            ClientData.ClientSpiritRefreshPoint spiritPoint = spiritPointList[1][0];
            if (spiritPoint == null)
            {
                return;
            }
            RoomSpirit sprite = new RoomSpirit(spiritPoint.SpiritID, spiritAreaPos[spiritPoint.area][SpiritPoint], spiritPoint.Point, spiritPoint.area);

            // The setup below runs only after the model has loaded, because it attaches to
            // SpiritObject.
            sprite.BeginLoad(() =>
            {
                if (roomSpiritList != null)
                {
                    roomSpiritList.Add(sprite);
                }
                GameObject hintObject = NGUITools.AddChild(sprite.SpiritObject);
                hintObject.layer = Common.GameLayer.NPC;
                // Named after the point number, 30 here, and placed on the NPC layer.
                hintObject.name = sprite.Point.ToString();
                CapsuleCollider bodyCollider = hintObject.AddComponent<CapsuleCollider>();
                bodyCollider.height = sprite.ConfigData.f_SpiritModeHeight;
                bodyCollider.radius = 0.25f;
                // Centering at half the height puts the capsule's base at the model's feet: a
                // height of 1.6 gives a center of 0.8.
                bodyCollider.center = new Vector3(0, bodyCollider.height * 0.5f, 0);
                // A range-idle state from RoomSpiritStateFactory's pool drives the spirit from
                // here on.
                RoomSpiritRangeIdleState state = RoomSpiritStateFactory.GetRangeIdleState();
                sprite.spiritStateCtrl.ChangeState(state);
                sprite.LoadShadow();
            });
        }

        protected override bool PlayEnterRoomAction(RoomPlayer player)
        {
            // Returns false for every player.
            return false;
        }


        public override void Dispose()
        {

            base.Dispose();
        }
    }
}
