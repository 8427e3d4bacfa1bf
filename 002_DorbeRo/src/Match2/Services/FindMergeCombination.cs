/*
 * Decides which power-up merge a move triggers. Starting from one entity, it gathers the power-ups
 * connected to it through orthogonally adjacent cells. It then picks a combination from the kinds
 * found and chooses a head entity for it. The flood fill moves each found entity out of a working
 * copy of the PowerUp group into the result, so each is collected once. When a combination is
 * chosen, the group gets PowerUpAnimation components, with the head's flag set true.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Match2.Services
{
	/// <summary>
	/// The chosen combination and the entity leading it; Head stays null when the combination is
	/// None.
	/// </summary>
	public class MergeCombination
	{
		public Combination Combination;
		public GameEntity  Head;
	}

	public class FindMergeCombination : BaseService
	{
		/// <summary>
		/// These are Vector2 offsets compared field by field with the integer item positions, which
		/// is exact for whole numbers.
		/// </summary>
		static readonly Vector2 LeftNeighborOffset   = new Vector2( -1,
			0 );

		static readonly Vector2 TopNeighborOffset    = new Vector2( 0,
			1 );

		static readonly Vector2 RightNeighborOffset  = new Vector2( 1,
			0 );

		static readonly Vector2 BottomNeighborOffset = new Vector2( 0,
			-1 );

		public FindMergeCombination ( ) { }

		public override void Dispose ( ) { }

		/// <summary>
		/// HasTwoRocket tests the same thing as HasRocket, so any rocket in the group selects
		/// TwoRocket in the first check.
		/// </summary>
		static Predicate<GameEntity> HasTwoRocket          = ( x ) => x.hasRocket;
		static Predicate<GameEntity> HasBomb               = ( x ) => x.hasBomb;
		static Predicate<GameEntity> HasRocket             = ( x ) => x.hasRocket;
		static Predicate<GameEntity> HasColorCompass       = ( x ) => x.hasColorCompass;


		/// <summary>
		/// Finds the combination.
		/// </summary>
		/// <returns>The combination.</returns>
		/// <param name="current">Current.</param>
		/// <param name="mergEntities">The connected power-up entities.</param>
		public MergeCombination FindCombination ( GameEntity current,
		                                          out List<GameEntity> mergEntities )
		{
			var group = _contexts.game.GetGroup( GameMatcher.AllOf( GameMatcher.PowerUp ) );
			var powerUpEntities = new List<GameEntity> ();

			group.GetEntities( powerUpEntities );
			var allNeighbors = new List<GameEntity> ();
			// The search does not add current itself; it appears in the list only if it is a
			// power-up and a neighbor's scan reaches its cell.
			FindNeighborsWideRecursive( current,
				powerUpEntities,
				allNeighbors );

			// Later checks overwrite earlier ones. From lowest to highest the priority is
			// TwoRocket, BigRadialBomb, bomb with rocket, ColorCompassLineBomb,
			// ColorCompassRadialBomb, BigColorCompass.
			var currentCombination = Combination.None;
			var mergeCombination = new MergeCombination();
			if ( allNeighbors.Find( HasTwoRocket ) !=
			     null )
			{
				currentCombination = Combination.TwoRocket;
				mergeCombination.Head = current;
			}

			if ( allNeighbors.Find( HasBomb ) !=
			     null )
			{
				currentCombination = Combination.BigRadialBomb;
				mergeCombination.Head = current;
			}

			// Example: one bomb and one rocket give RadialBombLineRocket led by current. Two bombs
			// and a rocket give BigRadialBomb led by the first bomb in search order.
			if (
				allNeighbors.Find( HasBomb ) !=
				null )
			{
				if ( allNeighbors.Find( HasRocket ) !=
				     null )
				{
					var neighbors = allNeighbors.FindAll( HasBomb );
					if ( neighbors.Count == 1 )
					{
						currentCombination =
							Combination.RadialBombLineRocket;
						mergeCombination.Head = current;
					}
					else
					{
						var head = allNeighbors.Find( HasBomb );
						currentCombination = Combination.BigRadialBomb;
						mergeCombination.Head = head;
					}
				}
			}

			if ( allNeighbors.Find( HasRocket ) !=
			     null ) //Color compass lines
			{
				if ( allNeighbors.Find( HasColorCompass ) != null )
				{
					currentCombination = Combination.ColorCompassLineBomb;
					// When current is not a compass, the first compass found leads instead; the
					// radial and big compass cases below do the same.
					if ( !current.hasColorCompass )
					{
						mergeCombination.Head =
							allNeighbors.Find( HasColorCompass );
					}
					else
					{
						mergeCombination.Head = current;
					}
				}
			}

			if ( allNeighbors.Find( HasBomb ) !=
			     null ) //Color compass radial
			{
				if ( allNeighbors.Find( HasColorCompass ) != null )
				{
					currentCombination = Combination.ColorCompassRadialBomb;
					if ( !current.hasColorCompass )
					{
						mergeCombination.Head =
							allNeighbors.Find( HasColorCompass );
					}
					else
					{
						mergeCombination.Head = current;
					}
				}
			}

			//big color compass
			var ccCounter = allNeighbors.FindAll( HasColorCompass );
			// Two or more compasses in the group override every earlier result.
			if ( ccCounter.Count > 1 ) //Big color compass
			{
				currentCombination = Combination.BigColorCompass;
				if ( !current.hasColorCompass )
				{
					mergeCombination.Head =
						allNeighbors.Find( HasColorCompass );
				}
				else
				{
					mergeCombination.Head = current;
				}
			}

			// Every group member except the head gets a non-head animation unless it already has
			// one. The head always gets the head animation, replacing any component it already
			// carries.
			if ( currentCombination != Combination.None )
			{
				foreach ( var entity in allNeighbors )
				{
					if ( mergeCombination.Head != entity &&
					     !entity.hasPowerUpAnimation )
					{
						entity.AddPowerUpAnimation( currentCombination,
							false,
							false );
					}
				}

				// Head is non-null here because every branch that sets a combination also sets it.
				mergeCombination.Head.ReplacePowerUpAnimation( currentCombination,
					true,
					false );
			}

			// This is filled even when the combination is None, so the caller always gets the
			// collected power-ups.
			mergEntities = allNeighbors;

			MVC.Log.Info( Channel.PowerUpSystem,
				"FindMergeCombination -> combatation " + currentCombination );
			mergeCombination.Combination = currentCombination;
			return mergeCombination;
		}

		/// <summary>
		/// A recursive flood fill that consumes entities: each entity found is moved into neighbors
		/// before the search recurses from it. Only the first loop pass can find anything, since
		/// found cells are already removed. Later passes get four nulls, and their recursive calls
		/// return at once.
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


			var posLeft = currentPosition + LeftNeighborOffset;
			var posTop = currentPosition + TopNeighborOffset;
			var posRight = currentPosition + RightNeighborOffset;
			var posBottom = currentPosition + BottomNeighborOffset;
			GameEntity left = null;
			GameEntity top = null;
			GameEntity right = null;
			GameEntity bottom = null;
			for ( var i = 0; i < entities.Count; i++ )
			{
				GetEntityByPosition( posLeft,
					posTop,
					posRight,
					posBottom,
					out left,
					out top,
					out right,
					out bottom,
					entities,
					neighbors );
				FindNeighborsWideRecursive( left, entities, neighbors );
				FindNeighborsWideRecursive( top, entities, neighbors );
				FindNeighborsWideRecursive( right, entities, neighbors );
				FindNeighborsWideRecursive( bottom, entities, neighbors );
			}
		}

		/// <summary>
		/// Scans entities for the four target cells and fills the out parameters. Found entities
		/// move to neighbors in top, right, bottom, left order. The return value is always null.
		/// </summary>
		GameEntity GetEntityByPosition ( Vector2 posLeft,
		                                 Vector2 posTop,
		                                 Vector2 posRight,
		                                 Vector2 posBottom,
		                                 out GameEntity eLeft,
		                                 out GameEntity eTop,
		                                 out GameEntity eRight,
		                                 out GameEntity eBottom,
		                                 List<GameEntity> entities,
		                                 List<GameEntity> neighbors )
		{
			GameEntity result = null;
			eLeft = null;
			eTop = null;
			eRight = null;
			eBottom = null;

			for ( var i = 0; i < entities.Count; i++ )
			{
				if ( !entities[ i ].hasItemPosition )
				{
					continue;
				}


				Vector2Int position = entities[ i ].itemPosition.Value;


				if ( position.x == posLeft.x && position.y == posLeft.y )
				{
					eLeft = entities[ i ];
				}
				else if ( position.x == posTop.x && position.y == posTop.y )
				{
					eTop = entities[ i ];
				}
				else if ( position.x == posRight.x &&
				          position.y == posRight.y )
				{
					eRight = entities[ i ];
				}
				else if ( position.x == posBottom.x &&
				          position.y == posBottom.y )
				{
					eBottom = entities[ i ];
				}
			}

			if ( eTop != null )
			{
				entities.Remove( eTop );
				neighbors.Add( eTop );
			}

			if ( eRight != null )
			{
				entities.Remove( eRight );
				neighbors.Add( eRight );
			}

			if ( eBottom != null )
			{
				entities.Remove( eBottom );
				neighbors.Add( eBottom );
			}

			if ( eLeft != null )
			{
				entities.Remove( eLeft );
				neighbors.Add( eLeft );
			}

			return result;
		}
	}
}
