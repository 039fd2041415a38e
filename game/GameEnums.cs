/// <summary>
/// Loot kinds, meteor kinds, rarity tiers and shop categories. The numbers are explicit and
/// consecutive from zero, so Rarity rises in value from COMMON to UNICORN.
/// </summary>
public enum LootTypes
{
    SEED = 0,
    FLOWER = 1,
    DECORATION = 2,
    TREE = 3,
}

public enum MeteorTypes
{
    REGULAR = 0,
    SUPER = 1,
    SEARCH = 2,
}

public enum Rarity
{
    COMMON = 0,
    UNCOMMON = 1,
    RARE = 2,
    UNICORN = 3,
}

public enum ShopCategoryType
{
    Shelters = 0,
    Repeaters = 1,
    WeatherShrines = 2,
    Mills = 3,
    Decorations = 4,
    GiantUpgrades = 5,
    EntanglementUpgrade = 6,
    Totems = 7,
    PremiumCurrency = 8,
    SeedsAndSpores = 9,
    Bombs = 10,
    Options = 11,
    PlayerXP = 12,
    Messages = 13,
}
