using UnityEngine;

/// <summary>
/// Removes the explosion object three seconds after it starts.
/// </summary>
public class Explosion : MonoBehaviour {

    void Start () {
        Destroy(this.gameObject, 3);
    }
}
