/*
 * Draws a filled editor gizmo box in a chosen color over an assigned 2D box collider whenever one
 * is set.
 */
using UnityEngine;
using CustomTools;

public class ColorBoxGizmos2D : MonoBehaviour
{
    [SerializeField] private Color m_color = Color.white;
    [SerializeField] private BoxCollider2D m_col;

    private void OnDrawGizmos()
    {
        if (m_col != null)
        {
            Gizmos.color = m_color;
            // The 2D offset and size widen to Vector3 with zero z, so the drawn box is flat along
            // z.
            CTool.DrawGizmosCube(transform.TransformPoint(m_col.offset), Vector3.Scale(transform.localScale, m_col.size), transform.rotation);
        }
    }
}
