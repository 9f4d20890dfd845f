/*
 * Drives the scene built by Game through whole frames and checks what the scripts do to the wave
 * line, the water mesh, the fish, the camera, boats, the zone, death, score and keys. Each test
 * starts with Load, which rebuilds the scene from scratch and steps one frame, so the scripts of
 * active objects have run Awake, Start and one Update. Inputs go in through Game.Play, and state
 * is read back through GameObject.Find by the names Build gives, so renaming an object breaks
 * these tests. Time.time is never reset between tests, so checks compare values before and after
 * frames rather than at fixed times.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, through the start's scene and frame loop. The stand-in keeps static state, so the
// tests stay in this one class and run one at a time.
public class GameTests
{
    /// <summary>
    /// The extra frame is needed because Game.Load only marks the scene as pending, and Build runs
    /// at the start of the next Step.
    /// </summary>
    static void Load()
    {
        Game.Load();
        Game.Play(1, 0, 0, false);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    static GameObject BoatAt(Vector3 position)
    {
        // The copy of the inactive template is active, tagged Boat, and carries a trigger circle
        // of radius 1.
        return Object.Instantiate(Find("Spawner").GetComponent<Spawner>().boat, position, Quaternion.identity);
    }

    [Fact]
    public void WaveLineFollowsTheGroundAndScrolls()
    {
        Load();
        Ground ground = Find("Ground").GetComponent<Ground>();
        LineRenderer line = Find("Ground").GetComponent<LineRenderer>();
        for (int i = 0; i < line.numPositions; i++)
        {
            Vector3 p = line.GetPosition(i);
            // Every point of the line lies on the ground curve to four decimals and within plus or
            // minus the amplitude.
            Assert.Equal(ground.GetGroundY(p.x), p.y, 4);
            Assert.InRange(p.y, -ground.amplitude, ground.amplitude);
        }
        float before = line.GetPosition(50).y;
        Game.Play(10, 0, 0, false);
        // Ten frames later, point 50 has moved even though the fish was idle, so the wave changes
        // over time.
        Assert.NotEqual(before, line.GetPosition(50).y);

        // The forward direction is a finite step: 0.1 in x and the ground's rise from x 2 to 2.1
        // in y, not a unit vector.
        Vector3 slope = ground.GetGroundForwardDirection(2);
        Assert.Equal(0.1f, slope.x, 4);
        Assert.Equal(ground.GetGroundY(2.1f) - ground.GetGroundY(2), slope.y, 4);
    }

    [Fact]
    public void WaterHangsFromTheSurfaceToTheDepth()
    {
        Load();
        Mesh mesh = Find("Water").GetComponent<MeshFilter>().mesh;
        for (int i = 1; i < mesh.uv.Length / 2; i++)
            Assert.True(mesh.uv[i].x < mesh.uv[i - 1].x);
        Game.Play(60, 1, 0, false);
        Ground ground = Find("Ground").GetComponent<Ground>();
        Vector3[] points = ground.getSurfacePoints();
        int n = points.Length;
        // Moving right for a second shifts the camera and so the ground. Vertices equal to world
        // points minus the ground's position are therefore checked as local, which would not be
        // visible at x 0.
        Assert.NotEqual(0, ground.transform.position.x);
        for (int i = 0; i < n; i++)
        {
            // Vertex n-1-i mirrors surface point i, so the top row is reversed. The matching
            // bottom vertex n+i sits at depth -100.
            Assert.Equal(points[i].x - ground.transform.position.x, mesh.vertices[n - 1 - i].x, 4);
            Assert.Equal(points[i].y - ground.transform.position.y, mesh.vertices[n - 1 - i].y, 4);
            Assert.Equal(-100, mesh.vertices[n + i].y);
        }
        Assert.Equal(-100, mesh.uv[2 * n - 1].y);
    }

    [Fact]
    public void FishSwimsFloatsDivesAndTurns()
    {
        float[] depth = new float[2];
        for (int dive = 0; dive < 2; dive++)
        {
            Load();
            Transform fish = Find("Fish").transform;
            Ground ground = Find("Ground").GetComponent<Ground>();
            for (int i = 0; i < 120; i++)
            {
                Game.Play(1, 0, -dive, false);
                // The sum is taken over 120 frames of height above the ground. Diving must lower
                // it by over 30, an average of 0.25 units a frame.
                depth[dive] += fish.position.y - ground.GetGroundY(fish.position.x);
            }
        }
        Assert.True(depth[1] < depth[0] - 30);

        Load();
        Transform swimmer = Find("Fish").transform;
        Game.Play(60, 1, 0, false);
        Assert.True(swimmer.position.x > 0.5f);
        // localScale.y gives the facing: it is positive while swimming right and turns negative
        // after a single frame of left input.
        Assert.True(swimmer.localScale.y > 0);
        Game.Play(1, -1, 0, false);
        Assert.True(swimmer.localScale.y < 0);

        ParticleSystem splash = Find("Fish").GetComponent<ParticleSystem>();
        swimmer.position = new Vector3(0, -10, 0);
        Game.Play(10, 0, 0, false);
        // Put 10 units down, the fish rises above -9 within 10 frames, with no splash while under
        // water.
        Assert.True(swimmer.position.y > -9);
        Assert.False(splash.isPlaying);
        // Placed exactly on the surface, the fish starts the splash within one frame.
        swimmer.position = new Vector3(0, Find("Ground").GetComponent<Ground>().GetGroundY(0), 0);
        Game.Play(1, 0, 0, false);
        Assert.True(splash.isPlaying);
    }

    [Fact]
    public void CameraFollowsAndZoomsUntilTheFishIsGone()
    {
        Load();
        Transform camera = Find("Main Camera").transform;
        Camera view = Find("Main Camera").GetComponent<Camera>();
        Transform fish = Find("Fish").transform;
        Game.Play(90, 1, 0, false);
        // After 90 frames the camera trails the fish by between 0 and 0.5 units.
        Assert.InRange(fish.position.x - camera.position.x, 0, 0.5f);
        Assert.True(camera.position.x > 0.5f);
        // The wave width is the visible half-width plus 3; at size 5 on 1920 by 1080 that is 5 ×
        // 1920 / 1080 + 3 ≈ 11.889.
        Assert.Equal(view.orthographicSize * Screen.width / Screen.height + 3, Find("Ground").GetComponent<Ground>().waveWidth, 3);

        fish.position = new Vector3(fish.position.x, 10, 0);
        Game.Play(20, 0, 0, false);
        Assert.True(view.orthographicSize > 7);

        Object.Destroy(fish.gameObject);
        // The destroyed fish is removed at the end of this frame; from then on the camera holds
        // its x however long the input is held.
        Game.Play(1, 0, 0, false);
        float x = camera.position.x;
        Game.Play(30, 1, 0, false);
        Assert.Equal(x, camera.position.x);
    }

    [Fact]
    public void BoatsSpawnAndRideTheWavesLeft()
    {
        Load();
        Transform spawner = Find("Spawner").transform;
        GameObject[] boats = new GameObject[0];
        // Up to 60 frames are stepped until a boat appears, and exactly one must exist then.
        for (int i = 0; i < 60 && boats.Length == 0; i++)
        {
            Game.Play(1, 0, 0, false);
            boats = GameObject.FindGameObjectsWithTag("Boat");
        }
        Assert.Single(boats);
        Transform boat = boats[0].transform;
        Assert.Equal(spawner.position.x, boat.position.x);
        Assert.Equal(spawner.position.y, boat.position.y);

        float x = boat.position.x;
        Game.Play(1, 0, 0, false);
        Ground ground = Find("Ground").GetComponent<Ground>();
        Assert.True(boat.position.x < x);
        // After one frame the boat has moved left and sits on the wave. Its up vector is
        // perpendicular to the slope and points upward.
        Assert.Equal(ground.GetGroundY(boat.position.x), boat.position.y, 4);
        Vector3 slope = ground.GetGroundForwardDirection(boat.position.x);
        Assert.Equal(0, boat.up.x * slope.x + boat.up.y * slope.y, 3);
        Assert.True(boat.up.y > 0);
    }

    [Fact]
    public void ZoneRemovesBoatsButNotTheFish()
    {
        Load();
        Vector3 zone = Find("Zone").transform.position;
        GameObject fish = Find("Fish");
        fish.transform.position = zone;
        Game.Play(1, 0, 0, false);
        // The fish survives sitting at the zone's centre.
        Assert.True(fish);

        // The fish is moved away first, so the boat placed in the zone cannot touch it.
        fish.transform.position = Vector3.zero;
        GameObject boat = BoatAt(zone);
        Game.Play(1, 0, 0, false);
        Assert.False(boat);
    }

    [Fact]
    public void BoatKillsThePlayerByTriggerOrContact()
    {
        foreach (bool trigger in new[] { true, false })
        {
            Load();
            GameObject fish = Find("Fish");
            // With true, the boat hits the fish through the trigger message; with false, both
            // circles are solid, so the collision message is sent instead.
            BoatAt(fish.transform.position).GetComponent<Collider2D>().isTrigger = trigger;
            Game.Play(1, 0, 0, false);
            Assert.False(fish);
            Assert.True(Find("Splash(Clone)").GetComponent<ParticleSystem>().isPlaying);
            // Restart is found only if the death event activated it, since Find skips inactive
            // objects.
            Assert.NotNull(Find("Restart"));
        }

        Load();
        // An extra Player-tagged object without PlayerDeath is touched by a boat far from the
        // fish. It must survive, and Restart must stay hidden.
        GameObject other = new GameObject();
        other.tag = "Player";
        other.AddComponent<Collider2D>();
        other.transform.position = new Vector3(0, 20, 0);
        BoatAt(other.transform.position);
        Game.Play(1, 0, 0, false);
        Assert.True(other);
        Assert.Null(Find("Restart"));
    }

    [Fact]
    public void ScoreIsTheWholeDistanceAndNeverNegative()
    {
        Load();
        Transform fish = Find("Fish").transform;
        Text score = Find("Score").GetComponent<Text>();
        fish.position = new Vector3(7.5f, 0, 0);
        Game.Play(1, 0, 0, false);
        // 7.5 units are shown as 7, without the fraction, and -5 is shown as 0.
        Assert.Equal("Score : 7", score.text);
        fish.position = new Vector3(-5, 0, 0);
        Game.Play(1, 0, 0, false);
        Assert.Equal("Score : 0", score.text);
    }

    [Fact]
    public void KeyRemovesTheTitleAndRestartsAfterDeath()
    {
        Load();
        GameObject fish = Find("Fish");
        Game.Play(1, 0, 0, true);
        Assert.Null(Find("Title"));
        // With the title gone, a second key press reloads nothing, so the same fish remains.
        Game.Play(1, 0, 0, true);
        Assert.Same(fish, Find("Fish"));

        fish.GetComponent<PlayerDeath>().Die();
        Game.Play(1, 0, 0, false);
        // Of the two frames, the first has the key down, so the reload takes effect at the start
        // of the second. That frame brings a new fish and the title back.
        Game.Play(2, 0, 0, true);
        Assert.True(Find("Fish"));
        Assert.NotSame(fish, Find("Fish"));
        Assert.NotNull(Find("Title"));
    }
}
