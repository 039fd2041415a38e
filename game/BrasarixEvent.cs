/// <summary>
/// NONE is 0, the default value of an unset BrasarixEvent field.
/// </summary>
public enum BrasarixEvent
{
    /// <summary>
    /// Every member has an explicit number, so reordering lines leaves each value unchanged; a new
    /// member needs an unused number such as 45 so that it does not collide.
    /// </summary>
    NONE = 0,
    NextButton = 1,
    TapAnywhere = 2,
    Tap = 3,
    TapActionButton = 4,
    TapMainHudCategory = 5,
    TapRecallButton = 6,
    TapBuildingShrine = 7,
    TapUpgradingShrine = 8,
    BuildShrine = 9,
    Plant = 10,
    StartJob = 11,
    StartRest = 12,
    BuyCapsule = 13,
    QuarkDrag = 14,
    QuarkEnhanceSpell = 15,
    QuarkJob = 16,
    QuarkJobCancel = 17,
    QuarkDragToCollect = 18,
    QuarkAssist = 19,
    QuarkRest = 20,
    Collect = 21,
    RushTreeGrow = 22,
    DragOutPrize = 23,
    Timeout = 24,
    RepairShrine = 25,
    LevelUpStart = 26,
    MeteorBrokenOpen = 27,
    StartQuest = 28,
    DragEngaged = 29,
    ClueAppears = 30,
    CloseStoryPanel = 31,
    OpenStoryteller = 32,
    FoundLoot = 33,
    Memory = 34,
    ShrineTappedWithLoot = 35,
    PermissionDecided = 36,
    CloseQuestDialogue = 37,
    AddBool = 38,
    RemoveBool = 39,
    Rush = 40,
    CompleteQuarkJob = 41,
    Check = 42,
    AutoSkip = 43,
    EngagementsChanged = 44,
}

public static class BrasarixLangConstants
{
    /// <summary>
    /// Both separators are the same colon character, so splitting one string on either constant
    /// cuts it at the same points.
    /// </summary>
    public const char PARAM_SEPERATOR = ':';
    public const char DESCRIPTOR_SEPERATOR = ':';
    /// <summary>
    /// As an index, 0 selects the first element of a split array, which is the text before the
    /// first colon.
    /// </summary>
    public const int FUNCTION_INDEX = 0;
}
