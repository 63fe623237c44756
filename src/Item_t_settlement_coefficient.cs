using System;
using UnityEngine;
using Common;

/// <summary>
/// Scoring table. Each percentage value is stored as an integer and divided by 100 before use, so
/// 105 stands for 1.05, shown as 105%.
/// </summary>
[Serializable]
public class Item_t_settlement_coefficient
{
	///<summary>
	///五个分数加成需要的值都取文本后/ 100
	///最终显示时会带%
	///</summary>
	public uint f_CoefficientID;

	///<summary>
	///完美准度
	///</summary>
	public uint f_PerfectAccuracy;

	///<summary>
	///卓越准度
	///</summary>
	public uint f_GreatAccuracy;

	///<summary>
	///达标准度
	///</summary>
	public uint f_CoolAccuracy;

	///<summary>
	///勉强准度
	///</summary>
	public uint f_BadAccuracy;

	///<summary>
	///错失准度
	///</summary>
	public uint f_MissAccuracy;

	///<summary>
	///经验基础系数
	///</summary>
	public uint f_ExpBaseValue;

	///<summary>
	///金币基础系数
	///</summary>
	public uint f_GoldBaseValue;

	///<summary>
	///段位基础系数
	///</summary>
	public uint f_RankBaseCoefficient;

	///<summary>
	///S区间
	///</summary>
	public string f_SEvaluateSection;

	///<summary>
	///A区间
	///</summary>
	public string f_AEvaluateSection;

	///<summary>
	///B区间
	///</summary>
	public string f_BEvaluateSection;

	///<summary>
	///C区间
	///</summary>
	public string f_CEvaluateSection;

	///<summary>
	///D区间
	///</summary>
	public string f_DEvaluateSection;

	///<summary>
	///S评级系数
	///</summary>
	public uint f_SEvaluateCoefficient;

	///<summary>
	///A评级系数
	///</summary>
	public uint f_AEvaluateCoefficient;

	///<summary>
	///B评级系数
	///</summary>
	public uint f_BEvaluateCoefficient;

	///<summary>
	///C评级系数
	///</summary>
	public uint f_CEvaluateCoefficient;

	///<summary>
	///D评级系数
	///</summary>
	public uint f_DEvaluateCoefficient;

	///<summary>
	///时常基础系数
	///</summary>
	public uint f_TimeBaseCoefficient;

	///<summary>
	///泡泡模式系数
	///</summary>
	public uint f_BubbleModeCoefficient;

	///<summary>
	///AU模式系数
	///</summary>
	public uint f_AUModeCoefficient;

	///<summary>
	///动态模式系数
	///</summary>
	public uint f_DynamicModeCoefficient;

	///<summary>
	///1星评价星级系数
	///</summary>
	public uint f_OneStarCoefficient;

	///<summary>
	///2星评价星级系数
	///</summary>
	public uint f_TwoStarCoefficient;

	///<summary>
	///3星评价星级系数
	///</summary>
	public uint f_ThreeStarCoefficient;

	///<summary>
	///单键分基础分
	///</summary>
	public uint f_SingleBaseScore;

	///<summary>
	///双键分基础分
	///</summary>
	public uint f_DoubleBondBasisScore;

	///<summary>
	///长条基础分
	///</summary>
	public uint f_LongBondBasisScore;

	///<summary>
	///滑条基础分
	///</summary>
	public uint f_SlipBondBasisScore;

	///<summary>
	///泡泡模式完美判定系数
	///</summary>
	public uint f_BubblePerfectCoefficient;

	///<summary>
	///泡泡模式卓越判定系数
	///</summary>
	public uint f_BubbleGreateCoefficient;

	///<summary>
	///泡泡模式达标判定系数
	///</summary>
	public uint f_BubbleCoolCoefficient;

	///<summary>
	///泡泡模式勉强判定系数
	///</summary>
	public uint f_BubbleBadCoefficient;

	///<summary>
	///泡泡模式combo计算的节点
	///</summary>
	public string f_BubbleComboNum;

	///<summary>
	///泡泡模式combo计算的系数
	///</summary>
	public string f_BubbleComboCoefficient;

	///<summary>
	///泡泡爆炸分
	///</summary>
	public uint f_BubbleBurstScore;

	///<summary>
	///泡泡爆炸系数
	///</summary>
	public uint f_BubbleBurstCoefficient;

	///<summary>
	///泡泡奖励系数
	///</summary>
	public uint f_BubbleRewardCoefficient;

