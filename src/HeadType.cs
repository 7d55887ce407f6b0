/// <summary>
/// Icon categories; None (-1) and Max (4) bound the valid values.
/// </summary>
public enum HeadType
{
    None = -1,
    AllIcon = 0,
    CardIcon = 1,
    MatchIcon = 2,
    SpecialIcon = 3,
    Max = 4
}
