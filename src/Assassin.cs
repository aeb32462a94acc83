using UnityEngine;

public class Assassin : MonoBehaviour
{
    Ability_Hack abHack;
    eHealth enemyHealth;

    // Start is called before the first frame update
    void Start()
    {
        abHack = GameObject.Find("Player").GetComponent<Ability_Hack>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay(Collider col)
    {
        print (col.gameObject.name);
        if (col.gameObject.name == "AssassinHitBox")
        {
            print("YOU GAY");
        }
        // Both the name "AssassinHitBox" and a tag other than "Enemy" are needed for the hack to
        // become available.
        if (col.gameObject.name == "AssassinHitBox" && col.gameObject.tag != "Enemy")
        {
            abHack.hackAble = true;
        }
    }
}
