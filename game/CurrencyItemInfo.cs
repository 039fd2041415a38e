/// <summary>
/// Item info type that adds one integer field, AmountPerQBit, to the base item info.
/// </summary>
public class CurrencyItemInfo : ItemBaseInfo
{
    public int AmountPerQBit;
}
