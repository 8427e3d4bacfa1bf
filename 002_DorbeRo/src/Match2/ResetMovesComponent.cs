/*
 * Asks AddMove to shift the move count by one minus its current value.
 */
using UnityEngine;
using Match2;

namespace Match2
{
    public class ResetMovesComponent : MonoBehaviour
    {
        public void ResetMoves()
        {
            Match2Events.AddMove(-Match2Events.CountMove+1);
        }
    }
}
