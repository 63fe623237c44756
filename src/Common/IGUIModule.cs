/*
 * Declares what the UI module exposes: long-lived controllers read through properties, and pairs
 * of calls that create or show a UI model and later destroy it. Models come back through callbacks
 * or onLoaded delegates rather than return values, so a caller has nothing to use until that
 * delegate runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using NewPlayer;
using Modules.UI;

namespace Common
{
    /// <summary>
    /// The UI module as other code reaches it through AppInterface.GUIModule: the UI models
    /// (players, spirits, bosses) and the UI-side controllers it owns.
    /// </summary>
    public interface IGUIModule : IModule
    {
        BillboardUIManager BillboardUI { get; }
        FashionBattleController FashionBattleCtrl { get; }
        UIPlayerManager PlayerManager { get; }
        RankController RankCtrl { get; }
        WishingWellController WishingWellCtrl { get; }
        WorldMapController WorldMapCtrl { get; }
        LoveTreeController loveTreeCtrl { get; }

        /// <summary>
        /// Each Create call hands the new model to callback, and the matching Destroy call takes a
        /// number, not the model object.
        /// </summary>
        void CreateUISacrificeBoss(uint bossId, Action<UISacrificeBoss> callback);
        void CreateUISpirit(uint spiritID, Action<UISpirit> callback);
        void CreateUISpirit(uint spiritID, string assestName, int cameraFieldOfView, Action<UISpirit> callback);
        void DestroyIdolStageCtrl();
        void DestroyLoveTree();
        void DestroyRankCtrl();
        void DestroyUISacrificeBoss(uint number);
        void DestroyUISpirit(uint number);
        void DestroyWishingWell();
        void DestroyWorldMap();
        IdolStageController GetIdolStageCtrl();
        Vector3 GetThroneChairScreenPos(int index);
        GameObject GetUIModelLight(float intensity = 0.75f);
        void IdolStageCtrlStart(ParamIdolStage param);
        void RemoveDisConnetListener();
        /// <summary>
        /// These return an IEnumerator, so the caller runs them, for example with StartCoroutine,
        /// and gets the models through onLoaded. Player equips are ClientItemData lists, while baby
        /// equips are uint lists.
        /// </summary>
        IEnumerator ShowCoupleAndBabyModels(uint modelID, List<ClientItemData> equips, uint coupleModelID, List<ClientItemData> coupleEquips, uint baby1ModelID, List<uint> baby1Equips, uint baby2ModelID, List<uint> baby2Equips, Action<UIPlayer, UIPlayer, Baby.Baby, Baby.Baby> onLoaded);
        IEnumerator ShowCoupleModels(uint modelID, List<ClientItemData> equips, uint coupleModelID, List<ClientItemData> coupleEquips, Action<UIPlayer, UIPlayer> onLoaded);
        void ShowUIFishing(string fishName, uint fishID, Action<UIFishing> callback);
        void ShowUIFurnitureModel(string assetName, bool isModelRes, Room.FurnitureType furnitureType, Quaternion rotation, Action<UIModel> callback);
        void ShowUIModel(string assetName, Quaternion modelRot, Action<UIModel> callback);
        /// <summary>
        /// Only modelID, costumes and callback are required. The optional parameters default to no
        /// leading spirit and no spirit skill, with the enter animation and the action turned on.
        /// </summary>
        void ShowUIPlayer(uint modelID, List<ClientItemData> costumes, Action<UIPlayer> callback, ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill = false, bool isPlayEnterAnim = true, bool isShowAction = true);
    }
}
