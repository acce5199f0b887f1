using UnityEngine;

/// <summary>
/// The joystick. Only the flags that Level lets go of are in these files.
/// </summary>
public class InputItem : MonoBehaviour {
    public bool up;
    public bool down;
    public bool got;
}
