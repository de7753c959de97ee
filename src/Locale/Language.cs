/*
 * Lists interface languages numbered 0 to 10 by position, so reordering renumbers them.
 */
namespace Renrevel.Locale
{
    /// <summary>
    /// Language enums
    /// </summary>
    public enum Language
    {
        UK,
        DE,
        FR,
        PL,
        NL,
        ES,
        PT,
        RU,
        KO,
        ZH_CN,
        ZH_TW,
    }
}
