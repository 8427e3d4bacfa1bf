/*
 * Declares an empty subclass of LetterBox, adding no members of its own.
 */
using Match2.Utilities;

namespace Base.Managers.Match2
{
	public class LetterBoxTB : LetterBox
	{
	}
}
