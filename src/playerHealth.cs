using UnityEngine;

public class playerHealth : MonoBehaviour
{
    /// <summary>
    /// Clamped to 0–100 every frame, so a value outside that range lasts at most one frame.
    /// </summary>
    public float pHealth = 100.0f;  // Variable to hold player's HP

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Set limits on player's HP
        pHealth = Mathf.Clamp(pHealth, 0f, 100.0f);
    }
}
