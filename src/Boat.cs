/*
 * Each frame, moves the boat left at five units per second and sets its height to the surface of
 * the object named Ground. It then tilts the boat to follow the surface slope, sampled 0.1 units
 * ahead.
 */
using UnityEngine;

public class Boat : MonoBehaviour
{
    public GameObject groundObect;
    IGroundSurface m_Ground;

    private void Awake()
    {
        groundObect = GameObject.Find("Ground");
        m_Ground = groundObect.GetComponent<IGroundSurface>();
    }

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.left * Time.deltaTime * 5;

        //Conform to surface
        transform.position = new Vector3(transform.position.x, m_Ground.GetGroundY(transform.position.x), 0);

        Vector3 surfaceUp = getBoatUp(transform.position, new Vector3(transform.position.x + .1f, m_Ground.GetGroundY(transform.position.x + .1f), 0));

        transform.up = surfaceUp;

    }

    Vector3 getBoatUp(Vector3 a, Vector3 b)
    {
        // For flat ground, a = (0,0,0) and b = (0.1,0,0) give vec = (-0.1,0,0), and crossing that
        // with forward gives (0,0.1,0), which points up.
        Vector3 vec = a - b;

        Vector3 rot = Vector3.forward;
        return Vector3.Cross(vec, rot);
    }
}
