using UnityEngine;

namespace UnityEngineInternal
{
internal class SortUtility
{
	// SortBatch draws a batch's quads in increasing order along one of these
	public static readonly Vector3[] sortDirections = { Vector3.right, Vector3.left, Vector3.forward, Vector3.back };

	// The direction that points from the batch towards the camera, so that its quads are drawn back to front;
	// 4, no sort, for a camera over the batch
	public static int CalculateTargetSortIndex (Bounds bounds, Vector3 cameraPos)
	{
		Vector3 diff = cameraPos - bounds.center;
		Vector3 extents = bounds.extents;
		// A camera above the box in x and z gets 4, whatever its height.
		if (Mathf.Abs (diff.x) <= extents.x && Mathf.Abs (diff.z) <= extents.z)
			return 4;
		// The larger horizontal offset picks the axis; a tie between x and z goes to z.
		if (Mathf.Abs (diff.x) > Mathf.Abs (diff.z))
			return diff.x > 0 ? 0 : 1;
		return diff.z > 0 ? 2 : 3;
	}
}
}
