// The text languages, numbered as the TSV text columns: English, Chinese, Russian (0 to 2).
namespace NGameConstants
{
    public enum ELanguage
    {
        English,
        Chinese,
        Russian
    }
}
