/*
 * Answers board-neighbor queries over the game context. It checks whether an item touches a
 * colored one, splits a list of entities into orthogonally connected clusters, lists what
 * surrounds a set of items, and counts adjacency for multi-cell items. The cluster search consumes
 * the caller's list, moving each found entity into an output list. The chocolate search may create
 * entities for empty in-board cells it visits.
 */
using System.Collections.Generic;
using System.Linq;
using Match2.Utilities;
using UnityEngine;

namespace Match2.Services
{
    public class MatchService : BaseService
	{
		static readonly Vector2Int LeftNeighborOffset   = new Vector2Int( -1,
			0 );

		static readonly Vector2Int TopNeighborOffset    = new Vector2Int( 0,
			1 );

		static readonly Vector2Int RightNeighborOffset  = new Vector2Int( 1,
			0 );

		static readonly Vector2Int BottomNeighborOffset = new Vector2Int( 0,
			-1 );


		/// <summary>
		/// One hit of the chocolate search: Border holds the side string, EntityChield the entity
		/// found in the cell, and EntityParent the item it borders.
		/// </summary>
		public class FindItems
		{
			public string     Border;
			public GameEntity EntityChield;
			public GameEntity EntityParent;


			public FindItems ( string border,
			                   GameEntity entityChield,
			                   GameEntity entityParent )
			{
				EntityChield = entityChield;
				Border = border;
				EntityParent = entityParent;
			}
		}


		public MatchService ( ) { }


		public override void Dispose ( ) { }

