using Match2.Legacy;

namespace Match2.Converter
{
    /// <summary>
    /// Turns an element of the old level format into the board's element.
    /// </summary>
    public interface IElementConverter
    {
        Data.Element Convert(LegacyElement.TypeName oldElement);
    }
}
