/*
 * Lower-case string names for the seven game states, from privacy and initialization through main,
 * game, hill climb and temporary.
 */
using Base.Managers;
using Base.Gameplay;

namespace DorbeRo.Constants
{
    public class StateNamesConstants
    {
        public const string Privacy = "privacy";
        public const string SimpleInitialization = "simple_initialization";
        public const string Welcome = "welcome";
        public const string Main = "main";
        public const string Game = "game";
        public const string HillClimb = "hillClimb";
        public const string Temporary = "temporary";
    }
}
