/*
 * Keeps eight public lists of vertex records, one for each of four terrain edges and four corners,
 * all created empty in Awake; nothing here fills or reads them.
 */
using UnityEngine;
using System.Collections.Generic;


public class TerrainEdgeVerts : MonoBehaviour {

	public List<VertData> Top;
	public List<VertData> Left;
	public List<VertData> Right;
	public List<VertData> Bottom;

	public List<VertData> TopLeftCorner;
	public List<VertData> TopRightCorner;
	public List<VertData> BottomLeftCorner;
	public List<VertData> BottomRightCorner;

	/// <summary>
	/// The lists stay null until Awake runs, so other code that reads them earlier gets null.
	/// </summary>
	void Awake () {
		Top = new List<VertData>();
		Left = new List<VertData>();
		Right = new List<VertData>();
		Bottom = new List<VertData>();
		TopLeftCorner = new List<VertData>();
		TopRightCorner = new List<VertData>();
		BottomLeftCorner = new List<VertData>();
		BottomRightCorner = new List<VertData>();
	}

	/// <summary>
	/// Pairs a position and a normal with an int index; the constructor stores all three arguments
	/// as given.
	/// </summary>
	public class VertData {
		public Vector3 vert;
		public Vector3 normal;
		public int index;

		public VertData(Vector3 newVert,Vector3 newNormal,int vertIndex){
			vert = newVert;
			normal = newNormal;
			index = vertIndex;
		}
	}
}
