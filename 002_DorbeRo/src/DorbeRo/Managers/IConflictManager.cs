/*
 * Savable contract that records conflicting user identifiers or fetched progress, reports whether
 * progress conflicts, and resolves it, raising an event on success or failure.
 */
using System;
using DorbeRo.DTO;

namespace DorbeRo.Managers
{
    public interface IConflictManager : ISavableManager
    {
        event Action OnConflictSolved;
        event Action OnSolveFailed;
        bool IsProgressConflicting { get; }
        void Solve(bool reloadMain = true);
        void SetConflictingUserData(string conflictingPlayerId, long conflictingDeviceId, int conflictingLevel = 0);
        void SetConflictingProgress(GetAllProgressResponseDTO responseDTO);
    }
}
