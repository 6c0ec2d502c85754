/*
 * Keeps a particle mesh facing the camera that is about to render it, by rewriting a private copy
 * of the mesh's vertices each time.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {

    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3[] rvertices;

    void Awake() {
        // Copy the mesh so only this renderer's mesh is rewritten.
        mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        GetComponent<ParticleSystemRenderer>().mesh = mesh;

        vertices = new Vector3[mesh.vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            vertices[i] = mesh.vertices[i];
        }
        rvertices = new Vector3[vertices.Length];
    }

    void OnWillRenderObject() {
        if (mesh == null || Camera.current == null)
            return;

        Quaternion rq = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion rqi = Quaternion.Inverse(transform.rotation);
        for (int i = 0; i < rvertices.Length; i++) {
            // Rotate toward the camera, then undo the object's own rotation to get local-space
            // vertices.
            rvertices[i] = rq * vertices[i];
            rvertices[i] = rqi * rvertices[i];
        }

        mesh.vertices = rvertices;
    }
}
