using UnityEngine;

public static class Bezier {

	/// <summary>
	/// Quadratic Bézier: (1-t)²p0 + 2(1-t)t p1 + t²p2, with t clamped to 0..1.
	/// </summary>
	public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		return
			oneMinusT * oneMinusT * p0 +
			2f * oneMinusT * t * p1 +
			t * t * p2;
	}

	/// <summary>
	/// t is not clamped here, unlike GetPoint.
	/// </summary>
	public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
		return
			2f * (1f - t) * (p1 - p0) +
			2f * t * (p2 - p1);
	}
}

public class CurveHands : MonoBehaviour
{
	public Vector3[] points;
	public int lineSteps = 10;
	public int PipeSteps = 50;

	public float radius = 1f;

	

	 private Mesh mesh;
    private Vector3[] vertices;
    private int[] triangles;

    private void Awake()
    {
        // The new mesh is assigned to the filter and stored in one statement, so both refer to the
        // same mesh.
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Pipe";

		SetVertices();
		SetTriangles();

        mesh.RecalculateNormals();
    }

    private void SetVertices()
    {
        // The rings of OnDrawGizmos, in the object's own space.
        vertices = new Vector3[(lineSteps + 1) * PipeSteps];
        for (int i = 0; i <= lineSteps; i++)
        {
            Vector3 pointOnLine = Bezier.GetPoint(points[0], points[1], points[2], (float)i / lineSteps);
            Vector3 direction = Bezier.GetFirstDerivative(points[0], points[1], points[2], (float)i / lineSteps).normalized;
            Vector3 rim = Vector3.Cross(direction, Vector3.up);
            for (int v = 0; v < PipeSteps; v++)
            {
                vertices[i * PipeSteps + v] = (Quaternion.AngleAxis((float)v / PipeSteps * 360, direction) * rim).normalized * radius + pointOnLine;
            }
        }
        mesh.vertices = vertices;
    }

    private void SetTriangles()
    {
        // Two triangles join each vertex and the next round its ring to the same two on the next ring.
        triangles = new int[lineSteps * PipeSteps * 6];
        for (int i = 0; i < lineSteps * PipeSteps; i++)
        {
            int a = i, b = i - i % PipeSteps + (i + 1) % PipeSteps;
            int[] quad = { a, b, a + PipeSteps, b, b + PipeSteps, a + PipeSteps };
            quad.CopyTo(triangles, i * 6);
        }
        mesh.triangles = triangles;
    }
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, giving a straight
	/// default curve.
	/// </summary>
	public void Reset () {
		points = new Vector3[] {
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f)
		};
	}

	public Vector3 GetPoint (float t) {
		return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], t));
	}

	/// <summary>
	/// Subtracting the transformed origin removes translation, leaving only rotation and scale
	/// applied to the direction.
	/// </summary>
	public Vector3 GetVelocity (float t) {
		return
			transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], t)) -
			transform.position;
	}

	public Vector3 GetDirection (float t) {
		return GetVelocity(t).normalized;
	}

	

	void OnDrawGizmos () {
		
		// i runs to lineSteps, so the last ring is drawn at the curve's end point, t = 1, as in the mesh.
		for (int i = 0; i <= lineSteps; i++)
		{

			// Use the Vector Cross Product to Get the UP from the gradient at that line segment.

			Vector3 pointOnLine = GetPoint((float)i / lineSteps);
			// Crossing the tangent with up gives a sideways vector; this fails to zero when the
			// curve points straight up.
			Vector3 pointRim = Vector3.Cross(GetDirection((float)i / lineSteps), Vector3.up) + pointOnLine;

			for (int v = 0; v < PipeSteps; v++)
			{
				// rotate the (pointRim - pointOnLine) rotate around the z-axis (gradient of the curve at that point)
				Vector3 pointV = (pointRim - pointOnLine);
				// Rotating the sideways vector about the tangent traces a ring; for example
				// PipeSteps 50 gives 7.2 degrees per step.
				pointV = (Quaternion.AngleAxis((float)v / PipeSteps * 360, GetDirection((float)i / lineSteps)) * pointV).normalized;
				pointV *= radius;
				Gizmos.DrawSphere(pointV  + pointOnLine, 0.1f);
			}
		}

	}
}
