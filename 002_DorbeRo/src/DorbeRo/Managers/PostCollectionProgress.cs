/*
 * Tracks a player's progress through a postcard collection and is serialized with Newtonsoft.Json
 * under short keys. The collection keeps its postcards in a private list. It hands out copies
 * through Postcards, FindPostcard and the copy constructor, so a stored state changes only through
 * ReportPostcardProgress. The opened count is derived from each entry's state, and the reward
 * counts as available once no entry is Closed. The two reward DTO classes pair an index with a
 * list of reward id and quantity entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DorbeRo.Managers;
using Newtonsoft.Json;

namespace DorbeRo.Managers
{
	[Serializable]
	public class PostcardCollectionProgress
	{
		[JsonIgnore]
		public List<PostcardProgress> Postcards {
			// Each read builds fresh copies, so edits to the returned list or its items leave the
			// stored postcards unchanged. The setter, by contrast, keeps the given list itself.
			get { return _postcards.Select( p => new PostcardProgress( p ) ).ToList(); }
			set { _postcards = value; }
		}

		[JsonProperty( "opc" )]
		public int OpenedPostcardsCount
		{
			// Any state other than Closed counts as opened. The getter is still written out under
			// "opc" when serialized.
			get{ return _postcards.Count( p => p.State != PostcardStates.Closed ); }
		}

		[JsonIgnore]
		public int PostcardsCount { get { return _postcards.Count; } }

		[JsonProperty( "i" )]
		public string Id { get; set; }

		[JsonProperty( "ird" )]
		public bool IsRewardDispatched { get; set; }

		[JsonProperty( "p" )]
		private	List<PostcardProgress> _postcards = new List<PostcardProgress>();

		public PostcardCollectionProgress(){}

		public PostcardCollectionProgress( PostcardCollectionProgress other )
		{
			Id = other.Id;
			IsRewardDispatched = other.IsRewardDispatched;
			// Goes through the copying Postcards getter and then copies each item again, so the
			// new collection shares no entries with the other one.
			_postcards = other.Postcards.Select( p => new PostcardProgress( p ) ).ToList();
		}

		public PostcardProgress FindPostcard( Predicate<PostcardProgress> predicate )
		{
			var currentPostcard = _postcards.Find( predicate );
			if ( currentPostcard != null )
			{
				// Returns a copy of the first match, so changing it does not touch the collection.
				return new PostcardProgress( _postcards.Find( predicate ) );
			}
			return null;
		}

		public bool IsPostcardExists( Func<PostcardProgress, bool> predicate )
		{
			return _postcards.Any( predicate );
		}

		public int GetPostcardsCount( Func<PostcardProgress, bool> predicate )
		{
			return _postcards.Count( predicate );
		}

		public void ReportPostcardProgress( PostcardProgress progress )
		{
			// Matches by Id and copies only State. The info point fields of the stored entry are
			// left as they were.
			var currPostcard = _postcards.Find( p => p.Id == progress.Id );
			currPostcard.State = progress.State;
		}

		public override string ToString()
		{
			return string.Format( "Collection Meta | Id : {0} | Postcards {1}", Id, _postcards );
		}

	    public bool IsRewardAvailable()
	    {
	        // With zero postcards both counts are 0, so an empty collection reports the reward as
	        // available.
	        return OpenedPostcardsCount == PostcardsCount;
	    }
	}


	[Serializable]
	public class PostcardProgress
	{
		[JsonProperty( "i" )]
		public string Id { get; set; }

		[JsonProperty( "ig" )]
		public string InfoPointGUID { get; set; }

		[JsonProperty( "ii" )]
		public string InfoPointId { get; set; }

		[JsonProperty( "s" )]
		public PostcardStates State { get; set; }

		public PostcardProgress(){ }

		public PostcardProgress( PostcardProgress other )
		{
            // A null source leaves every field at its default instead of throwing.
            if (other != null)
            {
			    Id           = other.Id;
                InfoPointId  = other.InfoPointId; 
		    	InfoPointGUID = other.InfoPointGUID;
			    State        = other.State;
			}
		}

		public override string ToString()
		{
			return string.Format( "Postcard Meta | Id : {0} | State : {1}", Id, State );
		}
	}


	public class PostcardCollectionRewardDTO
	{
		[JsonProperty( "index" )]
		public int Index { get; set; }

		[JsonProperty( "rewards" )]
		public List<PostcardRewardDTO> RewardsDTO { get; set; }

	}

	public class PostcardRewardDTO
	{
		[JsonProperty( "id" )]
		public int Id{ get; set; }
		
		[JsonProperty( "quantity" )]
		public int Quantity{ get; set; }
	}

}
