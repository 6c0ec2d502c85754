using UnityEngine;

namespace Cubemapper
{
    /// <summary>
    /// This object removes itself when play starts.
    /// </summary>
    public class CubemapGenerator : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            Destroy(gameObject);
        }

    }
}
