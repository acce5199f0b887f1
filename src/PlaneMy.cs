using UnityEngine;

/// <summary>
/// An enemy plane. Only what Level hands it when it spawns is in these files.
/// </summary>
public class PlaneMy : MonoBehaviour {
    public int bornId;
    public Transform bornPos;
    public int life;
    public bool isOld;

    public void SetPlane(int id, Transform pos, int theLife, bool old)
    {
        bornId = id;
        bornPos = pos;
        life = theLife;
        isOld = old;
    }
}
