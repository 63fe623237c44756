/*
 * Shows a chat bubble as a sprite (m_chatBg) over a lower layer (m_combination), which is filled
 * either with a loaded texture or with an instantiated effect prefab. Init looks up each
 * dictionary id in the beautify card config and passes every hit to SetDecorate, which reacts only
 * to the CardMerge setting and forwards to SetCombination. SetCombination remembers the loaded
 * name. Before loading the new resource asynchronously, it releases the earlier texture asset,
 * effect instance and effect asset. SetChat and SetDefaultChat swap the bubble sprite, and
 * OnDestroy releases the texture and effect assets.
 */
using UnityEngine;
using System.Collections.Generic;

using ClientData;
using Common;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// 气泡的聊天容器
    /// </summary>
    public class UI_BeautifyCardNewCtrl : MonoBehaviour
    {
        //气泡
        [SerializeField]
        UISprite m_chatBg;
        //底,意义不明
        [SerializeField]
        UITexture m_combination;

        /// <summary>
        /// Last sprite name given to SetChat, so a repeated name is skipped. HideChat does not
        /// reset it, so after HideChat the same name leaves the bubble hidden, and only a different
        /// name shows it again.
        /// </summary>
        string m_chatName;

        //底
        MainImageAssetItem m_combinationAsset;
        //本版是特效
        Common.EffectAssetItem combinationEffectAsset;
        /// <summary>
        /// Scene instance cloned from the effect asset's prefab. It is destroyed on its own, before
        /// the asset that supplied it.
        /// </summary>
        GameObject combinationEffectObj;

        /// <summary>
        /// Name of the loaded combination, or null after an empty name, so the next non-empty name
        /// always reloads.
        /// </summary>
        string m_combinationName;

        static string effectPath = "UI/BeautifulCard/";
        static string m_CombinationPath = "Beautify/combination";

        /// <summary>
        ///  初始化气泡组成
        /// </summary>
        public void Init(Dictionary<EBeautifySetting, ushort> dic, bool isShowChat)
        {
            //气泡装扮组成，头像装扮不需要，不在这里用
            foreach (KeyValuePair<EBeautifySetting, ushort> pair in dic)
            {
                //的过配置表，
                Item_t_beautify_card config = Config_t_beautify_card.Singleton.GetConfig(pair.Value);
                // Ids without a config entry are skipped.
                if (config != null)
                {
                    SetDecorate(pair.Key, config);
                }
            }
            // Passing true does not show the bubble; it becomes visible through SetChat.
            if (isShowChat == false)
                m_chatBg.cachedGameObject.SetActive(false);
        }

        string tempName;
        /// <summary>
        /// 设置气泡组成
        /// </summary>
        /// <param name="type"></param>
        /// <param name="config"></param>
        public void SetDecorate(EBeautifySetting type, Item_t_beautify_card config)
        {
            //于气泡且为图片，用图片，
            //于是底, 如果有特效，就用特效，否则用图片
            //其他情况，不处理

            //效名的优先级
            tempName = config.f_Resource;
            // f_Resource wins, and f_Effect is used, as an effect, only when f_Resource is empty.
            // For example, resource "" and effect "fx1" give SetCombination("fx1", true).
            bool isEffect = false;
            if (string.IsNullOrEmpty(tempName))
            {
                tempName = config.f_Effect;
                isEffect = true;
            }
            // Only CardMerge changes this control; other settings return without effect.
            if (type == EBeautifySetting.CardMerge)
            {
                //的效果，
                SetCombination(tempName, isEffect);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 移除气泡组成
        /// </summary>
        /// <param name="type"></param>
        public void RemoveDecorate(EBeautifySetting type)
        {
            // The empty name hides the layer but keeps its loaded assets until another name is set
            // or the object is destroyed.
            if (type == EBeautifySetting.CardMerge)
            {
                //的效果
                SetCombination("", false);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 设置聊天背景
        /// </summary>
        public void SetDefaultChat()
        {
            //为没穿的气泡的时候，要显示一个默认的基础气泡
            SetChat("cb_default");
        }
        public void SetChat(string name)
        {
            if (m_chatName != name)
            {
                m_chatName = name;
                m_chatBg.cachedGameObject.SetActive(true);
                m_chatBg.spriteName = name;
            }
        }

        //设置底
        public void SetCombination(string name, bool isUseEffect)
        {
            // Empty name: hide the layer and forget the name, without releasing any assets.
            if (string.IsNullOrEmpty(name))
            {
                m_combination.cachedGameObject.SetActive(false);
                m_combinationName = null;
                return;
            }


            // A name equal to the loaded one does nothing, so repeated calls do not reload.
            if (m_combinationName != name)
            {
                // Release the previous texture, then the effect instance, then the effect asset;
                // the instance goes before the asset it was cloned from.
                if (m_combinationAsset != null)
                {
                    m_combinationAsset.Destroy();
                    m_combinationAsset = null;
                }
                if (combinationEffectObj != null)
                {
                    //然之前有加载过带特效的容器特效
                    Destroy(combinationEffectObj);
                    combinationEffectObj = null;
                }

                if (combinationEffectAsset != null)
                {
                    //然之前有加载过带特效的容器资源
                    combinationEffectAsset.Destroy();
                    combinationEffectAsset = null;
                }

                // Reactivate, since an earlier empty name may have hidden the layer.
                m_combination.cachedGameObject.SetActive(true);
                //有效的装扮
                if (isUseEffect)
                {
                    //用ffect
                    combinationEffectAsset = new Common.EffectAssetItem(effectPath, name);
                    combinationEffectAsset.Load(() =>
                    {
                        //在特效的,拆分出来管理
                        combinationEffectObj = NGUITools.AddChild(m_combination.cachedGameObject, combinationEffectAsset.Prefab as GameObject);
                        combinationEffectObj.AddComponent<UIParticlesEffectAutoSort>();
                        //的纹理要铺满
                        UITexture texture = combinationEffectObj.GetComponent<UITexture>();
                        if (texture != null)
                            texture.SetAnchor(m_combination.cachedGameObject, 0, 0, 0, 0);
                    });
                }
                else
                {
                    m_combinationAsset = new MainImageAssetItem(m_CombinationPath, name);
                    m_combinationAsset.Load(() =>
                    {
                        m_combination.mainTexture = m_combinationAsset.TexObject;
                    });
                }
                // Recorded right away, before loading ends, so a second call with the same name
                // during loading starts no new load.
                m_combinationName = name;
            }
        }

        /// <summary>
        /// 隐藏气泡 内容, 头和底都隐藏
        /// </summary>
        public void HideChat()
        {
            m_chatBg.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Releases the texture and effect assets still held when the control goes away.
        /// </summary>
        void OnDestroy()
        {
            if (m_combinationAsset != null)
            {
                m_combinationAsset.Destroy();
                m_combinationAsset = null;
            }

            if (combinationEffectAsset != null)
            {
                //然之前有加载过带特效的容器资源
                combinationEffectAsset.Destroy();
                combinationEffectAsset = null;
            }
        }

    }

}
