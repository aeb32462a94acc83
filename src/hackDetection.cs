using UnityEngine;

public class hackDetection : MonoBehaviour
{
    Ability_Hack abHack;
    eHealth enemyHealth;
    public GameObject taggedEnemy;

    // Start is called before the first frame update
    void Start()
    {
        abHack = GameObject.Find("Player").GetComponent<Ability_Hack>();
        Debug.Log(abHack.name + " found!");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each frame an Enemy stays inside, it becomes the hack target, so the last enemy reported
    /// wins.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            taggedEnemy = col.gameObject;
            abHack.hackDetection = true;
            enemyHealth = col.GetComponentInChildren<eHealth>();
            // Only an enemy at exactly 1 health makes the hack available.
            if (enemyHealth.ShowHealth() == 1)
            {
                print("HACK THIS BITCH");
                abHack.hackAble = true;
            }
        }
    }

    // An enemy leaving takes the hack away, but not while hacked
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Enemy" && !Ability_Hack.isHacked)
        {
            abHack.hackAble = false;
        }
    }
}
