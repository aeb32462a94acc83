using UnityEngine;

public class eHealth : MonoBehaviour
{
    public int health = 3;  // Enemy's HP, the health a hack restores

    public void takeDamage(int damage)
    {
        health -= damage;
    }

    public int ShowHealth()
    {
        return health;
    }

    public void UpdateHealth(int amount)
    {
        health = amount;
    }
}
