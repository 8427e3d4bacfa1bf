using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System;

/// <summary>
/// Downloads postcard images over HTTP and hands them back as textures through a callback.
/// </summary>
public class PostcardsRepository : MonoBehaviour, IPostcardsRepository
{
    [SerializeField] private string _serverURI;

    private Action<Texture> _onDoneCallback;
        
    public event Action<string> OnErrorEvent = (a) => {}; 

    /// <summary>
    /// packId is not used; only postcardId becomes part of the request path. Each download keeps
    /// the callback passed with its own Get and delivers its texture to that callback.
    /// </summary>
    public void Get(string packId, string postcardId, Action<Texture> onDoneCallback)
    {
        _onDoneCallback = onDoneCallback;
        StartCoroutine(GetFromURI(postcardId));
    }

    private IEnumerator GetFromURI(string resourceUri)
    {
        var onDoneCallback = _onDoneCallback;
        // Path.Combine joins the base address and the postcard id with the platform's directory
        // separator.
        using (UnityWebRequest request = UnityWebRequest.Get(Path.Combine(_serverURI, resourceUri)))
        {
            yield return request.SendWebRequest();

            // On failure the callback is left in place and is never invoked; callers learn of the
            // error only through OnErrorEvent.
            if (request.isNetworkError || request.isHttpError)
            {
                OnErrorEvent(request.error);
                yield break;
            }

            var responseBytes = request.downloadHandler.data;
            // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image's
            // dimensions.
            var texture = new Texture2D(1, 1);
            texture.LoadImage(responseBytes);

            if (onDoneCallback != null)
            {
                onDoneCallback(texture);
                _onDoneCallback = null;
            }
        }
    }
}
