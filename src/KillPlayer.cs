/*
 * On either a trigger or a solid 2D contact with an object tagged Player, calls Die on that
 * object's PlayerDeath component. Contacts with objects that lack that component do nothing.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D target)
    {
        if(target.tag == "Player")
        {
            CheckAndKill(target.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D target)
    {
        if(target.gameObject.tag == "Player")
        {
            CheckAndKill(target.gameObject);
        }
    }

    void CheckAndKill(GameObject target)
    {
        PlayerDeath deathComponent = target.GetComponent<PlayerDeath>();
        if (deathComponent)
        {
            deathComponent.Die();
        }
    }
}
