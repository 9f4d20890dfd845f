// The start: does the host's part, building the game's scene as the editor would and playing it
// from typed lines "FRAMES HORIZONTAL VERTICAL [key]".
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The boat template is left inactive, so it is never found by tag and gets no messages. Spawner
/// and BoatAt clone it, and the stub's Instantiate makes each copy active.
/// </summary>
public static class Game
{
    // Scene 0: the objects of the game with the fields the scripts expect.
    public static void Build()
    {
        // The camera sits at z -10 so that the objects it parents at local z 10 land at world z 0,
        // like the unparented ones.
        GameObject camera = Create("Main Camera", null, new Vector3(0, 0, -10));
        camera.AddComponent<Camera>().orthographicSize = 5;
        CameraFollow follow = camera.AddComponent<CameraFollow>();

        // As a child of the camera, the ground keeps the camera's x and y, because the stub adds
        // the parent's position to localPosition. The wave therefore scrolls along with the view.
        GameObject ground = Create("Ground", camera, new Vector3(0, 0, 10));
        ground.AddComponent<LineRenderer>();
        Ground wave = ground.AddComponent<Ground>();
        WaterMeshCreator water = ground.AddComponent<WaterMeshCreator>();
        water.targetGround = wave;
        water.m_Material = new Material();
        follow.groundDrawer = wave;

        GameObject fish = Create("Fish", null, Vector3.zero);
        fish.tag = "Player";
        fish.AddComponent<Collider2D>();
        CharacterMovement movement = fish.AddComponent<CharacterMovement>();
        movement.groundObect = ground;
        movement.waterParticles = fish.AddComponent<ParticleSystem>();
        movement.groundStiffness = 600;
        follow.FollowTarget = fish.transform;

        // Splash and Restart start inactive, so Find, tag search and the frame loop ignore them.
        // The splash serves as a template whose particle system already plays, and Restart is
        // switched on only by the death event's listener.
        GameObject splash = Create("Splash", null, Vector3.zero);
        splash.SetActive(false);
        splash.AddComponent<ParticleSystem>().Play();
        GameObject restart = Create("Restart", null, Vector3.zero);
        restart.SetActive(false);
        restart.AddComponent<AnyKeyToReload>();
        PlayerDeath death = fish.AddComponent<PlayerDeath>();
        death.spawnOnDeath = splash;
        death.OnDeath = new UnityEvent();
        death.OnDeath.AddListener(() => restart.SetActive(true));

        GameObject boat = Create("Boat", null, Vector3.zero);
        boat.SetActive(false);
        boat.tag = "Boat";
        boat.AddComponent<Boat>();
        boat.AddComponent<KillPlayer>();
        Collider2D hull = boat.AddComponent<Collider2D>();
        hull.isTrigger = true;
        hull.radius = 1;
        // Spawner and Zone ride with the camera, 12 units ahead of it and 12 behind it. The zone's
        // trigger circle of radius 5 reaches from 7 to 17 units behind the camera's x.
        Create("Spawner", camera, new Vector3(12, 0, 10)).AddComponent<Spawner>().boat = boat;

        GameObject zone = Create("Zone", camera, new Vector3(-12, 0, 10));
        zone.AddComponent<Collision>();
        Collider2D edge = zone.AddComponent<Collider2D>();
        edge.isTrigger = true;
        edge.radius = 5;

        GameObject score = Create("Score", null, Vector3.zero);
        score.AddComponent<Text>();
        score.AddComponent<DistanceScore>().fish = fish;

        GameObject title = Create("Title", null, Vector3.zero);
        title.AddComponent<Text>().text = "Press any key";
        EventOnKey key = title.AddComponent<EventOnKey>();
        key.OnKeyPress = new UnityEvent();
        // Destroy only queues the title, so it disappears at the end of the frame in which the key
        // was pressed.
        key.OnKeyPress.AddListener(() => UnityEngine.Object.Destroy(title));
    }

    /// <summary>
    /// Setting the parent before localPosition makes the position relative to the parent. With a
    /// null parent it is the world position.
    /// </summary>
    static GameObject Create(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject g = new GameObject();
        g.name = name;
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>
    /// LoadScene only marks scene 0 as pending, so nothing exists until the next Engine.Step, which
    /// removes all objects and calls Build. A later reload goes the same way.
    /// </summary>
    public static void Load()
    {
        Engine.scenes[0] = Build;
        SceneManager.LoadScene(0);
    }

    // Runs that many frames of 1/60 s with the axes held, a key down in the first of them if asked.
    public static void Play(int frames, float horizontal, float vertical, bool key)
    {
        // The axes stay as set after the call returns. Only anyKeyDown is reset, so frames stepped
        // elsewhere see no key. Example: "60 1 0" runs one second of game time holding right.
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        for (int i = 0; i < frames; i++)
        {
            Input.anyKeyDown = key && i == 0;
            Engine.Step(1 / 60f);
        }
        Input.anyKeyDown = false;
    }

    static void Main()
    {
        Load();
        string line;
        // Reads until the end of input, and each valid line runs its frames and prints one status
        // line.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames;
            float horizontal, vertical;
            // A line is rejected when it has fewer than 3 or more than 4 words, a frame count
            // under 1, or axes that do not parse. Any fourth word, whatever it says, counts as a
            // key press. The axes use the invariant culture, so "0.5" parses in every locale.
            if (words.Length < 3 || words.Length > 4 || !int.TryParse(words[0], out frames) || frames < 1
                || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out horizontal)
                || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out vertical))
            {
                Console.WriteLine("? type FRAMES HORIZONTAL VERTICAL [key], e.g. \"60 1 0\" or \"1 0 0 k\"");
                continue;
            }
            Play(frames, horizontal, vertical, words.Length == 4);
            Console.WriteLine(Describe());
        }
    }

    static string Describe()
    {
        // Find returns only active objects still in the scene, and the implicit bool conversion
        // also treats a destroyed object as absent.
        GameObject fish = GameObject.Find("Fish"), camera = GameObject.Find("Main Camera");
        // While the fish exists its own particle system is reported; once the fish is gone, the
        // Splash(Clone) object's system is reported instead.
        ParticleSystem splash = (fish ? fish : GameObject.Find("Splash(Clone)")).GetComponent<ParticleSystem>();
        string text = "t " + F(Time.time) + " | fish " + (fish ? Show(fish.transform.position) : "gone")
            + ", splash " + (splash.isPlaying ? "playing" : "stopped") + " | " + GameObject.Find("Score").GetComponent<Text>().text
            + " | camera x " + F(camera.transform.position.x) + " size " + F(camera.GetComponent<Camera>().orthographicSize)
            + " | wave width " + F(GameObject.Find("Ground").GetComponent<Ground>().waveWidth) + " | boats";
        foreach (GameObject boat in GameObject.FindGameObjectsWithTag("Boat"))
            text += " " + Show(boat.transform.position);
        // Restart reads as shown only after something has activated it, since Find skips inactive
        // objects.
        return text + " | title " + (GameObject.Find("Title") ? "shown" : "gone") + " | restart " + (GameObject.Find("Restart") ? "shown" : "hidden");
    }

    static string Show(Vector3 p)
    {
        return "(" + F(p.x) + ", " + F(p.y) + ")";
    }

    static string F(float f)
    {
        // Gives two decimals with a dot in every locale; for example, 7.5 gives "7.50".
        return f.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
