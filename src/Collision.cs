using UnityEngine;

public class Collision : MonoBehaviour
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
    /// Removes any boat tagged "Boat" that enters this trigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("Hit");
        if (col.tag == "Boat")
            Destroy(col.gameObject);

    }

}
