using UnityEngine;
using UnityEngine.SceneManagement;

public class WinTheGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any collider entering this trigger loads the victory scene, not only the player.
    /// </summary>
    void OnTriggerEnter()
    {
        SceneManager.LoadScene("victory");
    }
}
