/*
 * Shows this object's EdgeCollider2D outline, also in the editor through ExecuteInEditMode: Start
 * copies the collider points once and passes them to a LineRenderer, and OnDrawGizmos draws them
 * as blue scene lines.
 */
using UnityEngine;


[ExecuteInEditMode]
public class visibleCollider : MonoBehaviour {
    EdgeCollider2D thisCollider;

    Vector2[] points;
    Vector3 _t;
    void Start()
    {
        thisCollider = (EdgeCollider2D)GetComponent("EdgeCollider2D");
        points = thisCollider.points;
        _t = thisCollider.transform.position;
        SetLine();
	}

    void SetLine()
    {
        Vector3[] pp = new Vector3[points.Length];
        int i = 0;
        foreach (Vector2 point in points)
        {
            // Points are written in reverse order, so the last collider point becomes the first
            // line vertex.
            pp[pp.Length - i - 1] = point;
            pp[pp.Length - i - 1] += transform.position;
            pp[pp.Length - i - 1].z += 5f;
            i++;
        }
        LineRenderer temp = GetComponent<LineRenderer>();
        temp.SetVertexCount(pp.Length);
        temp.SetPositions(pp);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        for (int i = 0; i < points.Length - 1; i++)
        {
            Gizmos.DrawLine(new Vector3(points[i].x + _t.x, points[i].y + _t.y), new Vector3(points[i + 1].x + _t.x,points[i + 1].y + _t.y));
        }
    }
}
