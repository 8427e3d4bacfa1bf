/*
 * Parses a string into a given enum type by exact member name. It throws if the type argument is
 * not an enum, if the string is null or empty, or if no member has that name.
 */
using System;

namespace DorbeRo.Utils
{
	public static class EnumConverter
	{
	    public static EnumType ToEnum<EnumType>(this string value) 
	        where EnumType : struct, IConvertible
	    {
	        var type = typeof(EnumType);
	        
	        // The generic constraint admits any IConvertible struct, such as int, so enum-ness is
	        // checked at run time.
	        if (!type.IsEnum)
	        {
	            throw new EnumTypeException(string.Format("Type ({0}) is not an enum!", type));
	        }
	
	        if (string.IsNullOrEmpty(value))
	        {
	            throw new ArgumentNullException("value","Value cant be null!");
	        }
	        
	        // Enum.IsDefined with a string matches names case-sensitively, so "red" fails for a
	        // member named Red. Numeric strings such as "1" also fail.
	        if (!Enum.IsDefined(type, value))
	        {
	            throw new ArgumentException(string.Format("Value ({0}) not found in {1}!", value, type));
	        }
	
	        return (EnumType) Enum.Parse(typeof(EnumType), value);
	    }
	 
	    /// <summary>
	    /// Nested and private, so callers can only catch it as a general Exception.
	    /// </summary>
	    private class EnumTypeException : Exception
	    {
	        public EnumTypeException(string message) : base(message){
	        }
	    }
	}
}
