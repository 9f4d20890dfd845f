/*
 * Each frame, moves a fish with hand-rolled 2D physics against a wave surface. Vertical input
 * changes its mass as well as its thrust. Below the surface, a spring-like force pushes it up in
 * proportion to depth and the drag coefficient becomes fluidResistance. The velocity is integrated
 * from forces divided by mass and then applied to the position. The sprite is flipped and rotated
 * to face the input direction, and water particles play while it is within one unit of the
 * surface.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    public GameObject groundObect;
    IGroundSurface m_Ground;

    public ParticleSystem waterParticles;
    public float mass_debug;
    public float minMass = 0.5f;
    public float maxMass = 1.5f;

    public float diveSpeed = 1.0f;
    public float gravity = -9.2f;
    public float movementForce = 2.0f;
    public float airResistance = 0.2f;
    public float fluidResistance = 0.5f;
    public float groundStiffness = 3.0f;


    public Vector2 input;
    private Vector2 velocity;
    private Vector3 originalScale;

    private void Awake()
    {
        m_Ground = groundObect.GetComponent<IGroundSurface>();
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        GetInput();
        RotateFish();

        //Check if climbing on ground
        float groundY = m_Ground.GetGroundY(transform.position.x);
        WaterParticleCheck(groundY);

        //find the mass and pick consistent accel for it
        float mass = GetMass();
        mass_debug = mass;
        float gravForce = mass * gravity;

        //Drag forces
        Vector2 drag = -velocity / 2 * airResistance;
        //movement forces
        Vector2 movementForces = new Vector2(input.x * movementForce, movementForce * (input.y / 2));

        //forces from water
        float groundForceY = 0;
        // Below the surface, depth is negative. With stiffness 3 and depth -0.5 the force is +1.5
        // times deltaTime, which pushes upward.
        if (transform.position.y < groundY)
        {
            //stiffness times depth times delta time
            float depth = transform.position.y - groundY;
            // This force already includes deltaTime, and it is multiplied by deltaTime again when
            // it is turned into velocity.
            groundForceY = -groundStiffness * depth * Time.deltaTime;

            drag = -velocity / 2 * fluidResistance;
        }
        else
        {
            drag = -velocity / 2 * airResistance;
        }



      

        //combine drag and movementforces
        float combinedForceX = movementForces.x + drag.x;
        // Acceleration is force divided by mass, so a lighter fish responds more quickly to the
        // same thrust and drag.
        float movementVelocityX = combinedForceX / mass * Time.deltaTime;

        float combinedForceY = gravForce + groundForceY + drag.y + movementForces.y;
        float movementVelocityY = combinedForceY / mass * Time.deltaTime;


        velocity += Vector2.up * movementVelocityY;
        velocity += Vector2.right * movementVelocityX;

        //Accelerate towards the desired speed
        transform.position += (Vector3) velocity * Time.deltaTime;

    }



    void WaterParticleCheck(float groundY)
    {
        // Particles play within one unit above or below the surface, which covers both entering
        // and leaving the water.
        if(Mathf.Abs(transform.position.y- groundY)< 1)
        {
            if(waterParticles)
                waterParticles.Play();

        }
        else
        {
            if(waterParticles)
                waterParticles.Stop();
        }
    }

    void RotateFish()
    {

        if (input.x < 0)
        {
            // A negative y scale mirrors the sprite vertically. Combined with the rotation of
            // about 180 degrees below, this keeps a left-facing fish upright.
            transform.localScale = new Vector3(originalScale.x, originalScale.y * -1, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(originalScale.x, originalScale.y, transform.localScale.z);
        }
        // Atan2 gives the input angle in radians, converted to degrees. With no input, Atan2(0,0)
        // is 0, so the fish faces right.
        Quaternion angle = Quaternion.Euler(0, 0, (180 / Mathf.PI) * Mathf.Atan2(input.y, input.x));
        transform.rotation = angle;

    }

    void GetInput()
    {

        input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    float GetMass()
    {
        float mass;
        // With min 0.5 and max 1.5 the midpoint mass is 1.0. Full up input gives 0.5, and full
        // down input gives 1.5.
        mass = minMass + (maxMass - minMass)/2;
        mass += (maxMass - minMass)/2 * -Input.GetAxis("Vertical");
        return mass;
    }
}
