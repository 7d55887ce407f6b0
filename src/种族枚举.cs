// Races are 0..6, the numbers of their icons and campaign limits; none (-1) is a deck with no
// race. Values stay distinct: screens build dictionaries from Enum.GetValues.
public enum 种族枚举
{
    none = -1,
    帝国公民 = 0,
    蛮石旷野 = 1,
    炼狱深渊 = 2,
    冬神使徒 = 3,
    禅意谷 = 4,
    隐秘者 = 5,
    天堂港 = 6,
    四芒帝国 = 7,
    无 = 8
}
