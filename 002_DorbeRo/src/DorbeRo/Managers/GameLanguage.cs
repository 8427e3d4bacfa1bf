/*
 * Six game languages; EN_US is value 0 and the default.
 */
namespace DorbeRo.Managers
{
    public enum GameLanguage
    {
        EN_US,
        RU,
        FR,
        DE,
        IT,
        ES
    }
}
