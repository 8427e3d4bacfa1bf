/*
 * Level is 1, so the default value 0 has no name.
 */
namespace DorbeRo.VO {
	public enum EFilter
	{
		Level = 1
	}
}
