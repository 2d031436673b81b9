// Stand-in for the spline asset that the camera follows: a path through its child transforms in order,
// straight between nodes.
using System.Linq;
using UnityEngine;

public class Spline : MonoBehaviour
{
	public Vector3 GetPositionOnSpline(float param)
	{
		Vector3[] nodes = transform.children.Select(t => t.position).ToArray();
		if (nodes.Length == 1) return nodes[0];
		float f = Mathf.Clamp01(param) * (nodes.Length - 1);
		int i = System.Math.Min((int)f, nodes.Length - 2);
		return Vector3.Lerp(nodes[i], nodes[i + 1], f - i);
	}

	/// <summary>Samples the path in ten steps, then narrows around the best sample iterations times.</summary>
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		float best = 0, from = 0, to = 1;
		for (int k = 0; k <= iterations; k++)
		{
			float step = (to - from) / 10;
			for (int i = 0; i <= 10; i++)
				if (Vector3.Distance(GetPositionOnSpline(from + i * step), point) < Vector3.Distance(GetPositionOnSpline(best), point)) best = from + i * step;
			from = Mathf.Max(0, best - step);
			to = Mathf.Min(1, best + step);
		}
		return best;
	}
}
