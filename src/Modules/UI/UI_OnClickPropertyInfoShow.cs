/*
 * Shows a press-and-hold tip for a spirit property on the object this component sits on. Start
 * makes sure the object has a box collider, starts loading the tip prefab and hooks the press
 * event. Pressing instantiates the tip once as a child, writes the tip text into its first child
 * label and shows it; releasing hides it again. The text comes from the spirit attribute config
 * row whose ID equals the numeric value of selfProperty, which SetPropertyType can set from a
 * spirit's element.
 */
using Common;
using ClientData;
using System;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_OnClickPropertyInfoShow : MonoBehaviour
    {
        /// <summary>
        /// Numeric values double as attribute IDs in the spirit attribute config, so renumbering a
        /// member changes which tip row it shows.
        /// </summary>
        public enum ePropertyType
        {
            none = 0,
            attack = 1,//攻击
            hp = 2,// 血量
            mp = 3,//精准
            attackspeed = 4,//攻速
            crit = 5,//暴击率
            critvalue = 6,//暴击效果
            sen = 7,//木
            shui = 8,//水
            mo = 9,//魔
            huan = 10,//幻
            kong = 11,//空
            cd = 12,//冷却
            starpower = 13,//星力获得速度
        }


        public ePropertyType selfProperty;
        /// <summary>
        /// Used only when Start has to add a collider: the Vector2 becomes the collider size with a
        /// z of 0, and the float below becomes its x center offset.
        /// </summary>
        public Vector2 boxColliderSize;
        public float boxClooiderCenter;
        public float TipCellPos_X;
        public float TipCellPos_Y;

        private NGUIAssetItem asset;
        private GameObject ObjPre;
        private GameObject clone;

        void Start()
        {
            InitBoxCollider();
            LoadAsset();
            UIEventListener.Get(this.gameObject).onPress = OnClickSelf;

        }

        void InitBoxCollider()
        {
            var boxcollider = this.gameObject.GetComponent<BoxCollider>();
            // An existing collider is kept as it is, so the size and center fields then have no
            // effect.
            if (!boxcollider)
            {
                var box = gameObject.AddComponent<BoxCollider>();
                box.size = boxColliderSize;
                box.center = new Vector3(boxClooiderCenter, 0, 0);
            }

        }

        void LoadAsset()
        {
            if (this.asset == null)
            {
                this.asset = new NGUIAssetItem("ui_spirit_new", "Tip_Trainer_PropertyClick");
                // The prefab reference is set only when the load callback runs; until then a press
                // does nothing.
                this.asset.Load(delegate
                {
                    ObjPre = this.asset.Prefab as GameObject;
                });
            }
        }

        void OnClickSelf(GameObject go, Boolean isDown)
        {
            if (isDown)
            {
                if (this.clone == null)
                {
                    if (this.ObjPre != null)
                    {
                        // The tip is created once and reused on later presses, placed at the
                        // TipCellPos offset from this object.
                        clone = NGUITools.AddChild(this.gameObject, this.ObjPre);
                        this.clone.transform.localPosition = new Vector3(TipCellPos_X, TipCellPos_Y, 0);
                    }
                    else
                    {
                        return;
                    }
                }
                this.clone.SetActive(true);
                // The tip prefab must keep its label as child 0.
                var lable = this.clone.transform.GetChild(0).GetComponent<UILabel>();
                lable.text = this.GetTipStr();
            }
            else
            {
                if (this.clone != null)
                {
                    this.clone.SetActive(false);
                }
            }
        }

        string GetTipStr()
        {
            var configID = (uint)this.selfProperty;
            // Linear search of the config array; for example, sen (7) shows the tip of the row
            // with attribute ID 7, and no match gives an empty label.
            Item_t_spirit_attribute config = Config_t_spirit_attribute.Singleton.Array.FirstOrDefault((Item_t_spirit_attribute x) => x.f_AttributeID == configID);
            if (config != null)
            {
                return config.f_AttributeTips;
            }
            return "";
        }

        public void SetPropertyType(ClientSpiritData data)
        {
            switch (data.SpiritAttribute)
            {
                case eSpiritAttribute.None:
                    selfProperty = ePropertyType.none;
                    break;
                case eSpiritAttribute.Forest:
                    selfProperty = ePropertyType.sen;
                    break;
                case eSpiritAttribute.Water:
                    selfProperty = ePropertyType.shui;
                    break;
                case eSpiritAttribute.Devil:
                    selfProperty = ePropertyType.mo;
                    break;
                case eSpiritAttribute.Phantom:
                    selfProperty = ePropertyType.huan;
                    break;
                case eSpiritAttribute.Air:
                    selfProperty = ePropertyType.kong;
                    break;
                // An unlisted attribute leaves the previous selfProperty in place.
                default:
                    break;
            }
        }

        void OnDestroy()
        {
            // Releases the tip asset loaded in LoadAsset along with this component.
            if (this.asset != null)
            {
                this.asset.Destroy();
            }
        }
    }
}
