/*
 * Holds the data for one row of the standings list: position, avatar sprite, display name, ticket
 * count, whether it is the current player, a chest id and a detached flag. Clone builds a new
 * entity with the same values and shares the Sprite reference.
 */
using System;
using UnityEngine;

public class TopScoresStandingItemEntity : ICloneable
{
    public int Position;
    public Sprite Icon;
    public string Name;
    public int TicketsCount;
    public bool IsActivePlayer;
    public int ChestId;
    public bool IsDetached;

    public TopScoresStandingItemEntity()
    {
    }

    public TopScoresStandingItemEntity(int position, Sprite icon, string name, int ticketsCount, bool isActivePlayer, int chestId, bool isDetached)
    {
        SetData(position, icon, name, ticketsCount, isActivePlayer, chestId, isDetached);
    }

    /// <summary>
    /// With isSwapPosition false the entity keeps its own Position and takes every other field, so
    /// two rows can trade contents while staying in place.
    /// </summary>
    public void SetData(TopScoresStandingItemEntity other, bool isSwapPosition)
    {
        if(isSwapPosition){
            Position = other.Position;
        }
        Icon = other.Icon;
        Name = other.Name;
        TicketsCount = other.TicketsCount;
        IsActivePlayer = other.IsActivePlayer;
        ChestId = other.ChestId;
        IsDetached = other.IsDetached;
    }

    public void SetData(int position, Sprite icon, string name, int ticketsCount, bool isActivePlayer, int chestId, bool isDetached)
    {
        Position = position;
        Icon = icon;
        Name = name;
        TicketsCount = ticketsCount;
        IsActivePlayer = isActivePlayer;
        ChestId = chestId;
        IsDetached = isDetached;
    }

    public object Clone()
    {
        return new TopScoresStandingItemEntity(Position, Icon, Name, TicketsCount, IsActivePlayer, ChestId, IsDetached);
    }
}
