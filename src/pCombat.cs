using UnityEngine;
using System.Collections;

public class pCombat : MonoBehaviour
{
    public BoxCollider box;

    public Animator p;

    public bool attack;

    /// <summary>
    /// After a hit this blocks further damage for 0.5 s. It gates dealing damage, not taking it.
    /// </summary>
    bool canBeHurt;

    // Start is called before the first frame update
    void Start()
    {
        box = GetComponentInChildren<BoxCollider>();
        canBeHurt = true;
        print("Is hurtable? " + canBeHurt);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            // SetHitBox only acts on true, so after this pair the hit box stays enabled.
            SetHitBox(true);
            SetHitBox(false);
        }
    }

    IEnumerator AttackCoolDown()
    {
        yield return new WaitForSeconds(0.5f);
        canBeHurt = true;
    }

    void OnTriggerStay(Collider col)
    {
        // Damage lands only in a frame where Space is released while a collider is inside the
        // trigger.
        if (Input.GetKeyUp(KeyCode.Space) && canBeHurt == true && col.GetComponentInChildren<eHealth>() != null)
        {
            col.GetComponentInChildren<eHealth>().takeDamage(1);
            canBeHurt = false;
            StartCoroutine(AttackCoolDown());
        }
    }

    public void SetHitBox(bool now)
    {
        if (now == true)
        {
           box.enabled = now;
        }
    }
}
