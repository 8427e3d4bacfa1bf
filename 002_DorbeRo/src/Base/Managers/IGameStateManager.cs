/*
 * Holds a settable current GameState, a CHANGE_STATE event, and checks for existing or previous
 * states.
 */
using System;


namespace Base.Managers
{
    public interface IGameStateManager
    {
        event Action<GameState> CHANGE_STATE;
        GameState Current { get; set; }

        bool IsExist( GameState state );
        bool IsPreviousState( GameState state );
    }
}
