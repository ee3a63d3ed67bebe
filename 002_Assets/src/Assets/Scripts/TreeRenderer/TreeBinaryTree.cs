/*
 * Node of a spatial split: inner nodes have a plane and two children, and leaves hold instances,
 * bounds and a batch billboard mesh.
 */
using UnityEngine;

namespace UnityEngineInternal
{
internal class TreeBinaryTree
{
	public TreeInstance[]		instances = null;
		
	public Bounds		bounds = new Bounds();
	public Mesh			mesh = null;
	public int			sortIndex = 0;
	public int			targetSortIndex = 0;
	public int			visible = 0;
	
	public Plane		splittingPlane = new Plane();
	
	public int[]		usedPrototypes = null;
	
	public TreeBinaryTree left = null;
	public TreeBinaryTree right = null;
}
}
