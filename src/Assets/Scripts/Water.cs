/*
 * Water terrain: id 3, defense -1, movement reduction 3, no healing.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Water: Terrain
	{
		public Water():base(3, "water", -1, 3, false)
		{}
	}
}
