/*
 * Holds the baby data request and the decoding of baby records. The request has an empty payload.
 * The reply reads a count-prefixed map of BabyInfo records, and each record reads its fixed
 * fields, intimacy map, clothes, cloth types and a map of BabyAbility entries in strict wire
 * order. BabyInfo then derives study state by comparing ability finish times with the player's
 * saved server time. It lazily builds language, locked action and unlocked cloth lists from the
 * study config tables, caching each until its Refresh method clears it. BabyTravelPhoto and
 * CBabyRankClientInfo decode further structures from the same buffer format.
 */
using System;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;
using UnityEngine;

namespace JallaRa
{
	public class GameMsg_C2S_GetBaby : GameMsgBase{
		public GameMsg_C2S_GetBaby()
			: base(GameMsgType.MSG_C2S_GetBaby)
		{
		}

		// 序列化
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}

	/// <summary>
	/// One study ability, read as a level byte, an exp uint and a finish time uint. A finish time
	/// of zero means no study is under way.
	/// </summary>
	public class BabyAbility{
		public byte m_nLevel;
		public uint m_nExp;
		public uint m_nFinishTime;

		public BabyAbility(NetReadBuffer DataIn){
			m_nLevel = DataIn.GetByte();
			m_nExp = DataIn.GetUInt();
			m_nFinishTime = DataIn.GetUInt();
		}

		/// <summary>
		/// Returns false when the finish time is zero or not past the saved server time. For
		/// example, a finish time of 1000 against a server time of 940 counts as studying, but
		/// against 1000 it does not.
		/// </summary>
		public bool isStudying{
			get{
				if(m_nFinishTime == 0 || (m_nFinishTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime) <= 0){
					return false;
				}

				return true;
			}
		}
	}

	/// <summary>
	/// Reads the ID, index, time and sex byte, then a ushort count of cloth uints. The read order
	/// must match the sender's write order exactly.
	/// </summary>
	public class BabyTravelPhoto{
		public uint photoId;
		public uint photoIndex;
		public uint time;
		public byte sex;
		public List<uint> clothsList = new List<uint>();

		public BabyTravelPhoto(NetReadBuffer DataIn){
			photoId = DataIn.GetUInt();
			photoIndex = DataIn.GetUInt();
			time = DataIn.GetUInt();
			sex = DataIn.GetByte();
			ushort clothCount = DataIn.GetUShort();
			for(int i=0; i<clothCount; ++i){
				clothsList.Add(DataIn.GetUInt());
			}
		}
	}
	
	public class CBabyRankClientInfo
	{
		public uint value;	// 产出值
		public uint rank;	// 名次
		public List<CRankPlayerInfo> coupleList = new List<CRankPlayerInfo>();
		public List<BabyInfo> babyList = new List<BabyInfo>();


		/// <summary>
		/// Reads the value, then a ushort-counted couple list decoded by CRankPlayerInfo.doDecode,
		/// then a ushort-counted list of full BabyInfo records.
		/// </summary>
		public CBabyRankClientInfo(NetReadBuffer DataIn){
			value = DataIn.GetUInt();
			int iterCount = 0;

			ushort questionnaireBriefInfoOptionCount = DataIn.GetUShort();
			for (; iterCount < questionnaireBriefInfoOptionCount; ++iterCount) {
				CRankPlayerInfo rankIter = new CRankPlayerInfo();
				rankIter.doDecode(DataIn);
				coupleList.Add(rankIter);
			}
			
			
			
			// The count variable is reused, and iterCount is reset to zero, so the second loop
			// starts fresh for the baby list.
			questionnaireBriefInfoOptionCount = DataIn.GetUShort();
			iterCount = 0;
			for (; iterCount < questionnaireBriefInfoOptionCount; ++iterCount) {
				BabyInfo iter = new BabyInfo(DataIn);
				babyList.Add(iter);
			}
		}
	}

	/// <summary>
	/// One baby's state, decoded entirely by the constructor. Its derived properties read
	/// m_mapAbility together with CSingleton&lt;ClientPlayer&gt; and the study config tables.
	/// </summary>
	public class BabyInfo{
		public enum Stage{
			Embryo,
			Baby,
			Child,
			Unknown,
		}

