/*
 * A two-value enum in which Open is 0 and the default value.
 */
namespace DorbeRo.UI.HUD {
	public enum LevelAbilityState {
		Open,
		Closed
	}
}
