/*
 * Holds one song entry for a song list: its music config, its UI flags and a sort key derived from
 * the config's f_IsNew value.
 */
using UYooAsset;
namespace ClientData
{
    public class SongItemData
    {
        public int index;
        public bool isSelected;
        public Item_t_music musicConfig;
        public bool isRandom;
        private uint sort;
        public bool isShow;
        /// <summary>
        /// An f_IsNew of 2 gives 1 and an f_IsNew of 1 gives 2; any other value returns the stored
        /// sort unchanged.
        /// </summary>
        public uint sortValue
        {
            get
            {
                if (musicConfig.f_IsNew == 2)
                {
                    sort = 1;
                }
                if (musicConfig.f_IsNew == 1)
                {
                    sort = 2;
                }
                return sort;
            }
        }

        /// <summary>
        /// Copies every field, including the cached sort; musicConfig is shared by reference.
        /// </summary>
        public SongItemData Clone()
        {
            var clone = new SongItemData();
            clone.index = index;
            clone.isSelected = isSelected;
            clone.musicConfig = musicConfig;
            clone.isRandom = isRandom;
            clone.sort = sort;
            clone.isShow = isShow;
            return clone;
        }
    }
}
