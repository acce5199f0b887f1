using UnityEngine;

/// <summary>
/// Turns a soldier's shots into damage on its target's owner: the Player or an ally.
/// </summary>
public class EnemyShoot : MonoBehaviour {
    private int hitPercentage = 50;
    private int damage = 15;
    private Transform shootTarget;

    void Start () {
        shootTarget = GameObject.FindGameObjectWithTag("Player").transform.FindChild("theTarget");
    }

    public void SetHitPercentage(int percentage)
    {
        hitPercentage = percentage;
    }

    public void SetDamage(int theDamage)
    {
        damage = theDamage;
    }

    void ChangeShootTarget(Transform target)
    {
        shootTarget = target;
    }

    /// <summary>
    /// Only a true shot can hit, and then with the hit percentage as its chance.
    /// </summary>
    void Attack(bool isTrue)
    {
        if (isTrue && Random.Range(0, 100) < hitPercentage)
        {
            shootTarget.parent.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
