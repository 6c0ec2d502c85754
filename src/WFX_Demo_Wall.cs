/*
 * Spawns a demo particle where a mouse click hits this object's collider.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour {
    public WFX_Demo demo;

    void OnMouseDown() {
        RaycastHit hit = new RaycastHit();
        if (GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999f)) {
            GameObject instance = demo.spawnParticle();
            instance.transform.position = hit.point;
            // Points the particle's forward axis along the surface normal at the hit.
            instance.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        }
    }
}
