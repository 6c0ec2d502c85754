using UnityEngine;

// Small helpers of the LANVOZA toolkit.
public static class LANVOZA
{
    // True when the game runs in the editor (keyboard input instead of the phone's tilt).
    public static bool IsInEditor()
    {
        return Application.isEditor;
    }
}
