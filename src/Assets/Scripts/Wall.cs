using UnityEngine;

namespace AssemblyCSharp
{
	public class Wall: Terrain
	{
		public Wall():base(4, "wall", 0, 99, false)
		{}
	}
}
