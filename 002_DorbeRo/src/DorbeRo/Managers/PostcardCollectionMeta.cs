/*
 * Describes one postcard collection: its id, its episode id and its postcard descriptions, read
 * from JSON through the private list field. Each way out of the class returns PostcardMeta copies
 * made by the copy constructor, so callers who edit a result don't change the stored list. The
 * Postcards setter is the exception on the way in, because it stores the list it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DorbeRo.Managers
{
    [Serializable]
    public class PostcardCollectionMeta
    {
        /// <summary>
        /// Newtonsoft.Json fills and writes this field under "postcards", and the Postcards
        /// property is ignored, so the list is serialized only once.
        /// </summary>
        [JsonProperty("postcards")] private List<PostcardMeta> _postcards = new List<PostcardMeta>();

        public PostcardCollectionMeta()
        {
        }

        public PostcardCollectionMeta(PostcardCollectionMeta other)
        {
            Id = other.Id;
            EpisodeId = other.EpisodeId;
            _postcards = other.Postcards.Select(p => new PostcardMeta(p)).ToList();
        }

        [JsonProperty("id")] public string Id { get; set; }

        [JsonProperty("episodeId")] public string EpisodeId { get; set; }

        [JsonIgnore]
        public List<PostcardMeta> Postcards
        {
            // Each read builds a new list of new copies, so it costs a pass over all postcards.
            get { return _postcards.Select(p => new PostcardMeta(p)).ToList(); }
            set { _postcards = value; }
        }

        [JsonIgnore] public int PostcardsCount => _postcards.Count;

        public PostcardMeta FindPostcard(Predicate<PostcardMeta> predicate)
        {
            var found = _postcards.Find(predicate);
            // The predicate is run a second time for the copy, and the method returns null when
            // nothing matches.
            return found != null ? new PostcardMeta(_postcards.Find(predicate)) : null;
        }

        public bool IsPostcardExists(Func<PostcardMeta, bool> predicate)
        {
            return _postcards.Any(predicate);
        }

        public void ReplacePostcard(PostcardMeta postcardMeta)
        {
            // The first entry with the same Id is removed and a copy is appended at the end, so
            // the postcard moves to the last position. When no Id matches, Remove(null) removes
            // nothing and the copy is simply added.
            var found = _postcards.Find(p => p.Id == postcardMeta.Id);
            _postcards.Remove(found);
            _postcards.Add(new PostcardMeta(postcardMeta));
        }

        public override string ToString() =>
            $"Collection Meta | Id : {Id} | EpisodeId : {EpisodeId} | Postcards {_postcards}";
    }
}
