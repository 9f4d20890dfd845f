/*
 * Spawns the death prefab at this position with the prefab's own rotation, raises OnDeath, and
 * then destroys this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerDeath : MonoBehaviour
{
    public GameObject spawnOnDeath;

    public UnityEvent OnDeath;

    public void Die()
    {
        Instantiate(spawnOnDeath, transform.position, spawnOnDeath.transform.rotation);
        if(OnDeath != null)
        {
            OnDeath.Invoke();
        }
        Destroy(gameObject);
    }
}
