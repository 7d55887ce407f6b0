/*
 * Five language codes numbered from 1, so the default 0 matches no member.
 */
namespace FistNet
{
    public enum LanguageEnum
    {
        Language_CN = 1,
        Language_EN = 2,
        Language_FR = 3,
        Language_DE = 4,
        Language_RU = 5,
    }
}
