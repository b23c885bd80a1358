/*
 * A graph node for a grid cell, holding its coordinates, weighted links to its neighbours, a
 * best-known distance and the vertex it was reached from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class Vertex
	{
		private int X;
		private int Y;
		private List<Relation> nearByList;
		private int minDistance;
		private Vertex previousVertex;

		public Vertex()
		{}
		
		public Vertex(int x, int y)
		{
			this.X = x;
			this.Y = y;
			this.nearBy = new List<Relation>();
			// int.MaxValue marks a vertex that no path has reached yet.
			this.minDist = int.MaxValue;
		}
		
		private List<Relation> nearBy
		{
			get { return  nearByList; } 
			set { nearByList = value; } 
		}

		private int minDist
		{
			get { return  minDistance; } 
			set { minDistance = value; } 
		}

		private Vertex previous
		{
			get { return  previousVertex; } 
			set { previousVertex = value; } 
		}

		public void addRelation(Relation r)
		{
			this.nearBy.Add(r);
		}

		public void setMinDist(int d)
		{
			this.minDist = d;
		}

		public int getMinDist()
		{
			return this.minDist;
		}

		public List<Relation> getNearBy()
		{
			return this.nearBy;
		}

		public void setPrevious(Vertex v)
		{
			this.previous = v;
		}

		/// <summary>
		/// Following getPrevious back from a vertex gives the route it was reached by, ending where
		/// previous was never set.
		/// </summary>
		public Vertex getPrevious()
		{
			return this.previous;
		}

		public int getX()
		{
			return this.X;
		}

		public int getY()
		{
			return this.Y;
		}

		public string toString()
		{
			return (this.X + "_" + this.Y);
		}

		public int compareTo(Vertex v)
		{
			// Orders vertices by minDist, so unreached vertices at int.MaxValue sort last.
			return this.minDist.CompareTo(v.minDist);
		}
	}
}
