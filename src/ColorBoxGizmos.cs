/*
 * Draws a filled editor gizmo box in a chosen color over an assigned 3D box collider.
 */
using UnityEngine;
using CustomTools;

public class ColorBoxGizmos : MonoBehaviour
{
    [SerializeField] private BoxCollider m_col;
    [SerializeField] private bool m_gizmoOn = true;
    [SerializeField] private Color m_color = Color.white;

    private void OnDrawGizmos()
    {
        if (m_col != null && m_gizmoOn)
        {
            Gizmos.color = m_color;
            // Only this object's local scale sets the size, not its parents'; the center goes
            // through the full world transform.
            CTool.DrawGizmosCube(transform.TransformPoint(m_col.center), Vector3.Scale(transform.localScale, m_col.size), transform.rotation);
        }
    }
}