	///<summary>
	///AU模式基础分
	///</summary>
	public string f_AUBaseScore;

	///<summary>
	///AU模式完美判定系数
	///</summary>
	public uint f_AUPerfectCoefficient;

	///<summary>
	///AU模式卓越判定系数
	///</summary>
	public uint f_AUGreateCoefficient;

	///<summary>
	///AU模式达标判定系数
	///</summary>
	public uint f_AUCoolCoefficient;

	///<summary>
	///AU模式勉强判定系数
	///</summary>
	public uint f_AUBadCoefficient;

	///<summary>
	///AU模式combo计算的节点
	///</summary>
	public string f_AUContinuationPerfect;

	///<summary>
	///AU模式时长系数
	///</summary>
	public uint f_AUShowTimeCoefficient;

	///<summary>
	///AU模式S区间
	///</summary>
	public string f_AUSEvaluateSection;

	///<summary>
	///AU模式A区间
	///</summary>
	public string f_AUAEvaluateSection;

	///<summary>
	///AU模式B区间
	///</summary>
	public string f_AUBEvaluateSection;

	///<summary>
	///AU模式C区间
	///</summary>
	public string f_AUCEvaluateSection;

	///<summary>
	///AU模式D区间
	///</summary>
	public string f_AUDEvaluateSection;

	///<summary>
	///动态模式基础分
	///</summary>
	public uint f_DynamicBaseScore;

	///<summary>
	///动态模式完美判定系数
	///</summary>
	public uint f_DynamicPerfectCoefficient;

	///<summary>
	///动态模式卓越判定系数
	///</summary>
	public uint f_DynamicGreateCoefficient;

	///<summary>
	///动态模式达标判定系数
	///</summary>
	public uint f_DynamicCoolCoefficient;

	///<summary>
	///动态模式勉强判定系数
	///</summary>
	public uint f_DynamicBadCoefficient;

	///<summary>
	///atoncetime时长系数
	///</summary>
	public uint f_DynamicCrazyTimeCoefficient;

	///<summary>
	///动态模式时长储能基础值
	///</summary>
	public uint f_DynamicBaseStorage;

	///<summary>
	///完美储能系数
	///</summary>
	public uint f_DynamicPerfectStorageCoefficient;

	///<summary>
	///卓越储能系数
	///</summary>
	public uint f_DynamicGreateStorageCoefficient;

	///<summary>
	///达标储能系数
	///</summary>
	public uint f_DynamicCoolStorageCoefficient;

	///<summary>
	///勉强储能系数
	///</summary>
	public uint f_DynamicBadStorageCoefficient;

	///<summary>
	///错失储能系数
	///</summary>
	public uint f_DynamicMissStorageCoefficient;

	///<summary>
	///1星储能门槛
	///</summary>
	public uint f_1StarDynamicStorageValue;

	///<summary>
	///2星储能门槛
	///</summary>
	public uint f_2StarDynamicStorageValue;

	///<summary>
	///3星储能门槛
	///</summary>
	public uint f_3StarDynamicStorageValue;

	///<summary>
	///动态模式S区间
	///</summary>
	public string f_DynamicSEvaluateSection;

	///<summary>
	///动态模式A区间
	///</summary>
	public string f_DynamicAEvaluateSection;

	///<summary>
	///动态模式B区间
	///</summary>
	public string f_DynamicBEvaluateSection;

	///<summary>
	///动态模式C区间
	///</summary>
	public string f_DynamicCEvaluateSection;

	///<summary>
	///动态模式D区间
	///</summary>
	public string f_DynamicDEvaluateSection;

	///<summary>
	///泡泡模式星级
	///</summary>
	public uint f_BubbleStarScore1;

	///<summary>
	///泡泡模式星级
	///</summary>
	public uint f_BubbleStarScore2;

	///<summary>
	///泡泡模式星级
	///</summary>
	public uint f_BubbleStarScore3;

	///<summary>
	///AU模式星级
	///</summary>
	public uint f_AuStarScore1;

	///<summary>
	///AU星级
	///</summary>
	public uint f_AuStarScore2;

	///<summary>
	///AU星级
	///</summary>
	public uint f_AuStarScore3;

	///<summary>
	///动态星级
	///</summary>
	public uint f_DynamicStarScore1;

	///<summary>
	///动态星级
	///</summary>
	public uint f_DynamicStarScore2;

	///<summary>
	///动态星级
	///</summary>
	public uint f_DynamicStarScore3;

