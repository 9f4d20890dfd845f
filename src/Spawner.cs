using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject boat;
  
    public int spawnRate = 10;
    // Start is called before the first frame update
    void Start()
    {

        // First boat appears within one second.
        Invoke("spawnBoat", Random.value);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void spawnBoat()
    {
        Instantiate(boat, transform.position, Quaternion.identity);
        // Later boats appear every 2 to 2 + spawnRate seconds, rescheduled after each spawn.
        Invoke("spawnBoat", 2+Random.value * spawnRate);
    }
}
