/*
 * Plain data holder pairing a rule number with two mesh lists, both starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshCornerData {
	public  int ruleNumber;
	public List<Mesh> meshesData=new List<Mesh>();
	public List<Mesh> subMeshesData=new List<Mesh>();



}