	///<summary>
	///轮廓星级
	///</summary>
	public uint f_ActivityStarScore1;

	///<summary>
	///轮廓星级
	///</summary>
	public uint f_ActivityStarScore2;

	///<summary>
	///轮廓星级
	///</summary>
	public uint f_ActivityStarScore3;

	///<summary>
	///激情开始条件
	///</summary>
	public string f_DynamicContinuationPerfect;

	///<summary>
	///轨迹模式S区间
	///</summary>
	public string f_TrajectorySEvaluateSection;

	///<summary>
	///轨迹模式A区间
	///</summary>
	public string f_TrajectoryAEvaluateSection;

	///<summary>
	///轨迹模式B区间
	///</summary>
	public string f_TrajectoryBEvaluateSection;

	///<summary>
	///轨迹模式C区间
	///</summary>
	public string f_TrajectoryCEvaluateSection;

	///<summary>
	///轨迹模式D区间
	///</summary>
	public string f_TrajectoryDEvaluateSection;

	///<summary>
	///轨迹模式完美系数
	///</summary>
	public uint f_TrajectoryPerfectCoefficient;

	///<summary>
	///轨迹模式卓越系数
	///</summary>
	public uint f_TrajectoryGreateCoefficient;

	///<summary>
	///轨迹模式达标系数
	///</summary>
	public uint f_TrajectoryCoolCoefficient;

	///<summary>
	///轨迹模式勉强系数
	///</summary>
	public uint f_TrajectoryBadCoefficient;

	///<summary>
	///轨迹模式combo计算的节点(重复3次则判定为3,重复6次则为6)
	///</summary>
	public string f_TrajectoryComboNum;

	///<summary>
	///轨迹模式combo计算的系数((重复3次则判定为105%,重复6次则为110%)
	///</summary>
	public string f_TrajectoryComboCoefficient;

	///<summary>
	///轨迹模式爆炸分
	///</summary>
	public uint f_TrajectoryBurstScore;

	///<summary>
	///轨迹模式爆炸的系数
	///</summary>
	public uint f_TrajectoryBurstCoefficient;

	///<summary>
	///轨迹模式奖励系数
	///</summary>
	public uint f_TrajectoryRewardCoefficient;

	///<summary>
	///轨迹模式系数
	///</summary>
	public uint f_TrajectoryModeCoefficient;

	///<summary>
	///单键分guijiqi基础分
	///</summary>
	public uint f_SingleBaseScoreGJ;

	///<summary>
	///双键分guijiqi基础分
	///</summary>
	public uint f_DoubleBondBasisScoreGJ;

	///<summary>
	///长条guiji基础分
	///</summary>
	public uint f_LongBondBasisScoreGJ;

	///<summary>
	///滑条guiji基础分
	///</summary>
	public uint f_SlipBondBasisScoreGJ;

	///<summary>
	///其他
	///</summary>
	public uint f_DoubleLongBondBasisScoreGJ;

	///<summary>
	///轨迹模式星级
	///</summary>
	public uint f_TrajectoryStarScore1;

	///<summary>
	///轨迹模式星级
	///</summary>
	public uint f_TrajectoryStarScore2;

	///<summary>
	///轨迹模式星级
	///</summary>
	public uint f_TrajectoryStarScore3;

	///<summary>
	///每首歌时常增长
	///</summary>
	public uint f_DailySongClear;

	///<summary>
	///SA模式S区间
	///</summary>
	public string f_SASEvaluateSection;

	///<summary>
	///SA模式A区间
	///</summary>
	public string f_ASAEvaluateSection;

	///<summary>
	///SA模式B区间
	///</summary>
	public string f_SABEvaluateSection;

	///<summary>
	///SA模式C区间
	///</summary>
	public string f_SACEvaluateSection;

	///<summary>
	///SA模式D区间
	///</summary>
	public string f_SADEvaluateSection;

	///<summary>
	///SA模式完美系数
	///</summary>
	public uint f_SAPerfectCoefficient;

	///<summary>
	///SA模式卓越系数
	///</summary>
	public uint f_SAGreateCoefficient;

	///<summary>
	///SA模式达标系数
	///</summary>
	public uint f_SACoolCoefficient;

	///<summary>
	///SA模式勉强系数
	///</summary>
	public uint f_SABadCoefficient;

	///<summary>
	///SA模式gf开始条件
	///</summary>
	public string f_SAContinuationPerfect;

	///<summary>
	///SA模式时长系数
	///</summary>
	public uint f_SAShowTimeCoefficient;