		/// <summary>
		/// Determines whether this instance has neighbors entity the specified entity.
		/// </summary>
		/// <returns><c>true</c> if this instance has neighbors entity the specified entity; otherwise, <c>false</c>.</returns>
		/// <param name="entity">Entity.</param>
		public bool IsHasNeighborsEntity ( GameEntity entity )
		{
			var pos = entity.itemPosition.Value + LeftNeighborOffset;
			var e = _contexts.game.GetEntityWithItemPosition( pos );
			if ( e != null && e.hasColor )
			{
				return true;
			}

			pos = entity.itemPosition.Value + TopNeighborOffset;
			e = _contexts.game.GetEntityWithItemPosition( pos );
			if ( e != null && e.hasColor )
			{
				return true;
			}

			pos = entity.itemPosition.Value + RightNeighborOffset;
			e = _contexts.game.GetEntityWithItemPosition( pos );
			if ( e != null && e.hasColor )
			{
				return true;
			}

			pos = entity.itemPosition.Value + BottomNeighborOffset;
			e = _contexts.game.GetEntityWithItemPosition( pos );
			if ( e != null && e.hasColor )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds all neighbors.
		/// </summary>
		/// <returns>All neighbors.</returns>
		/// <param name="entities">Entities for matching.</param>
		public List<GameEntity[]> FindAllNeighbors ( List<GameEntity> entities )
		{
			var result = new List<GameEntity[]> ();

			while ( entities.Count > 0 )
			{
				var list = new List<GameEntity>();
				var current = entities[ 0 ];
				entities.Remove( current );
				list.Add( current );
				FindNeighborsWideRecursive( current,
					entities,
					list );
				result.Add( list
					.ToArray() ); //we get unique entities array 
			}

			return result;
		}

		/// <summary>
		/// Finds the neighbors.
		/// </summary>
		/// <returns>The neighbors.</returns>
		/// <param name="current">Current.</param>
		/// <param name="entities">For this list we find entity neighbors.</param>
		public List<GameEntity> FindNeighbors ( GameEntity current,
		                                        List<GameEntity> entities )
		{
			var list = new List<GameEntity>();
			FindNeighborsWideRecursive( current,
				entities,
				list );
			return list;
		}

		/// <summary>
		/// The item position index is tried first, then the first entity with that local position.
		/// It returns an empty board element, or a colored item that is not being destroyed,
		/// force-destroyed or collision-animated. Any other existing entity gives null.
		/// </summary>
		GameEntity CheckCellForChocolate ( Vector2Int pos )
		{
			var e = _contexts.game.GetEntityWithItemPosition( pos );

			if ( e == null )
			{
				e = _contexts.game.GetEntitiesWithItemLocalPosition( pos ) 
					.FirstOrDefault();
			}

			if ( ( e != null && e.hasGameBoardElement &&
			       e.gameBoardElement.TypeCell ==
			       TypeCell.empty ) ||
			     ( e != null && e.hasColor && !e.isDestroy &&
			       !e.isForceDestroy && !e.hasCollisionAnimation ) )
			{
				return e;
			}

			// A vacant cell inside the board, x in 0 to Columns-1 and y in 0 to Rows-1, gets a new
			// entity with ItemPreviousPosition set to pos, so every call on such a cell adds an
			// entity. A vacant cell outside, such as (-1,3), gives null.
			if ( e == null  )
			{
				if (pos.x >= 0 &&
				    pos.y >= 0 &&
				    pos.x < Config.Columns &&
				    pos.y < Config.Rows)
				{
					var entity = _contexts.game.CreateEntity();
					entity.ReplaceItemPreviousPosition(pos);
					return entity;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Each item must have an item position. The cell above yields AppearBottom and the cell
		/// below yields AppearUp. A cell next to two items is reported once per item.
		/// </summary>
		public List<FindItems> FindChocolateSurroundingItems (
			List<GameEntity> currentItems )
		{
			var result = new List<FindItems> ();
			foreach ( var cur in currentItems )
			{
				var curCellCoords = cur.itemPosition.Value;
				var leftCell = CheckCellForChocolate( curCellCoords +
				                                      LeftNeighborOffset );
				if ( leftCell != null )
				{
					result.Add( new FindItems( "AppearLeft",
						leftCell,
						cur ) );
				}


				var rightCell = CheckCellForChocolate( curCellCoords +
				                                       RightNeighborOffset );
				if ( rightCell != null )
				{
					result.Add( new FindItems( "AppearRight",
						rightCell,
						cur ) );
				}


				var topCell = CheckCellForChocolate( curCellCoords +
				                                     TopNeighborOffset );
				if ( topCell != null )
				{
					result.Add( new FindItems( "AppearBottom",
						topCell,
						cur ) );
				}


				var bottomCell = CheckCellForChocolate( curCellCoords +
				                                        BottomNeighborOffset );
				if ( bottomCell != null )
				{
					result.Add( new FindItems( "AppearUp",
						bottomCell,
						cur ) );
				}
			}

			return result;
		}

		/// <summary>
		/// Items without a position are skipped. A passed buffer is appended to, and its existing
		/// entries also count in the duplicate check. Items of currentItems that touch each other
		/// are added too.
		/// </summary>
		public List<GameEntity> FindSurroundingItems (
			List<GameEntity> currentItems,
			List<GameEntity> buffer = null )
		{
			if ( buffer == null )
				buffer = new List<GameEntity>();

			foreach ( var cur in currentItems )
			{
				if ( !cur.hasItemPosition ) continue;
				var curCellCoords = cur.itemPosition.Value;

				var leftCell = GetEntityByPosition( curCellCoords +
				                                    LeftNeighborOffset );
				if ( leftCell != null && !buffer.Contains( leftCell ) )
					buffer.Add( leftCell );

				var rightCell = GetEntityByPosition( curCellCoords +
				                                     RightNeighborOffset );
				if ( rightCell != null && !buffer.Contains( rightCell ) )
					buffer.Add( rightCell );

				var topCell = GetEntityByPosition( curCellCoords +
				                                   TopNeighborOffset );
				if ( topCell != null && !buffer.Contains( topCell ) )
					buffer.Add( topCell );

				var bottomCell = GetEntityByPosition( curCellCoords +
				                                      BottomNeighborOffset );
				if ( bottomCell != null && !buffer.Contains( bottomCell ) )
					buffer.Add( bottomCell );
			}

			return buffer;
		}


		public int NeighborCount ( GameEntity current,
		                                List<GameEntity> entities )
		{
			var result = 0;
			// A sized item covers size.X by size.Y cells, counted rightward and upward from its
			// item position; otherwise it covers only its own cell. The list comes from ListPool
			// and is pushed back before returning.
			var itemSizes = ListPool<Vector2>.Pop();

			if ( current.hasSize )
			{
				for ( var i = 0; i < current.size.X; i++ )
				{
					for ( var j = 0; j < current.size.Y; j++ )
					{
						if ( !current.hasItemPosition )
						{
							continue;
						}

						itemSizes.Add( new Vector2(
							current.itemPosition.Value.x + i,
							current.itemPosition.Value.y + j ) );
					}
				}
			}
			else
			{
				if ( current.hasItemPosition )
				{
					itemSizes.Add( current.itemPosition.Value );
				}
			}


			foreach ( var item in itemSizes )
			{
				foreach ( var neighbor in entities )
				{
					var itemLeft = Vector2.zero;
					var itemTop = Vector2.zero;
					var itemRight = Vector2.zero;
					var itemBottom = Vector2.zero;

					// A colored candidate with a previous position is judged where it was before
					// moving. Otherwise its item position is used, and failing that its local
					// position, which must then exist.
					if ( neighbor.hasColor &&
					     neighbor.hasItemPreviousPosition )
					{
						itemLeft = neighbor.itemPreviousPosition.Value
						           + LeftNeighborOffset;
						itemTop = neighbor.itemPreviousPosition.Value
						          + TopNeighborOffset;
						itemRight = neighbor.itemPreviousPosition.Value
						            + RightNeighborOffset;
						itemBottom = neighbor.itemPreviousPosition.Value
						             + BottomNeighborOffset;
					}
					else if ( neighbor.hasItemPosition )
					{
						itemLeft = neighbor.itemPosition.Value
						           + LeftNeighborOffset;
						itemTop = neighbor.itemPosition.Value
						          + TopNeighborOffset;
						itemRight = neighbor.itemPosition.Value
						            + RightNeighborOffset;
						itemBottom = neighbor.itemPosition.Value
						             + BottomNeighborOffset;
					}
					else
					{
						itemLeft = neighbor.itemLocalPosition.Value +
						           ( Vector2 ) LeftNeighborOffset;
						itemTop = neighbor.itemLocalPosition.Value +
						          ( Vector2 ) TopNeighborOffset;
						itemRight = neighbor.itemLocalPosition.Value +
						            ( Vector2 ) RightNeighborOffset;
						itemBottom = neighbor.itemLocalPosition.Value +
						             ( Vector2 ) BottomNeighborOffset;
					}


					// Example: current sized 2 by 1 at (3,3) covers (3,3) and (4,3). A candidate
					// at (5,3) touches (4,3) and adds 1, one at (3,4) touches (3,3) and adds 1,
					// and one at (5,4) adds nothing.
					if ( itemLeft.Equals( item ) ||
					     itemRight.Equals( item ) ||
					     itemTop.Equals( item ) ||
					     itemBottom.Equals( item ) )
					{
						result++;
					}
				}
			}

			ListPool<Vector2>.Push( itemSizes );

			return result;
		}


		/// <summary>
		/// True when NeighborCount finds at least one adjacency.
		/// </summary>
		public bool IsNeighbor ( GameEntity current,
		                         List<GameEntity> entities )
		{
			return NeighborCount( current,
				entities ) > 0;
		}

		/// <summary>
		/// A consuming flood fill: found entities leave entities and join neighbors before the
		/// search recurses from them. Only the first loop pass can find new ones.
		/// </summary>
		void FindNeighborsWideRecursive ( GameEntity current,
		                                  List<GameEntity> entities,
		                                  List<GameEntity> neighbors )
		{
			if ( current == null || !current.hasItemPosition )
			{
				return;
			}

			var currentPosition = current.itemPosition.Value;
			// Each call has its own CheckData, so the recursive calls below cannot overwrite this
			// cell's targets or matches.
			var checkData = new CheckData
			{
				posLeft = currentPosition + LeftNeighborOffset,
				posTop = currentPosition + TopNeighborOffset,
				posRight = currentPosition + RightNeighborOffset,
				posBottom = currentPosition + BottomNeighborOffset,

				left = null,
				top = null,
				right = null,
				bottom = null
			};
			
			for ( var i = 0; i < entities.Count; i++ )
			{
				GetEntityByPosition( checkData,
					entities,
					neighbors );
				FindNeighborsWideRecursive( checkData.left,
					entities,
					neighbors );
				FindNeighborsWideRecursive( checkData.top,
					entities,
					neighbors );
				FindNeighborsWideRecursive( checkData.right,
					entities,
					neighbors );
				FindNeighborsWideRecursive( checkData.bottom,
					entities,
					neighbors );
			}
		}


		class CheckData
		{
			public Vector2Int posLeft;
			public Vector2Int posTop;
			public Vector2Int posRight;
			public Vector2Int posBottom;
			
			public GameEntity left;
			public GameEntity top;
			public GameEntity right;
			public GameEntity bottom;
		}
		
		/// <summary>
		/// Every entity in the list must have an item position, since it is read unchecked. Matches
		/// go to neighbors in top, right, bottom, left order, and the return value is always null.
		/// </summary>
		GameEntity GetEntityByPosition ( CheckData checkData,
		                                 List<GameEntity> entities,
		                                 List<GameEntity> neighbors )
		{
			GameEntity result = null;
			checkData.left = null;
			checkData.top = null;
			checkData.right = null;
			checkData.bottom = null;

			for ( var i = 0; i < entities.Count; i++ )
			{
				Vector2Int position = entities [ i ].itemPosition.Value;


				if ( position.x == checkData.posLeft.x && position.y ==
					 checkData.posLeft.y )
				{
					checkData.left = entities [ i ];
				}
				else if ( position.x == checkData.posTop.x && position.y ==
							checkData.posTop.y )
				{
					checkData.top = entities [ i ];
				}
				else if ( position.x == checkData.posRight.x && position.y ==
							checkData.posRight.y )
				{
					checkData.right = entities [ i ];
				}
				else if ( position.x == checkData.posBottom.x && position.y ==
							checkData.posBottom.y )
				{
					checkData.bottom = entities [ i ];
				}
			}

			if ( checkData.top != null )
			{
				entities.Remove( checkData.top );
				neighbors.Add( checkData.top );
			}

			if ( checkData.right != null )
			{
				entities.Remove( checkData.right );
				neighbors.Add( checkData.right );
			}

			if ( checkData.bottom != null )
			{
				entities.Remove( checkData.bottom );
				neighbors.Add( checkData.bottom );
			}

			if ( checkData.left != null )
			{
				entities.Remove( checkData.left );
				neighbors.Add( checkData.left );
			}


			return result;
		}

		/// <summary>
		/// Looks up the item position index directly, giving null for an empty cell.
		/// </summary>
		GameEntity GetEntityByPosition ( Vector2Int position )
		{
			return _contexts.game.GetEntityWithItemPosition( position );
		}
	}
}
