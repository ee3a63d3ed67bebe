/*
 * Builds and grows the spatial tree of tree instances. Build wraps the instance array in a root
 * node and hands it to Split. Add follows the splitting planes down to a leaf, widening the bounds
 * of each node it visits. It appends the instance while the leaf holds fewer than twice
 * minimumInstances and returns false otherwise, so the caller can rebuild. Instance positions are
 * multiplied by scale before any bounds or plane test.
 */
using UnityEngine;
using System.Collections;

namespace UnityEngineInternal
{
internal partial class TreeBinaryTreeBuilder
{	
	private static TreeInstance[] AddToArray (TreeInstance[] arr, TreeInstance instance)
	{
		TreeInstance[] newArr = new TreeInstance[arr.Length + 1];
		System.Array.Copy (arr, 0, newArr, 0, arr.Length);
		newArr[arr.Length] = instance.Clone();
		return newArr;
	}
	
	public static bool Add (TreeBinaryTree binTree, TreeInstance instance, TreeDatabase.Prototype[] prototypes, Vector3 scale, int minimumInstances)
	{
		// Widening every node on the path, inner nodes included, keeps the ancestors' culling
		// bounds covering the new tree.
		EncapsulateBounds (ref binTree.bounds, instance, prototypes, scale);
		if (binTree.left == null)
		{
			// Changing a leaf invalidates its batch: sortIndex -1 marks it unsorted, and a visible
			// mesh is destroyed so RenderBatch builds it again.
			binTree.sortIndex = -1;
			if (binTree.visible != 0)
			{
				binTree.visible = 0;
				Object.DestroyImmediate (binTree.mesh);
				binTree.mesh = null;
			}

			if (binTree.instances == null)
			{
				binTree.instances = new TreeInstance[1];
				binTree.instances[0] = instance;
				// The bounds are recomputed from the single instance, so they don't keep the point
				// they were previously centred on.
				binTree.bounds = CalculateBounds(binTree.instances, prototypes, scale);
				binTree.usedPrototypes = CalculateSupportedInstances(binTree.instances, prototypes);
				return true;
			}
			else if (binTree.instances.Length < minimumInstances * 2)
			{
				// A leaf accepts up to 2 × minimumInstances. With 500 that is 1000 instances,
				// after which Add returns false.
				binTree.instances = AddToArray(binTree.instances, instance);
				EncapsulateBounds (ref binTree.bounds, instance, prototypes, scale);
				binTree.usedPrototypes = CalculateSupportedInstances(binTree.instances, prototypes);
				return true;
			}
			return false;
		}
		
		Vector3 position = Vector3.Scale (instance.position, scale);
		// GetSide true routes the instance to the left child. RenderRecurse tests the same plane.
		if (binTree.splittingPlane.GetSide (position))
		{
			return Add (binTree.left, instance, prototypes, scale, minimumInstances);
		}
		else
		{
			return Add (binTree.right, instance, prototypes, scale, minimumInstances);
		}
	}
	
	public static TreeBinaryTree Build (TreeInstance[] instances, TreeDatabase.Prototype[] prototypes, Vector3 scale, int minimumInstances)
	{
		TreeBinaryTree binTree = new TreeBinaryTree();
		// An empty input gives a root with null instances and null children, which RenderRecurse
		// visits without drawing anything.
		if (instances.Length == 0)
			return binTree;
		binTree.instances = instances;
		Split(binTree, prototypes, scale, minimumInstances);
		
		return binTree;
	}
	
	static Bounds CalculateBounds (TreeInstance[] instances, TreeDatabase.Prototype[] prototypes, Vector3 scale)
	{
		// The bounds are seeded at the first instance with zero size, so instances must be
		// non-empty.
		Bounds bounds = new Bounds (Vector3.Scale(instances[0].position, scale), Vector3.zero);
		foreach (TreeInstance tree in instances)
		{
			Vector3 position = Vector3.Scale (tree.position, scale);
			Vector3 widthScale = new Vector3(tree.widthScale, tree.heightScale, tree.widthScale);
			// The prototype bounds are scaled per axis by width, height and width, then offset by
			// the scaled position.
			bounds.Encapsulate (position + Vector3.Scale (widthScale, prototypes[tree.prototypeIndex].bounds.min));
			bounds.Encapsulate (position + Vector3.Scale (widthScale, prototypes[tree.prototypeIndex].bounds.max));
		}
		
		return bounds;
	}
	
	static void EncapsulateBounds (ref Bounds bounds, TreeInstance instance, TreeDatabase.Prototype[] prototypes, Vector3 scale)
	{
		Vector3 position = Vector3.Scale (instance.position, scale);
		Vector3 widthScale = new Vector3(instance.widthScale, instance.heightScale, instance.widthScale);
		bounds.Encapsulate (position + Vector3.Scale (widthScale, prototypes[instance.prototypeIndex].bounds.min));
		bounds.Encapsulate (position + Vector3.Scale (widthScale, prototypes[instance.prototypeIndex].bounds.max));
	}
	
	static int[] CalculateSupportedInstances (TreeInstance[] instances, TreeDatabase.Prototype[] prototypes)
	{
		// Indexing by prototypeIndex requires each index to be below prototypes.Length. The result
		// is the distinct indices in ascending order, so prototype indices [2,0,2] give {0,2}.
		bool[] found = new bool[prototypes.Length];
		foreach (TreeInstance instance in instances)
			found[instance.prototypeIndex] = true;
		
		ArrayList supported = new ArrayList();
		for (int i=0;i<found.Length;i++)
			if (found[i])
				supported.Add (i);
		
		return supported.ToArray (typeof(int)) as int[];
	}
}
}
