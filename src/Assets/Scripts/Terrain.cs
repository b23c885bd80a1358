/*
 * Describes a terrain type whose values are set once in the constructor: id, type name, defense
 * bonus, movement reduction and a heal flag. Only the reduction and the bonus have public getters,
 * and the heal flag is read only by toString. For Plain, toString yields "plain: +0def -1mov
 * Falseheal".
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class Terrain
	{
		private readonly int id;
		private readonly string type;
		private readonly int bonusDef;
		private readonly int moveRed;
		private readonly bool isHeal;
		
		public Terrain() {}

		public Terrain(int id, string t, int def, int red, bool h)
		{
			this.id = id;
			this.type = t;
			this.bonusDef = def;
			this.moveRed = red;
			this.isHeal = h;
		}

		public int Id
		{
			get{ return this.id;}
		}

		public string Type
		{
			get{ return this.type;}
		}

		private int BonusDef
		{
			get{ return this.bonusDef;}
		}

		private int MoveRed
		{
			get{ return this.moveRed;}
		}

		private bool Heal
		{
			get{ return this.isHeal;}
		}

		public string toString()
		{
			return (this.Type + ": +" + this.BonusDef + "def -" + this.MoveRed + "mov " + this.Heal + "heal");
		}

		public int getMoveRed()
		{
			return this.MoveRed;
		}

		public int getBonusDef()
		{
			return this.BonusDef;
		}
	}
}
