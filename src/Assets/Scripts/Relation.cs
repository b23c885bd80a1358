/*
 * A weighted link to a neighbouring Vertex whose cost can be changed later; toString prints, for
 * example, "3_4 costs 2".
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Relation
	{
		private Vertex vertex;
		private int cost;
		
		public Relation(Vertex v, int c)
		{
			this.vertex = v;
			this.cost = c;
		}

		public int getCost()
		{
			return this.cost;
		}

		public void setCost(int c)
		{
			this.cost = c;
		}

		public Vertex getVertex()
		{
			return this.vertex;
		}

		public string toString()
		{
			return(this.vertex.toString() + " costs " + this.cost);
		}
	}
}
