using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class LookTarget : MonoBehaviour {

	public Transform target;
    public Transform positionTarget;
    public Vector3 positionOffset;
    public Vector3 rotateOffeset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = positionTarget.TransformPoint(positionOffset);
        transform.LookAt(target);
        transform.Rotate(rotateOffeset);
	}
}
