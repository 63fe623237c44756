/*
 * Stage prefab names and the parameter object passed to IdolStageController.Start, whose StageName
 * picks the prefab that LoadStage loads from the stage subfolder.
 */
namespace Modules.UI
{
    public class IdolStageNameDefinition
    {
        public const string IdolThroneStage = "OuXiangWangZuo";

        public const string IdolWaitRoomStage = "IdoDance_Waiting";

        public const string IdolPlayoffStage = "idodance";
    }

    /// <summary>
    /// Values are set only through the constructor and exposed read-only.
    /// </summary>
    public class ParamIdolStage
    {
        /// <summary>
        /// 场景名字
        /// </summary>
        private string stageName = string.Empty;

        public string StageName { get { return stageName; } }

        private IdolStageType stageType;

        public IdolStageType StageType { get { return stageType; } }

        public ParamIdolStage(string name, IdolStageType sgeType)
        {
            stageName = name;
            stageType = sgeType;
        }
    }
}
