using UnityEngine;

/// <summary>
/// An allied soldier. Only the point that enemies aim at is in these files.
/// </summary>
public class Friend : MonoBehaviour {
    public Transform shootTargetTransform;
}
