/*
 * Base for all unit classes. It holds combat stats, the owner, the board position, and a sprite
 * whose Animator booleans "move" and "wait" also serve as the unit's action state. Each unit gets
 * an id from a shared counter, and its class name picks a static advantage list, so attacks on a
 * listed class deal double damage. setSprite must be called before move, wait, canAct or idle.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

namespace AssemblyCSharp
{
	public abstract class Unit
	{
		/// <summary>
		/// Interlocked.Increment gives the first unit id 1 and keeps ids unique even if units are
		/// built on several threads.
		/// </summary>
		private static int NextId;
		/// <summary>
		/// The advantage triangle: a Cavalier beats Archers, a Lancer beats Cavaliers and an Archer
		/// beats Lancers. Every unit of one class shares the same list instance.
		/// </summary>
		private static List<string> Cavalier = new List<string>{"Archer"};
		private static List<string> Lancer = new List<string>{"Cavalier"};
		private static List<string> Archer = new List<string>{"Lancer"};
		private GameObject sprite;
		
		private readonly int id;
		private readonly string _class;
		private Tile position;
		private int maxHitPoints;
		private int currentHitPoints;
		private int attack;
		private int defense;
		private int movement;
		private int range;
		private readonly List<string> advantage;
		/// <summary>
		/// Owner is 0 until setOwner is called.
		/// </summary>
		private int Owner;
		
		public Unit()
		{
		}
		public Unit(string c, int hp, int atk, int def, int mov, int r)
		{
			this.id = Interlocked.Increment(ref NextId);
			this._class = c;
			this.maxHP = hp;
			this.currentHP = hp;
			this.ATK = atk;
			this.DEF = def;
			this.MOV = mov;
			this.RNG = r;
			this.advantage = this.GetAdvantages(c);
			this.Owner = 0;
			this.sprite = null;
		}
		
		public int Id
		{
			get{ return this.id;}
		}

		private string Class
		{
			get{ return this._class;}
		}

		private Tile Position
		{
			get { return  position; } 
			set { position = value; } 
		}

		private int maxHP
		{
			get { return  maxHitPoints; } 
			set { maxHitPoints = value; } 
		}

		private int currentHP
		{
			get { return  currentHitPoints; } 
			set { currentHitPoints = value; } 
		}

		private int ATK
		{
			get { return  attack; } 
			set { attack = value; } 
		}

		private int DEF
		{
			get { return  defense; } 
			set { defense = value; } 
		}

		private int MOV
		{
			get { return  movement; } 
			set { movement = value; } 
		}

		private int RNG
		{
			get { return  range; } 
			set { range = value; } 
		}

		private List<string> Advantage
		{
			get{ return this.advantage;}
		}

		public int getId()
		{
			return this.Id;
		}

		public string getClass()
		{
			return this.Class;
		}

		public int getRange()
		{
			return this.RNG;
		}

		public Tile getPosition()
		{
			return this.Position;
		}

		public void setPosition(Tile p)
		{
			this.Position = p;
		}
		public int getMovement()
		{
			return this.MOV;
		}

		public int getOwner()
		{
			return this.Owner;
		}

		public void setOwner(int o)
		{
			this.Owner = o;
		}

		public void recoverHP()
		{
			// Heals 20% of max HP using integer division, capped at the max. A max of 5 gives
			// 10/10 = 1 HP, while a max of 4 gives 8/10 = 0.
			this.currentHP = Mathf.Min(this.currentHP + (this.maxHP * 2 / 10), this.maxHP);
			Debug.Log("Unit "+this.Id+" recovered "+(this.maxHP * 2 / 10)+" HP and now it has "+this.currentHP);
		}

		public void loseHP(int dmg)
		{
			// There is no lower clamp, so HP can go negative; isDead treats anything below 1 as
			// dead.
			this.currentHP -= dmg;
		}

		public int getCurrentHP()
		{
			return this.currentHP;
		}

		public int getAtk()
		{
			return this.ATK;
		}

		public int getDef()
		{
			return this.DEF;
		}

		public bool isDead()
		{
			return this.currentHP < 1;
		}

		public void move(Tile t)
		{
			this.Position = t;
			this.sprite.transform.position = new Vector2(t.getX(), t.getY());
			this.sprite.GetComponent<Animator>().SetBool("move", false);
		}

		public void setSprite(GameObject s)
		{
			this.sprite = s;
			this.sprite.GetComponent<Animator>().SetBool("move", false);
			this.sprite.GetComponent<Animator>().SetBool("wait", false);
		}

		public GameObject getSprite()
		{
			return this.sprite;
		}

		public void wait()
		{
			this.sprite.GetComponent<Animator>().SetBool("wait", true);
		}

		public bool canAct()
		{
			// A unit can act until wait() sets the Animator's "wait" flag; only idle and setSprite
			// clear it again.
			return !this.sprite.GetComponent<Animator>().GetBool("wait");
		}

		public void move()
		{
			this.sprite.GetComponent<Animator>().SetBool("move", true);
		}

		public void idle()
		{
			this.sprite.GetComponent<Animator>().SetBool("move", false);
			this.sprite.GetComponent<Animator>().SetBool("wait", false);
		}

		public int damageDealtTo(string enemy)
		{
			// For example, a Lancer with ATK 2 deals 4 to a "Cavalier" and 2 to any other class.
			if(this.Advantage.Contains(enemy))
			{
				return this.ATK * 2;
			}else
			{
				return this.ATK;
			}
		}

		private List<string> GetAdvantages(string c)
		{
			switch(c)
			{
				case "Cavalier" : return Cavalier;
				case "Archer" : return Archer;
				case "Lancer" : return Lancer;
				// Any other class name gets a null list.
				default: return null;
			}
		}
	}
}
