/// <summary>
/// Four rank lists: new and old players, each overall and weekly.
/// </summary>
public enum NewRankType
{
	NewPlayerRank,
	OldPlayerRank,
	NewPlayerWeekRank,
	OldPlayerWeekRank
}
