/*
 * Scans a fixed 9 by 9 block of cells, x and y from 0 to 8, and appends each cell with no entity
 * at that item position to the caller's list, which is not cleared first.
 */
using System.Collections.Generic;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
	public class EmptyCellService : BaseService
	{
		public EmptyCellService ( ) { }


		public void GetEmptyPositions ( ref List<Vector2> buffer )
		{
			for ( var x = 0; x < 9; x++ )
			{
				for ( var y = 0; y < 9; y++ )
				{
					var pos = new Vector2( x,
						y );

					var entity = _contexts.game.GetEntityWithItemPosition( new Vector2Int(
						( int ) pos.x,
						( int ) pos.y ) );
					
					if ( entity == null )
					{
						buffer.Add( pos );
					}
				}
			}
		}


		public override void Dispose ( ) { }
	}
}
