/// <summary>
/// Four button kinds, with the implicit values 0 to 3 in order.
/// </summary>
public enum BoonBtnType
{
	MonthCard,
	SignInOfWeek,
	LevelGift,
	Integration
}
