/*
 * Lancer unit stats: 5 HP, 2 ATK, 1 DEF, 4 MOV, range 1.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Lancer:Unit
	{
		public Lancer() : base("Lancer", 5, 2, 1, 4, 1)
		{
		}
	}
}
