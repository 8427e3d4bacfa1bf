/*
 * Holds the static description of one postcard: its id, the map info point it is tied to, a name,
 * an open order and resource ids for the preview card and the full card.
 */
using System;

namespace DorbeRo.Managers
{
    [Serializable]
    public class PostcardMeta
    {
        public PostcardMeta()
        {
        }

        /// <summary>
        /// Copies all six properties, which are strings and ints, so the new instance can be
        /// changed without affecting the source.
        /// </summary>
        public PostcardMeta(PostcardMeta other)
        {
            Id = other.Id;
            InfoPointId = other.InfoPointId;
            Name = other.Name;
            OpenOrder = other.OpenOrder;
            PreviewCardResourceId = other.PreviewCardResourceId;
            FullCardResourceId = other.FullCardResourceId;
        }

        public string Id { get; set; }

        public string InfoPointId { get; set; }

        public string Name { get; set; }

        public int OpenOrder { get; set; }

        public string PreviewCardResourceId { get; set; }
        public string FullCardResourceId { get; set; }

        public override string ToString() => $"Postcard Meta | Id : {Id} | Name : {Name}";
    }
}
