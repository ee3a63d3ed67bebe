/*
 * Builds the tree instances into a binary space partition. Split measures a node and, while it
 * holds more than minimumInstances, asks SplitAlong for each horizontal axis in turn. SplitAlong
 * cuts near the median of the scaled positions, gives each side to a new child and calls Split on
 * both. The two methods alternate until every leaf is small or cannot be cut.
 */
using UnityEngine;
using System.Collections;

namespace UnityEngineInternal
{
internal partial class TreeBinaryTreeBuilder
{
	// Parts a node of more than minimumInstances trees across its longer horizontal side, left on the plane's
	// positive side, and parts its halves again. Inner nodes keep no instances; trees that can't be parted stay in one leaf.
	static void Split (TreeBinaryTree binTree, TreeDatabase.Prototype[] prototypes, Vector3 scale, int minimumInstances)
	{
		binTree.bounds = CalculateBounds (binTree.instances, prototypes, scale);
		if (binTree.instances.Length > minimumInstances)
		{
			Vector3 size = binTree.bounds.size;
			Vector3 longer = size.x >= size.z ? Vector3.right : Vector3.forward;
			Vector3 shorter = size.x >= size.z ? Vector3.forward : Vector3.right;
			if (SplitAlong (binTree, longer, prototypes, scale, minimumInstances) || SplitAlong (binTree, shorter, prototypes, scale, minimumInstances))
				return;
		}
		binTree.usedPrototypes = CalculateSupportedInstances (binTree.instances, prototypes);
	}

	static bool SplitAlong (TreeBinaryTree binTree, Vector3 axis, TreeDatabase.Prototype[] prototypes, Vector3 scale, int minimumInstances)
	{
		TreeInstance[] instances = binTree.instances;
		float[] keys = new float[instances.Length];
		for (int i=0;i<keys.Length;i++)
			keys[i] = Vector3.Dot (Vector3.Scale (instances[i].position, scale), axis);
		System.Array.Sort (keys);

		// Cut between the two different positions nearest the median
		int half = keys.Length / 2;
		int cut = -1;
		// Searches outward from the median for a step between neighbouring keys. For keys 1, 2, 2,
		// 2, 3, half is 2: d 0 finds no step at index 2, and d 1 finds 1 < 2 at index 1, so cut is
		// 1 and the plane lies at 1.5.
		for (int d=0;d<keys.Length && cut < 0;d++)
		{
			if (half - d >= 1 && keys[half - d - 1] < keys[half - d])
				cut = half - d;
			else if (half + d < keys.Length && half + d >= 1 && keys[half + d - 1] < keys[half + d])
				cut = half + d;
		}
		// Only all-equal keys leave cut at -1, since the search reaches every index from 1 up.
		if (cut < 0)
			return false;

		// GetSide is true above the plane, so left takes the larger keys.
		Plane plane = new Plane (axis, axis * ((keys[cut - 1] + keys[cut]) * 0.5f));
		ArrayList left = new ArrayList ();
		ArrayList right = new ArrayList ();
		foreach (TreeInstance instance in instances)
		{
			if (plane.GetSide (Vector3.Scale (instance.position, scale)))
				left.Add (instance);
			else
				right.Add (instance);
		}
		if (left.Count == 0 || right.Count == 0)
			return false;

		binTree.splittingPlane = plane;
		binTree.instances = null;
		binTree.left = new TreeBinaryTree ();
		binTree.left.instances = (TreeInstance[])left.ToArray (typeof(TreeInstance));
		binTree.right = new TreeBinaryTree ();
		binTree.right.instances = (TreeInstance[])right.ToArray (typeof(TreeInstance));
		Split (binTree.left, prototypes, scale, minimumInstances);
		Split (binTree.right, prototypes, scale, minimumInstances);
		return true;
	}
}
}
