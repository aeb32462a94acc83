using UnityEngine;

public class gearScript : MonoBehaviour
{
    [SerializeField] playerHealth pHealth;  // Script that contains player's HP variable

    /// <summary>
    /// This is the ratio of HP to full HP. For example, 50 of 100 HP gives 0.5, which turns the
    /// gear 1 degree per frame, and 0 HP stops it.
    /// </summary>
    float gearSpeed;  // Variable to store speed of gear animation

    float uiSpeed;

    public Animator anim;  // Gear animator

    public float maxHealth = 100f;  // Set amount of full HP

    // Start is called before the first frame update
    void Start()
    {
        // Set up components
        pHealth = GetComponent<playerHealth>();

        anim = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Declare player's HP in relation to full HP
        gearSpeed = pHealth.pHealth / maxHealth;

        // Rotate gear based on player's HP
        transform.Rotate(0, 0, -2.0f * gearSpeed);
    }

    /// <summary>
    /// Runs after every Update, so the animator gets this frame's ratio.
    /// </summary>
    private void LateUpdate()
    {
        // Slow down animator based on player's HP
        anim.SetFloat("healthAmount", gearSpeed);

        print("working");
    }
}
