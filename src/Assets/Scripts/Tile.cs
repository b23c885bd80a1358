/*
 * One grid cell holding its coordinates, its Terrain and the Unit standing on it, which is null
 * when the cell is empty.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Tile
	{
		private int X;
		private int Y;
		public Unit Unit;
		public Terrain Terrain;

		public Tile()
		{}
		
		public Tile(int x, int y, Terrain t)
		{
			this.X = x;
			this.Y = y;
			this.Terrain = t;
			this.Unit = null;
		}

		public string toDebug()
		{
			return ("Tile " + this.X + "-" + this.Y + " is a "+ this.Terrain);
		}

		public int getX()
		{
			return this.X;
		}

		public int getY()
		{
			return this.Y;
		}

		/// <summary>
		/// This delegates to the terrain, so it and getTerrainDef need a Terrain, which the
		/// parameterless constructor leaves null.
		/// </summary>
		public int getMoveRed()
		{
			return this.Terrain.getMoveRed();
		}

		public void setUnit(Unit u)
		{
			this.Unit = u;
		}

		public Unit getUnit()
		{
			return this.Unit;
		}

		public Terrain getTerrain()
		{
			return this.Terrain;
		}

		public int getTerrainDef()
		{
			return this.Terrain.getBonusDef();
		}
	}
}
