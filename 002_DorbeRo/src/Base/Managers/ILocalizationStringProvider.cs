/*
 * Contract with one method that turns a given string into another string.
 */
using UnityEngine;

namespace Base.Managers
{
    public interface ILocalizationStringProvider
    {
		string Get( string value );
    }
}
