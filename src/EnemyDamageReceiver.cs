using UnityEngine;

/// <summary>
/// Takes the player's shots and passes them on to EenmyPerson as Hit and, at the last hit point, Die.
/// </summary>
public class EnemyDamageReceiver : MonoBehaviour {
    public int hitPoints = 100;

    void ApplyDamage(int damage)
    {
        if (hitPoints <= 0)
        {
            return;
        }
        SendMessage("Hit", (float)damage);
        hitPoints -= damage;
        if (hitPoints <= 0)
        {
            SendMessage("Die", damage);
        }
    }
}
