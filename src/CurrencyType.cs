/// <summary>
/// The two in-game currencies, which ProfileInfo holds as Silver and Gold.
/// </summary>
public enum CurrencyType
{
    Silver,
    Gold
}
