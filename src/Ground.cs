/*
 * Provides a scrolling wave surface that other objects query by world x for height and slope.
 * Awake and Update sample the height at evenly spaced points around this object. The points are
 * written both to a LineRenderer and to an array that other code reads by reference. Height is a
 * cosine wave whose amplitude is scaled by Perlin noise, moving with time.
 */
using UnityEngine;

public interface IGroundSurface
{
    float GetGroundY(float worldX);
    Vector3 GetGroundForwardDirection(float worldX);
}

public class Ground : MonoBehaviour, IGroundSurface
{
    LineRenderer lineRenderer;
    public int numWavePoints = 100;
    public float waveWidth = 20;
    public float waveSpeed = 20;
    public float waveFrequency = .5f;
    public float amplitude = 3;
    private Vector3[] surfacePoints;

    private void Awake()
    {
        surfacePoints = new Vector3[numWavePoints];

        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.numPositions = numWavePoints;

        for (int i = 0; i < numWavePoints; i++)
        {
            // Point spacing is 2·waveWidth/numWavePoints. With 20 and 100 that is 0.4, so x runs
            // from position−20 to position+19.6.
            float x = transform.position.x - waveWidth + i * (waveWidth * 2 / numWavePoints);
            float y = GetGroundY(x);
            Vector3 p = new Vector3(x, y, 0);
            lineRenderer.SetPosition(i, p);
            surfacePoints[i] = p;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        lineRenderer.numPositions = numWavePoints;
        // These two fixed points last only until the first Update, which rewrites every position.
        lineRenderer.SetPosition(0, new Vector3(-10, 0, 0));
        lineRenderer.SetPosition(1, new Vector3(10, 0, 0));
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < numWavePoints; i++)
        {
            float x = transform.position.x - waveWidth + i * (waveWidth * 2 / numWavePoints);
            float y = GetGroundY(x);
            Vector3 p = new Vector3(x, y, 0);
            lineRenderer.SetPosition(i, p);
            surfacePoints[i] = p;
        }
    }

    public float GetGroundY(float worldX)
    {
        // Adding waveSpeed·Time.time shifts the sampled x, which makes the wave scroll across the
        // world over time.
        float time = worldX + waveSpeed * Time.time;
        return Mathf.Cos(time * waveFrequency) * amplitude * Mathf.PerlinNoise(time * .1f, 0);
    }

    public Vector3 GetGroundForwardDirection(float worldX)
    {
        Vector2 a = new Vector2(worldX, GetGroundY(worldX));
        Vector2 b = new Vector2(worldX + .1f, GetGroundY(worldX + .1f));
        // Returns an unnormalized chord 0.1 units wide along the surface, not a unit vector.
        return b-a;
    }

    public Vector3[] getSurfacePoints()
    {
        // Returns the live array that Update refills, so readers see new heights without copying.
        return surfacePoints;
    }
}
