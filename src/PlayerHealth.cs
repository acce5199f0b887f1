using UnityEngine;

/// <summary>
/// The player's health. It is shown on the life bar, and the loss goes through Level.GameOver once.
/// </summary>
public class PlayerHealth : MonoBehaviour {
    public int health = 100;

    public void ApplyDamage(int damage)
    {
        if (health <= 0)
        {
            return;
        }
        health -= damage;
        Level.theLevel.SetLifeBar(health);
        if (health <= 0)
        {
            Level.theLevel.GameOver();
        }
    }

    void SetHealth(int theHealth)
    {
        health = theHealth;
    }
}
