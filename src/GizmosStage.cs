/*
 * Draws a grid of lines starting at (ox, oy), spanning dx by dy with spacing gap. When isDraw is
 * set it draws at runtime through GL in the object's local space; when isDraw is clear it draws as
 * editor gizmos shifted by the object's position only. The line material is built on first render
 * and destroyed with the component.
 */
using UnityEngine;

public class GizmosStage : MonoBehaviour
{


    private Material lineMaterial;
    public float dx = 10;
    public float dy = 12;
    public float oy = 6;
    public float ox = -5;
    public float gap = 1;

    public bool isDraw = true;

    private void OnDrawGizmos ()
    {
        if ( !isDraw ) {
            Gizmos.color = new Color ( 0.5f, 0.5f, 0.5f, 0.5f );

            // The count is rounded up: dx 10 with gap 1 gives 10 vertical lines at ox to ox+9, so
            // the far edge at ox+dx gets no line.
            int lineCount = Mathf.CeilToInt ( ( dx / gap ) );
            for ( int i = 0; i < lineCount; i++ ) {
                Vector3 p0 = ( new Vector3 ( ( ox + ( ( i + 0 ) * ( gap ) ) ), oy, 0 ) ) + transform.position;
                Vector3 p1 = ( new Vector3 ( ( ox + ( ( i + 0 ) * ( gap ) ) ), oy + dy, 0 ) ) + transform.position;
                Gizmos.DrawLine ( p0, p1 );
            }

            lineCount = Mathf.CeilToInt ( ( dy / gap ) );
            for ( int i = 0; i < lineCount; i++ ) {
                Vector3 p0 = ( new Vector3 ( ox, ( oy + ( ( i + 0 ) * gap ) ), 0f ) ) + transform.position;
                Vector3 p1 = ( new Vector3 ( ox + dx, ( oy + ( ( i + 0 ) * gap ) ), 0f ) ) + transform.position;
                Gizmos.DrawLine ( p0, p1 );
            }
        }
    }

    private void CreateLineMaterial ()
    {

        // The material is built once and reused on every later render.
        if ( !lineMaterial ) {

            Shader shader = Shader.Find ( "Hidden/Internal-Colored" );
            lineMaterial = new Material ( shader );
            // HideAndDontSave keeps the material out of the hierarchy and out of saving, which is
            // why OnDestroy destroys it explicitly.
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;

            // Alpha blending, no culling and no depth writes, so the lines blend over the scene
            // from either side.
            lineMaterial.SetInt ( "_SrcBlend", ( int )UnityEngine.Rendering.BlendMode.SrcAlpha );
            lineMaterial.SetInt ( "_DstBlend", ( int )UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha );
            lineMaterial.SetInt ( "_Cull", ( int )UnityEngine.Rendering.CullMode.Off );
            lineMaterial.SetInt ( "_ZWrite", 0 );

        }
    }

    private void OnDestroy ()
    {
        Destroy ( lineMaterial );
    }


    public void OnRenderObject ()
    {
        if ( isDraw ) {
            CreateLineMaterial ();

            lineMaterial.SetPass ( 0 );

            GL.PushMatrix ();
            // Vertices are given in local space, so the grid follows the transform's rotation and
            // scale as well.
            GL.MultMatrix ( transform.localToWorldMatrix );

            GL.Begin ( GL.LINES );

            // With alpha 0.1 the lines are drawn faintly.
            GL.Color ( new Color ( 0.5f, 0.1f, 0.1f, 0.1f ) );

            int lineCount = Mathf.CeilToInt ( ( dx / gap ) );
            for ( int i = 0; i < lineCount; i++ ) {
                Vector3 p0 = ( new Vector3 ( ( ox + ( ( i + 0 ) * ( gap ) ) ), oy, 0 ) );
                Vector3 p1 = ( new Vector3 ( ( ox + ( ( i + 0 ) * ( gap ) ) ), oy + dy, 0 ) );
                GL.Vertex ( p0 );
                GL.Vertex ( p1 );
            }

            lineCount = Mathf.CeilToInt ( ( dy / gap ) );
            for ( int i = 0; i < lineCount; i++ ) {
                Vector3 p0 = ( new Vector3 ( ox, ( oy + ( ( i + 0 ) * gap ) ), 0f ) );
                Vector3 p1 = ( new Vector3 ( ox + dx, ( oy + ( ( i + 0 ) * gap ) ), 0f ) );
                GL.Vertex ( p0 );
                GL.Vertex ( p1 );
            }
            GL.End ();
            GL.PopMatrix ();
        }
    }

}
