/*
 * Cavalier unit: passes the name "Cavalier" and five fixed integers to Unit.
 */
using UnityEngine;

namespace AssemblyCSharp{
	public class Cavalier : Unit
	{
		public Cavalier() : base("Cavalier", 5, 2, 1, 6, 1) {
		}
	}
}
