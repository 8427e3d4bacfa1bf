/*
 * Texture cache for postcards, with lifecycle, load, save, clear, and get/set by ids.
 */
using UnityEngine;

public interface IPostcardsCache
{
    void Init();
    void DeInit();

    void Load();
    void Save();
    void Clear();

    Texture Get(string packId, string postcardId);
    void Set(string collectionId, string postcardId, Texture texture);
}
