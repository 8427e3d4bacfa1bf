/*
 * Keeps postcard textures in memory, keyed by collection id and then postcard id, and persists
 * them to one binary file. A single instance is created by the static constructor. Init loads the
 * file and merges its entries into memory, and DeInit writes memory back to the file. Load and
 * Save both go through a flat list of PostcardData records. Load's deserializer uses a binder that
 * resolves only lists, arrays, primitives, strings and types from the PostcardData or Texture
 * assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomDebugLogger;
using UnityEngine;
using Object = System.Object;

public class PostcardsCache : IPostcardsCache
{
    /// <summary>
    /// A relative path, so it resolves against the process's current working directory.
    /// </summary>
    private const string POSTCARDS_CACHE_LOCATION = "PostcardsCache.dat";

    public static IPostcardsCache Instance { get; private set; }
    public static bool IsInit { get; private set; }

    static PostcardsCache()
    {
        Instance = new PostcardsCache();
    }

    /// <summary>
    /// The outer key is the collection id and the inner key is the postcard id; Set creates inner
    /// dictionaries on demand.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, Texture>> _postcardsCache =
        new Dictionary<string, Dictionary<string, Texture>>();

    private PostcardsCache()
    {
    }

    public void Init()
    {
        Load();
        IsInit = true;
    }

    public void DeInit()
    {
        Save();
        IsInit = false;
    }

    /// <summary>
    /// Read failures are only logged; the merged cache is written back only after the file has been
    /// parsed successfully.
    /// </summary>
    public void Load()
    {
        byte[] data = null;
        try
        {
            data = File.ReadAllBytes(POSTCARDS_CACHE_LOCATION);
        }
        catch (DirectoryNotFoundException exception)
        {
            DebugLogger.E($"Error load postcards cache, directory not found : {exception.Message}");
        }
        catch (FileNotFoundException exception)
        {
            DebugLogger.E($"Error load postcards cache, file not found : {exception.Message}");
        }
        catch (IOException exception)
        {
            DebugLogger.E($"Error load postcards cache, io exception : {exception.Message}");
        }
        catch (Exception exception)
        {
            DebugLogger.E($"Error load postcards cache, untyped exception : {exception.Message}");
        }

        // Any read failure has already been logged above, so the method returns with the in-memory
        // cache unchanged.
        if (data == null)
            return;

        using (var memoryStream = new MemoryStream(data))
        {
            var serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            serializer.Binder = new PostcardsSerializationBinder();

            var postcards = new List<PostcardData>();
            try
            {
                // The binder rejects any type it does not allow by throwing
                // SerializationException, which is caught below. An empty file, as written by
                // Clear, also makes Deserialize throw SerializationException, so nothing is added.
                postcards.AddRange((List<PostcardData>) serializer.Deserialize(memoryStream));
            }
            catch (System.Runtime.Serialization.SerializationException exception)
            {
                DebugLogger.E($"Error Deserialize postcards cache : {exception.Message}");
                return;
            }
            catch (InvalidCastException exception)
            {
                DebugLogger.E($"Error Cast postcards cache to collection of postcards : {exception.Message}");
                return;
            }

            // Merges through Set: ids already in memory get the file's texture, and other
            // in-memory entries are kept.
            foreach (var postcard in postcards)
            {
                Set(postcard.CollectionId, postcard.PostcardId, postcard.Texture);
            }

            Save();
        }
    }

    public void Save()
    {
        var postcards = new List<PostcardData>();

        // Flattens the nested dictionaries into one record per collection and postcard pair, in
        // dictionary enumeration order.
        foreach (var collectionId in _postcardsCache.Keys)
        {
            foreach (var postcardId in _postcardsCache[collectionId].Keys)
            {
                postcards.Add(new PostcardData
                {
                    CollectionId = collectionId,
                    PostcardId = postcardId,
                    Texture = Get(collectionId, postcardId)
                });
            }
        }

        using (var memoryStream = new MemoryStream())
        {
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            try
            {
                // On a serialization error the message is logged and the file keeps its previous
                // contents.
                formatter.Serialize(memoryStream, postcards);
            }
            catch (System.Runtime.Serialization.SerializationException exception)
            {
                DebugLogger.E($"Error serialize postcards cache : {exception.Message}");
                return;
            }

            var data = memoryStream.ToArray();

            try
            {
                File.WriteAllBytes(POSTCARDS_CACHE_LOCATION, data);
            }
            catch (DirectoryNotFoundException exception)
            {
                DebugLogger.E($"Error save postcards cache, directory not found : {exception.Message}");
                Directory.CreateDirectory(POSTCARDS_CACHE_LOCATION);
                return;
            }
            catch (IOException exception)
            {
                DebugLogger.E($"Error save postcards cache : {exception.Message}");
                return;
            }
            catch (UnauthorizedAccessException exception)
            {
                DebugLogger.E($"Error save postcards cache, access denied : {exception.Message}");
                return;
            }
        }
    }

    public void Clear()
    {
        // Truncates the file to zero bytes and then empties memory; a later Load logs a
        // deserialize error and adds nothing.
        File.WriteAllBytes(POSTCARDS_CACHE_LOCATION, new byte[0]);
        _postcardsCache.Clear();
    }

    public Texture Get(string packId, string postcardId)
    {
        // Returns null for an unknown pack or postcard, and also for an entry stored with a null
        // texture.
        if (_postcardsCache.ContainsKey(packId) && _postcardsCache[packId].ContainsKey(postcardId))
        {
            return _postcardsCache[packId][postcardId];
        }

        return null;
    }

    /// <summary>
    /// Adds a new entry or overwrites an existing one; a null texture is stored as given.
    /// </summary>
    public void Set(string collectionId, string postcardId, Texture texture)
    {
        if (!_postcardsCache.ContainsKey(collectionId))
        {
            _postcardsCache.Add(collectionId, new Dictionary<string, Texture>());
        }

        if (!_postcardsCache[collectionId].ContainsKey(postcardId))
        {
            _postcardsCache[collectionId].Add(postcardId, texture);
        }
        else
        {
            _postcardsCache[collectionId][postcardId] = texture;
        }
    }

    private sealed class PostcardsSerializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type name that the stream names. An unresolvable or disallowed type
            // throws SerializationException, which Load catches and logs.
            var type = Type.GetType($"{typeName}, {assemblyName}", false);
            if (type == null || !IsAllowed(type))
            {
                throw new System.Runtime.Serialization.SerializationException(
                    $"Type not allowed in postcards cache : {typeName}");
            }

            return type;
        }

        private static bool IsAllowed(Type type)
        {
            // Checked recursively. Example: List<PostcardData> passes because its generic
            // definition is List<> and PostcardData's own assembly is allowed. string[] passes
            // through its element type, while Dictionary<,> fails the generic-definition check.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());

            if (type.IsGenericType)
            {
                if (type.GetGenericTypeDefinition() != typeof(List<>))
                    return false;

                foreach (var argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }

                return true;
            }

            // The assembly tests admit every type defined in PostcardData's assembly or in the
            // assembly that defines Texture.
            return type.IsPrimitive || type == typeof(string) ||
                   type.Assembly == typeof(PostcardData).Assembly ||
                   type.Assembly == typeof(Texture).Assembly;
        }
    }
}
