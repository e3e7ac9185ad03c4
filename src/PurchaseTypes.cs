/// <summary>
/// What a character is bought with. Coins is the default, as placement always charges coins.
/// </summary>
public enum PurchaseTypes
{
    Coins,
    Gems,
    InApp
}
