/*
 * Archer unit: passes the name "Archer" and five fixed integers to Unit.
 */
using UnityEngine;

namespace AssemblyCSharp{
	public class Archer : Unit{
		public Archer() : base("Archer", 4, 2, 1, 3, 3){
		}
	}
}
