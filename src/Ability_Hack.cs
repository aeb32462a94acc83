/*
 * Lets the player take over a nearby enemy. A left click, when hackAble is set and the child
 * hackDetection holds an enemy, hides and disables this object, moves it onto that enemy, and
 * gives the enemy the "Player" tag, the AI's target and a PlayerController. The Hacking coroutine
 * then enables ejecting, and a later click ejects: control returns here and the enemy is
 * destroyed. isHacked is static, so it is shared by every instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Ability_Hack : MonoBehaviour
{
    SkinnedMeshRenderer myMesh;
    CapsuleCollider myCollider;

    public static bool isHacked;

    public GameObject player;

    FollowCamTarget followCam;

    public bool hackAble;
    public bool hackDetection;
    hackDetection hD;

    bool ejectable;

    // Start is called before the first frame update
    void Start()
    {
        myMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        myCollider = GetComponent<CapsuleCollider>();

        // Each instance's Start resets the shared flag.
        isHacked = false;

        followCam = GameObject.Find("CM vcam1").GetComponent<FollowCamTarget>();

        hackAble = false;
        ejectable = false;
        hD = GetComponentInChildren<hackDetection>();
    }

    // Update is called once per frame
    void Update()
    {
        print("Is hackable = " + hackAble);
        print("Can eject " + ejectable);

        if (Input.GetKeyDown(KeyCode.J))
        {
            hackAble = true;
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Hack();
        }
    }

    void Hack()
    {
        if (hackAble && hD.taggedEnemy != null)
        {
            // While hacked but before Hacking sets ejectable, a click does nothing.
            if (isHacked && ejectable)
            {
                Eject();
            }
            else if (!isHacked)
            {
                Debug.Log("Hacked");
                isHacked = true;
                ejectable = false;
                StartCoroutine(Hacking());
                GetComponent<PlayerController>().enabled = false;
                myMesh.enabled = false;
                myCollider.enabled = false;
                Vector3 roboPos = hD.taggedEnemy.transform.position;
                // This object keeps its own height and takes only the enemy's x and z.
                transform.position = new Vector3(roboPos.x, transform.position.y, roboPos.z);
                hD.taggedEnemy.tag = "Player";
                AISensory.target = hD.taggedEnemy;
                player.tag = "NotPlayer";
                hD.taggedEnemy.AddComponent(typeof(PlayerController));
                hD.taggedEnemy.GetComponentInChildren<eHealth>().UpdateHealth(3);
                hD.taggedEnemy.GetComponent<AISensory>().enabled = false;
                hD.taggedEnemy.GetComponent<AIController>().enabled = false;
            }
        }
        else
        {
            print("No Hackable Target");
        }
    }

    void Eject()
    {
        print("Already Hacked");
        // The tag comes back before the camera is asked to update its target.
        player.tag = "Player";
        followCam.UpdateFollowTarget();
        isHacked = false;
        ejectable = false;
        hackAble = false;
        GetComponent<PlayerController>().enabled = true;
        myMesh.enabled = true;
        myCollider.enabled = true;
        Vector3 roboPos = hD.taggedEnemy.transform.position;
        // This object is placed where the controlled enemy ended up, just before that enemy is
        // destroyed.
        transform.position = new Vector3(roboPos.x, transform.position.y, roboPos.z);
        Destroy(hD.taggedEnemy);
    }

    IEnumerator Hacking()
    {
        // WaitForSeconds counts scaled time, so at 0.1 scale the 0.05 s wait lasts about 0.5 s of
        // real time.
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(.05f);
        Time.timeScale = 1f;
        followCam.UpdateFollowTarget();
        yield return new WaitForSeconds(1);
        ejectable = true;
    }
}
