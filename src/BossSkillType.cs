/// <summary>
/// Values of BossSkillType as UI_StarBossDanceCtrl uses them.
/// </summary>
public enum BossSkillType
{
    BossSkillType_Circle = 0,
}
