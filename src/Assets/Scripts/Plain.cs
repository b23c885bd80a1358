/*
 * Plain terrain: id 1, no defense bonus, movement reduction 1, no healing.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Plain: Terrain
	{
		public Plain():base(1, "plain", 0, 1, false)
		{}
		
	}
}
