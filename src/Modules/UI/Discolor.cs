/*
 * Collects the dye-capable material instances of the object's skinned meshes and reads or writes
 * their three dye colour slots. SetItemId must run first, because it fills the list that
 * SetDiscolor and GetColor index. Colours go in and out as HSV values packed into a Color's r, g
 * and b.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class Discolor : MonoBehaviour
    {
        private Item_t_discolor configDiscolor;

        /// <summary>
        /// After SetItemId, this holds only the configured materials, in the config's order. A
        /// configured name with no match is skipped, so the later entries shift down one index.
        /// </summary>
        private List<Material> mateials = new List<Material>();
        string[] renderingChannel = {"_DyeColor1", "_DyeColor2", "_DyeColor3"};


        public void SetItemId(uint id)
        {
            mateials.Clear();
            var renderList = GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var sk in renderList)
            {
                foreach (var mat in sk.materials)
                {
                    mateials.Add(mat);
                }
            }

            configDiscolor = Config_t_discolor.Singleton.GetConfig(id);

            var list = new List<Material>();
            foreach (var cMat in configDiscolor.ListMaterials)
            {
                // Renderer.materials returns per-renderer instances whose names carry Unity's "
                // (Instance)" suffix, so a config name such as Body matches Body (Instance).
                var mat = mateials.Find(x => x.name == cMat + " (Instance)");
                if (mat != null)
                {
                    list.Add(mat);
                }
            }

            mateials = list;
        }


        public void SetDiscolor(int materialIndex, int channel, Color color)
        {
            if (materialIndex >= mateials.Count)
            {
                Debug.LogError("material is out of Array; dicolor name:" + gameObject.name + "id:" + materialIndex);
                return;
            }
            var colorHsv = Color.HSVToRGB(color.r, color.g, color.b);
            mateials[materialIndex].SetColor(renderingChannel[channel], colorHsv);
        }


        public Color GetColor(int materialIndex, int channel)
        {
            float h, s, v;
            Color.RGBToHSV(mateials[materialIndex].GetColor(renderingChannel[channel]), out h, out s, out v);
            return new Color(h, s, v, 1f);
        }

        public const int channelStep = 3;
    }
}