	///<summary>
	///SA模式common基础分
	///</summary>
	public uint f_SACommonBaseScore;

	///<summary>
	///SA模式double基础分
	///</summary>
	public uint f_SADoubleBaseScore;

	///<summary>
	///SA模式back基础分
	///</summary>
	public uint f_SABackBaseScore;

	///<summary>
	///SA模式1星门槛
	///</summary>
	public uint f_SAStarScore1;

	///<summary>
	///SA模式2星门槛
	///</summary>
	public uint f_SAStarScore2;

	///<summary>
	///SA模式3星门槛
	///</summary>
	public uint f_SAStarScore3;

	///<summary>
	///VOS的S区间
	///</summary>
	public string f_VSEvaluateSection;

	///<summary>
	///VOS模式A区间
	///</summary>
	public string f_VAEvaluateSection;

	///<summary>
	///VOS模式B区间
	///</summary>
	public string f_VBEvaluateSection;

	///<summary>
	///VOS模式C区间
	///</summary>
	public string f_VCEvaluateSection;

	///<summary>
	///VOS模式D区间
	///</summary>
	public string f_VDEvaluateSection;

	///<summary>
	///VOS模式系数
	///</summary>
	public uint f_GALSAVANModeCoefficient;

	///<summary>
	///VOS模式完美系数
	///</summary>
	public uint f_GALSAVANPerfectCoefficient;

	///<summary>
	///VOS模式卓越系数
	///</summary>
	public uint f_GALSAVANGreateCoefficient;

	///<summary>
	///VOS模式达标系数
	///</summary>
	public uint f_GALSAVANCoolCoefficient;

	///<summary>
	///VOS模式勉强系数
	///</summary>
	public uint f_GALSAVANBadCoefficient;

	///<summary>
	///VOS模式combo计算的节点
	///</summary>
	public string f_GALSAVANComboNum;

	///<summary>
	///VOS模式combo计算的系数
	///</summary>
	public string f_GALSAVANComboCoefficient;

	///<summary>
	///VOS模式爆炸分
	///</summary>
	public uint f_GALSAVANBurstScore;

	///<summary>
	///VOS模式爆炸系数
	///</summary>
	public uint f_GALSAVANBurstCoefficient;

	///<summary>
	///VOS模式奖励系数
	///</summary>
	public uint f_GALSAVANRewardCoefficient;

	///<summary>
	///VOS模式1星门槛
	///</summary>
	public uint f_GALSAVANStarScore1;

	///<summary>
	///VOS模式2星门槛
	///</summary>
	public uint f_GALSAVANStarScore2;

	///<summary>
	///VOS模式3星门槛
	///</summary>
	public uint f_GALSAVANStarScore3;

	///<summary>
	///VOS板速
	///</summary>
	public uint f_GalsavanSpeed;

	///<summary>
	///BA模式S区间
	///</summary>
	public string f_BASEvaluateSection;

	///<summary>
	///BA模式A区间
	///</summary>
	public string f_BAAEvaluateSection;

	///<summary>
	///BA模式B区间
	///</summary>
	public string f_BABEvaluateSection;

	///<summary>
	///BA模式C区间
	///</summary>
	public string f_BACEvaluateSection;

	///<summary>
	///BA模式D区间
	///</summary>
	public string f_BADEvaluateSection;

	///<summary>
	///BA模式完美系数
	///</summary>
	public uint f_BallPerfectCoefficient;

	///<summary>
	///BA模式卓越系数
	///</summary>
	public uint f_BallGreateCoefficient;

	///<summary>
	///BA模式达标系数
	///</summary>
	public uint f_BallCoolCoefficient;

	///<summary>
	///BA模式勉强系数
	///</summary>
	public uint f_BallBadCoefficient;

	///<summary>
	///BA模式combo计算的节点
	///</summary>
	public string f_BallComboNum;

	///<summary>
	///BA模式combo计算的系数
	///</summary>
	public string f_BallComboCoefficient;

	///<summary>
	///BA模式爆炸分
	///</summary>
	public uint f_BallBurstScore;

	///<summary>
	///BA模式爆炸系数
	///</summary>
	public uint f_BallBurstCoefficient;

	///<summary>
	///BA模式奖励系数
	///</summary>
	public uint f_BallRewardCoefficient;

	///<summary>
	///BA模式拖拽基础分
	///</summary>
	public uint f_DragBaseScore;

	///<summary>
	///BA模式系数
	///</summary>
	public uint f_BallModeCoefficient;
}
