/*
 * Bundle of constructor inputs for a costume that carries per-item dye data, a dye callback and an
 * awaken colour state.
 */
using System;

namespace NewPlayer
{
    public class DiscolorCustomData
    {
        public uint itemId;
        public Int64 itemSingleId;
        public ClientData.Sex_Type sexType;
        public JallaRa.ItemDiscolor discolor;
        public Action<Modules.UI.Discolor> discolorScript; 
        public ClothColor.ClothColorState awakenSate;
    }
}
