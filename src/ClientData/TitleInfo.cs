/*
 * Wraps a title's config with its optional ownership record and derives got, equipped and status
 * flags from that record. Update creates or refreshes the record from server data. Three comparers
 * order titles by ID, by newest acquisition, or by status then sort weight, and static instances
 * of them are shared through TitleInfoSortCompare.
 */
using System;
using System.Collections.Generic;
using JallaRa;

namespace ClientData
{
	public class TitleInfoSortCompare
	{
		public static TitleInfoSortByGetTimeCompare sortByGetTime = new TitleInfoSortByGetTimeCompare();
		public static TitleInfoSortByIdCompare sortById = new TitleInfoSortByIdCompare();
		public static TitleInfoCompare titleInfoSort = new TitleInfoCompare();
	}
	
    public class TitleInfo
    {
		private Item_t_title config;
        private TitleData data;
        
        public TitleInfo(Item_t_title config, TitleData data = null)
        {
            this.config = config;
            this.data = data;
        }

        /// <summary>
        /// The first non-null data is copied into a new TitleData, and later ones update it in
        /// place; null is ignored, so a record once present is never dropped here.
        /// </summary>
        public void Update(TitleData _data)
        {
            if (_data != null)
            {
                if (data == null)
                {
                    data = new TitleData(_data);
                }
                else
                {
                    data.Update(_data);
                }
            }
        }

        public Item_t_title Config
        {
            get { return config; }
        }

        public TitleData Data
        {
            get { return data; }
        }

        public bool IsGot
        {
            get
            {
	            // A record whose get time is zero still counts as not got.
	            return data != null && (data.m_nGetTime != 0);

            }
        }
        
        public bool IsEquiped
        {
            get
            {
                return data != null && data.m_bEquiped;
            }
            // Without a record the assignment is silently dropped.
            set
            {
                if (data != null)
                {
                	data.m_bEquiped = value;
                }
            }
        }

        public bool IsPastDue{ get; set; }

        public bool IsSelected{ get; set; }

        public eTitleStatus TitleStatus
        {
            get
            {
                // Equipped state matters only for owned titles; unowned ones report NotGod
                // whatever the flag holds.
                if (IsGot)
                {
                    if (IsEquiped)
                        return eTitleStatus.Equiped;
                    else
                    {
                        return eTitleStatus.UnEquiped;
                    }
                }
                else
                {
                    return eTitleStatus.NotGod;
                }
            }
        }

        public void Dispose()
        {
            // Only the selection flag is reset; the config and record stay.
            IsSelected = false;
        }
    }
    
    public class TitleInfoSortByIdCompare : IComparer<TitleInfo>
	{
		public int Compare(TitleInfo a, TitleInfo b)
		{
           return a.Config.f_TitleID.CompareTo(b.Config.f_TitleID);
		}
	}
    
    public class TitleInfoSortByGetTimeCompare : IComparer<TitleInfo>
    {
	    public int Compare(TitleInfo a, TitleInfo b)
	    {
		    if (a.Data != null && b.Data != null)
		    {
			    // Negated for descending order: get times 5 and 9 put the time-9 title first.
			    return -a.Data.m_nGetTime.CompareTo(b.Data.m_nGetTime);
		    }

		    // Titles with data come before titles without data; two titles without data compare equal.
		    if (a.Data != null) return -1;
		    if (b.Data != null) return 1;
		    return 0;
	    }
    }

    public class TitleInfoCompare : IComparer<TitleInfo>
    {
	    public int Compare(TitleInfo a, TitleInfo b)
	    {
		    if (a != null && b != null)
		    {
			    if (a.TitleStatus != b.TitleStatus)
			    {
				    // Status order follows the eTitleStatus values, and equal statuses fall back
				    // to ascending f_SortWeight.
				    return a.TitleStatus.CompareTo(b.TitleStatus);
			    }
			    else
			    {
				    return a.Config.f_SortWeight.CompareTo(b.Config.f_SortWeight);
			    }
		    }
		    else
		    {
			    // A null on either side compares equal, so null entries have no fixed position in
			    // the sort.
			    return 0;
		    }
	    }
    }
    
}
