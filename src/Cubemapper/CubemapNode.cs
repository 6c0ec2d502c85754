/*
 * Holds inspector settings for generating and previewing a cubemap, and also runs in edit mode. At
 * start its only action is to hide the preview sphere's renderer.
 */
using UnityEngine;

namespace Cubemapper
{
    [ExecuteInEditMode]
    public class CubemapNode : MonoBehaviour
    {
        public bool allowGeneratePNG = true;
        public bool allowCubemapGeneration = true;
        public bool allowAssign = true;

        public bool overrideResolution = false;
        public int resolution = 32;
        public float blendRadius = 10;

        public bool livePreview = false;
        public Cubemap cubemap;
        [HideInInspector]
        public GameObject previewSphere;
        bool allowPreview = false;
        Cubemap previewCubemap;
        Material previewMaterial;
        Camera previewCamera;



        // Use this for initialization
        void Start()
        {
            // The renderer is hidden only when both the sphere and its MeshRenderer exist.
            if (previewSphere != null && previewSphere.GetComponent<MeshRenderer>())
                previewSphere.GetComponent<MeshRenderer>().enabled = false;
        }

    }

}
