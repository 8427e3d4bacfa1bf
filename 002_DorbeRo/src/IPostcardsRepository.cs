/*
 * Fetches a postcard texture by ids through a callback, reporting failures through OnErrorEvent.
 */
using System;
using UnityEngine;

public interface IPostcardsRepository
{
    event Action<string> OnErrorEvent;

    void Get(string packId, string postcardId, Action<Texture> onDoneCallback);
}
