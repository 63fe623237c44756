/*
 * Carries what one key marker needs to display: position, quest config, slider index, effect
 * templates, level configs and whether it is selected.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Modules.UI
{
    
    public class MainKeyData
    {
        public Vector3 position;

        public Item_t_quest config;

        public int index;

        public GameObject objBlueKeyEffect;

        public GameObject objYellowKeyEffect;

        public List<Item_t_quest> listLevelConfig = new List<Item_t_quest>();

        public bool isSelected;
    }
}
