/*
 * Moves an orthographic camera sideways toward its target and zooms out as the target rises or
 * falls away from groundY. Each frame it also measures the visible world width and passes a wave
 * width based on it to a Ground. Start records where the target appears on screen, and Update
 * tries to keep it there horizontally.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform FollowTarget;
    public float FollowSpeed = 5;
    private float groundY;
    public float BaseSize = 5;
    public float sizeLerpSpeed = 2;
    private Camera m_Camera;
    Vector3 targetScreenPosition;
    public Ground groundDrawer;


    // Start is called before the first frame update
    void Start()
    {
        m_Camera = GetComponent<Camera> ();
        if (!m_Camera)
        {
            Debug.LogError("NO Camera!");
        }
        // Start reads FollowTarget without a null check. Update guards only the follow and zoom
        // steps, so the water width is still updated after the target is gone.
        targetScreenPosition = m_Camera.WorldToScreenPoint(FollowTarget.position);
    }

    // Update is called once per frame
    void Update()
    {

        if (FollowTarget)
        {
            //lerp zoom
            float desiredSize = BaseSize + Vector3.Distance(FollowTarget.position, new Vector3(FollowTarget.position.x, groundY, FollowTarget.position.z));
            m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, desiredSize,Time.deltaTime*sizeLerpSpeed);

            //lerp position
            Vector3 targetDesiredPosition = m_Camera.ScreenToWorldPoint(targetScreenPosition);
            Vector3 targetChange = FollowTarget.position - targetDesiredPosition;
            // Zeroing y means the camera only scrolls horizontally and height is handled by the
            // zoom alone.
            targetChange.y = 0;
            transform.position = Vector3.Lerp(transform.position, transform.position + targetChange, FollowSpeed * Time.deltaTime);

            
        }

        //Update waterwidth
        float waterWidth = 0;
        Vector3 cameraCorner = m_Camera.ScreenToWorldPoint(Vector3.zero + Vector3.right * Screen.width);
        // The world x at the right screen edge minus the x at the left edge is the view width in
        // world units.
        waterWidth = cameraCorner.x - m_Camera.ScreenToWorldPoint(Vector3.zero).x;
        if (groundDrawer != null)
        {
            // Half the view width plus three units: with a 20-unit view, the ground samples from
            // 13 units left to 13 units right of its position.
            groundDrawer.waveWidth = (waterWidth/2)+3;
        }
    }

 

}
