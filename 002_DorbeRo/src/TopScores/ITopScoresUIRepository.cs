/*
 * Supplies sprites, text and chest views for cups, chests and player icons; GetChestView's
 * isLowRes defaults to false.
 */
using UnityEngine;


namespace TopScores {
    public interface ITopScoresUIRepository
    {
        Sprite GetCupSprite( long cupId );
        string GetCupPreLevelText( long cupId );
        Sprite GetChestSprite(int chestId);
        Sprite GetPlayerIconSprite( long playerId );
        IChestView GetChestView( long chestId, bool isLowRes = false );
    }
}
