/*
 * Forest terrain: passes the string "forest" and fixed values to Terrain.
 */
using UnityEngine;
namespace AssemblyCSharp{
	public class Forest : Terrain
	{
		public Forest (): base(2, "forest", 1, 2, false) {

		}
	}
}
