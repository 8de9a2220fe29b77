/// <summary>
/// Currency kinds; Add and CheckExist use coin whatever kind is passed.
/// </summary>
public enum CurrencyTypes
{
	Coin
}