		public uint m_nID;			
		public uint m_nTime;
		public uint m_nForgetTime;
		public uint m_nCarrierID;			
		public ushort m_nValue;
		public byte m_nStage;		// 0 孕育中(寄存在母猫), 1婴儿, 2成长
		public byte m_nSex;			// 0 男孩  1 女孩   2 双宝宝
		public string m_strName;
		/// <summary>
		/// Maps uint keys to uint values read in pairs; a duplicate key in the stream overwrites
		/// the earlier value.
		/// </summary>
		public Dictionary<uint,uint> m_mapIntimacy;
		public List<long> m_listClothes;
		public List<uint> m_listClothTypes;
		public Dictionary<byte, BabyAbility> m_mapAbility;
		public bool isTravel;
		private List<uint> m_languageList;
		private List<uint> m_lockedActionList;
		private List<uint> m_unlockClothList;

		/// <summary>
		/// True as soon as any ability reports isStudying; false for an empty ability map.
		/// </summary>
		public bool isStudy{
			get{
				foreach(var ability in m_mapAbility){
					if(ability.Value.isStudying){
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns the key of the first studying ability in dictionary enumeration order, cast to
		/// EBabyAbilityType, or Default when none is studying.
		/// </summary>
		public EBabyAbilityType studyingType
		{
			get{
				foreach(var ability in m_mapAbility){
					if(ability.Value.isStudying){
						return (EBabyAbilityType)ability.Key;
					}
				}
				
				return EBabyAbilityType.EBabyAbilityType_Default;
			}
		}

		/// <summary>
		/// Takes the first ability with a nonzero finish time and a positive remainder. For
		/// example, finish 1000 minus server time 940 gives 60; an ability already past its finish
		/// time is skipped, and 0 is returned if none qualifies.
		/// </summary>
		public int StudyRemainTime{
			get{
				foreach(var ability in m_mapAbility){
					if(ability.Value.m_nFinishTime != 0){
						int remainTime = (int)(ability.Value.m_nFinishTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
						if(remainTime > 0){
							return remainTime;
						}
					}
				}
				
				return 0;
			}
		}

		/// <summary>
		/// Built on first read from the config row for the language ability's level, or from the
		/// first row when the baby has no language ability. The ID string is split on '|' and each
		/// piece is parsed as a uint. The result stays cached until RefreshLanguage clears it.
		/// </summary>
		public List<uint> languageList{
			get{
				if(m_languageList == null){
					m_languageList = new List<uint>();
					string languageStr = "";
					if(m_mapAbility.ContainsKey((byte)EBabyAbilityType.EBabyAbilityType_Language)){
						languageStr = Config_t_baby_study1.Singleton.GetConfig(m_mapAbility[(byte)EBabyAbilityType.EBabyAbilityType_Language].m_nLevel).f_LanguageID;
					}
					else{
						languageStr = Config_t_baby_study1.Singleton.Array[0].f_LanguageID;
					}

					foreach(var languageIdStr in languageStr.Split('|')){
						m_languageList.Add(uint.Parse(languageIdStr));
					}
				}

				return m_languageList;
			}
		}

		/// <summary>
		/// The full action set comes from the last row of the motion config, and the current set
		/// from the row for the motion level, or from the first row if there is no motion ability.
		/// Locked actions are the full set minus the current set: full "1|2|3|4" with current "1|2"
		/// gives [3, 4].
		/// </summary>
		public List<uint> lockedActionList{
			get{
				if(m_lockedActionList == null){
					m_lockedActionList = new List<uint>();
					string[] wholeActionList = Config_t_baby_study2.Singleton.Array[Config_t_baby_study2.Singleton.Array.Length - 1].f_AnimCardID.Split('|');
					string actionStr = "";
					if(m_mapAbility.ContainsKey((byte)EBabyAbilityType.EBabyAbilityType_Motion)){
						actionStr = Config_t_baby_study2.Singleton.GetConfig(m_mapAbility[(byte)EBabyAbilityType.EBabyAbilityType_Motion].m_nLevel).f_AnimCardID;
					}
					else{
						actionStr = Config_t_baby_study2.Singleton.Array[0].f_AnimCardID;
					}

					var curActionList = actionStr.Split('|');

					// When both splits have the same length the list stays empty and entries are
					// not compared, so every action counts as unlocked.
					if(wholeActionList.Length != curActionList.Length){
						bool isFind;
						foreach(var action in wholeActionList){
							isFind = true;

							foreach(var curAction in curActionList){
								if(action.Equals(curAction)){
									isFind = false;
									break;
								}
							}

							if(isFind){
								m_lockedActionList.Add(uint.Parse(action));
							}
						}
					}
				}

				return m_lockedActionList;
			}
		}
		
		/// <summary>
		/// The DIY ability level picks the config row, or the first row when there is no DIY
		/// ability. Boy uses the _M formula column; Girl, Both and every other value use the _F
		/// column.
		/// </summary>
		public List<uint> unlockClothList{
			get{
				if(m_unlockClothList == null){
					m_unlockClothList = new List<uint>();
					string clothStr = "";
					if(m_mapAbility.ContainsKey((byte)EBabyAbilityType.EBabyAbilityType_DIY)){
						if(EnumSex == Sex_Type.Boy){
							clothStr = Config_t_baby_study3.Singleton.GetConfig(m_mapAbility[(byte)EBabyAbilityType.EBabyAbilityType_DIY].m_nLevel).f_FormulaID_M;
						}
						else{
							clothStr = Config_t_baby_study3.Singleton.GetConfig(m_mapAbility[(byte)EBabyAbilityType.EBabyAbilityType_DIY].m_nLevel).f_FormulaID_F;
						}
					}
					else{
						if(EnumSex == Sex_Type.Boy){
							clothStr = Config_t_baby_study3.Singleton.Array[0].f_FormulaID_M;
						}
						else{
							clothStr = Config_t_baby_study3.Singleton.Array[0].f_FormulaID_F;
						}
					}
					
					foreach(var clothIdStr in clothStr.Split('|')){
						m_unlockClothList.Add(uint.Parse(clothIdStr));
					}
				}

				return m_unlockClothList;
			}
		}

		/// <summary>
		/// Setting the cache to null makes the next read of languageList rebuild it from the
		/// current ability levels; the other two Refresh methods work the same way for their lists.
		/// </summary>
		public void RefreshLanguage()
		{
			m_languageList = null;
		}

		public void RefreshLockedAction(){
			m_lockedActionList = null;
		}

		public void RefreshUnlockCloth(){
			m_unlockClothList = null;
		}

		/// <summary>
		/// True when the carrier ID equals the current player's role ID.
		/// </summary>
		public bool CarriedBySelf{
			get{
				return m_nCarrierID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
			}
		}

		/// <summary>
		/// Wraps the name in a color tag chosen by m_nSex: value 1 gets the first tag, and every
		/// other value gets the second.
		/// </summary>
		public string ColoredName{
			get{
				return string.Format(m_nSex == 1? "[3ba5ff]{0}[-]": "[ff458b]{0}[-]", m_strName);
			}
		}
		
		/// <summary>
		/// Only the Baby stage picks 1 or 2; Embryo and Child both fall to 3 or 4. Boy gets the odd
		/// ID and every other sex the even one, so a Both-sex child gives 4.
		/// </summary>
		public uint modelId{
			get{
				if(EnumStage == Stage.Baby){
					if(EnumSex == Sex_Type.Boy){
						return 1;
					}
					else{
						return 2;
					}
				}
				else{
					if(EnumSex == Sex_Type.Boy){
						return 3;
					}
					else{
						return 4;
					}
				}
			}
		}

		/// <summary>
		/// Maps 0, 1 and 2 to Embryo, Baby and Child. Any other value logs an error and falls back
		/// to Child, so Stage.Unknown is never returned.
		/// </summary>
		public Stage EnumStage{
			get{
				switch(m_nStage){
					case 0:
						return Stage.Embryo;
					case 1:
						return Stage.Baby;
					case 2:
						return Stage.Child;
					default:
						Debug.LogError("Unexpected stage: " + m_nStage);
						return Stage.Child;
				}
			}
		}

		/// <summary>
		/// Maps 0, 1 and 2 to Boy, Girl and Both. Any other value logs an error and is treated as
		/// Boy.
		/// </summary>
		public Sex_Type EnumSex{
			get{
				switch(m_nSex){
					case 0:
						return Sex_Type.Boy;
					case 1:
						return Sex_Type.Girl;
					case 2:
						return Sex_Type.Both;
					default:
						Debug.LogError("Unexpected sex type: " + m_nSex);
						return Sex_Type.Boy;
				}
			}
		}

		/// <summary>
		/// Clone for outside.
		/// </summary>
		/// <value>The cloth types clone.</value>
		public List<uint> ClothTypesClone{
			get{
				return new List<uint>(m_listClothTypes);
			}
		}

		/// <summary>
		/// Reads the fields in fixed wire order. Each collection is prefixed by a ushort count, and
		/// each ability entry is a key byte followed by a BabyAbility read in place.
		/// </summary>
		public BabyInfo(NetReadBuffer DataIn){
			m_nID = DataIn.GetUInt();
			m_nTime = DataIn.GetUInt();
			m_nForgetTime = DataIn.GetUInt();
			m_nCarrierID = DataIn.GetUInt();
			m_nValue = DataIn.GetUShort();
			m_nStage = DataIn.GetByte();
			m_nSex = DataIn.GetByte();
			m_strName = DataIn.GetUTF8String();
			ushort intimacyCount = DataIn.GetUShort();
			m_mapIntimacy = new Dictionary<uint, uint>();
			for(int i = 0; i < intimacyCount; ++i){
				uint k = DataIn.GetUInt();
				uint v = DataIn.GetUInt();
				m_mapIntimacy[k] = v;
			}

			// 衣服部分
			ushort clothCount = DataIn.GetUShort();
			m_listClothes = new List<long>();
			for(int i = 0; i < clothCount; ++i){
				// Each cloth entry is a 64-bit signed value, unlike the uint cloth types read
				// next.
				long cloth = DataIn.GetInt64();
				m_listClothes.Add(cloth);
			}

			ushort clothTypeCount = DataIn.GetUShort();
			m_listClothTypes = new List<uint>();
			for(int i = 0; i < clothTypeCount; ++i){
				uint clothType = DataIn.GetUInt();
				m_listClothTypes.Add(clothType);
			}

			ushort abilityCount = DataIn.GetUShort();
			m_mapAbility = new Dictionary<byte, BabyAbility>();
			for(int i = 0; i < abilityCount; ++i){
				byte k = DataIn.GetByte();
				BabyAbility v = new BabyAbility(DataIn);
				m_mapAbility[k] = v;
			}

			// Always starts false; GetBabyRes sets it to true for IDs in its traveling list.
			isTravel = false;
		}
	}

    public class GameMsg_S2C_GetBabyRes : GameMsgBase
    {
        public Dictionary<uint, BabyInfo> m_listBaby;
		public uint m_nShareTime;
		public uint m_nGameTime;
		public byte m_nGameID;
		public List<uint> travelingBabyIdList;

		public static GameMsg_S2C_GetBabyRes CreateMsg(){
			return new GameMsg_S2C_GetBabyRes();
		}

        public GameMsg_S2C_GetBabyRes()
        : base(GameMsgType.MSG_S2C_GetBabyRes)
        {
        }

        // 反序列化
        public override bool doDecode(NetReadBuffer dataIn)
        {
			// Each map key is read as its own uint before its BabyInfo record, which carries a
			// separate m_nID. A repeated key overwrites the earlier record.
			ushort babyCount = dataIn.GetUShort();
			m_listBaby = new Dictionary<uint, BabyInfo>();
			for(int i = 0; i < babyCount; ++i){
				uint k = dataIn.GetUInt();
				BabyInfo v = new BabyInfo(dataIn);
				m_listBaby[k] = v;
			}

			m_nShareTime = dataIn.GetUInt();
			m_nGameTime = dataIn.GetUInt();
			m_nGameID = dataIn.GetByte();

			travelingBabyIdList = new List<uint>();
			// Traveling IDs mark matching babies with isTravel. IDs with no matching baby are
			// still added to travelingBabyIdList.
			ushort travelBabyCount = dataIn.GetUShort();
			for(int i = 0; i < travelBabyCount; ++i){
				uint id = dataIn.GetUInt();
				if(m_listBaby.ContainsKey(id)){
					m_listBaby[id].isTravel = true;
				}

				travelingBabyIdList.Add(id);
			}

            return true;
        }
    }
}
