// Stand-in for the Swift Shadows plug-in's SwiftShadow component: a blob shadow with nothing to draw.
using UnityEngine;

public class SwiftShadow : MonoBehaviour
{
}
