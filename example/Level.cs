/*
 * Builds every scene's objects in code when the scene loads. Build is the SceneManager.sceneLoaded
 * handler. A scene named in levelNames gets ground, two players, orbs, a hidden platform, an
 * enemy, a pickup, a switch with its elevator, an exit, a following camera, a menu and a fall
 * bound; any other scene gets only a camera and the Levels object. Each builder starts from Make
 * for a named, placed object, then adds parts with Box (collider and layer), Art (placeholder
 * sprite) and Source (audio source). The host reads two static fields: sources, emptied when Build
 * starts and filled by Source, and panel, set only when a level is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part that a scene file would hold: builds each scene's objects in code when the
/// engine loads it. Art and sound are blank placeholders.
/// </summary>
public static class Level
{
    /// <summary>
    /// Decides which scene names get the full layout, and is also handed to the Levels component.
    /// Names outside it, such as the "Menu" and "Credits" names given to Levels, get only a camera
    /// and the Levels object.
    /// </summary>
    public static readonly string[] levelNames = { "Level1", "Level2" };
    /// <summary>
    /// With phrasings, each note and phrasing pair names one clip per instrument. For example, 4
    /// notes by 2 phrasings gives 8 paths per player, such as "sounds/piano/c/short".
    /// </summary>
    public static readonly string[] notes = { "c", "d", "e", "f" };
    public static readonly string[] phrasings = { "short", "long" };

    /// <summary>The sources of the scene built last, so the host can tell what sounded.</summary>
    public static readonly List<AudioSource> sources = new List<AudioSource>();
    public static GameObject panel;

    public static void Build(Scene scene, LoadSceneMode mode)
    {
        sources.Clear();
        // IndexOf gives -1 for a name not in levelNames, so the bare branch returns before any
        // level object is made.
        if (System.Array.IndexOf(levelNames, scene.name) < 0)
        {
            CameraRig();
            LevelsObject();
            return;
        }
        // The floor is centred at x 10 and is 41 wide, so it spans -10.5 to 30.5 with its top at y
        // 0. The walls at both ends rise from 0 to 10, and the post at x 27 rises from 0 to 5.
        Ground(10, -0.5f, 41, 1);
        Ground(-10.5f, 5, 1, 10);
        Ground(30.5f, 5, 1, 10);
        Ground(27, 2.5f, 0.5f, 5);
        GameObject[] players = {
            Player(0, -8, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S),
            Player(1, -7, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow)
        };
        Orb(-3, 0.5f);
        Orb(4, 0.5f);
        Orb(10, 0.5f);
        Hidden(0, 2.5f, 3, 0.5f);
        Enemy(28.5f, 0.3f);
        Pickup(-5, 0.5f);
        // Elevator is evaluated first, as the argument, so the switch receives an already built
        // elevator that starts at (12, 3) with one more waypoint at (16, 3).
        Switch(6, 0.25f, Elevator(12, 3, new Vector3(16, 3)));
        Exit(22, 0.75f);
        Clutter(1.1f, 0.3f);
        Clutter(8.3f, 0.3f);
        CameraRig(players);
        LevelsObject();
        GameMenu menu = Make("Menu", 0, 0).AddComponent<GameMenu>();
        // The chained assignment stores the same Panel object, a child of Menu, in both menu.panel
        // and Level.panel; the next line makes it start inactive.
        panel = menu.panel = Make("Panel", 0, 0, menu.transform);
        panel.SetActive(false);
        FreeFallBound(-10);
    }

    /// <summary>
    /// Parenting comes before positioning, so x and y are world coordinates even under a parent. A
    /// child made at its parent's own x and y, as every child in this file is, ends at local (0,
    /// 0).
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    public static BoxCollider2D Box(GameObject o, float w, float h, bool trigger = false, string layer = "Default")
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        o.layer = LayerMask.NameToLayer(layer);
        return box;
    }

    public static SpriteRenderer Art(GameObject o)
    {
        SpriteRenderer r = o.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite { name = o.name };
        return r;
    }

    public static AudioClip Sound(string name, float seconds)
    {
        // This makes a mono clip at 44100 Hz that is not streamed. The cast truncates to whole
        // samples, so 0.2 s gives 8820 samples and 1 s gives 44100.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    public static AudioSource Source(GameObject o)
    {
        AudioSource s = o.AddComponent<AudioSource>();
        sources.Add(s);
        return s;
    }

    public static GameObject Ground(float x, float y, float w, float h)
    {
        GameObject o = Make("Ground", x, y);
        Box(o, w, h, false, "Ground");
        return o;
    }

    public static GameObject Player(int number, float x, params KeyCode[] keys)
    {
        GameObject o = Make("Player" + number, x, 0.45f);
        o.tag = "Player";
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(o, 0.5f, 0.9f);
        PlayerScript2 player = o.AddComponent<PlayerScript2>();
        player.keys = keys;
        player.playernumber = number;
        ShowerScript shower = o.AddComponent<ShowerScript>();
        shower.myLayer = "Show";
        shower.myRadius = 2;
        Art(Make("Circle", x, 0.45f, o.transform));
        Source(o);
        MusicPlayerScript music = o.AddComponent<MusicPlayerScript>();
        music.notes = notes;
        music.phrasings = phrasings;
        music.instrument = number == 0 ? "piano" : "flute";
        music.waittype = number;
        // Registers a 0.2 s blank clip at every path for this player's instrument,
        // "sounds/flute/c/short" through "sounds/flute/f/long" for player 1. Resources.Add
        // replaces whatever is already at a path, so building a level again overwrites these clips
        // instead of adding more.
        foreach (string note in notes)
        {
            foreach (string phrasing in phrasings)
            {
                string path = "sounds/" + music.instrument + "/" + note + "/" + phrasing;
                Resources.Add(path, Sound(path, 0.2f));
            }
        }
        GameObject body = Make("Body", x, 0.45f, o.transform);
        Art(body);
        body.AddComponent<Animator>();
        return o;
    }

    public static GameObject Hidden(float x, float y, float w, float h)
    {
        // Two children share one spot and size: a solid Ground-layer platform carrying
        // InformShowScript, and a trigger on the Show layer.
        GameObject o = Make("Hidden", x, y);
        GameObject platform = Make("Platform", x, y, o.transform);
        platform.AddComponent<InformShowScript>();
        Box(platform, w, h, false, "Ground");
        Art(platform);
        Box(Make("Reveal", x, y, o.transform), w, h, true, "Show");
        return o;
    }

    public static GameObject Enemy(float x, float y)
    {
        GameObject o = Make("Enemy", x, y);
        o.AddComponent<VihuScript>();
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(o, 0.6f, 0.6f);
        Art(o);
        GameObject sight = Make("Sight", x, y, o.transform);
        sight.AddComponent<VihuTriggerScript>();
        Box(sight, 0.6f, 0.6f, true, "Show");
        return o;
    }

    public static GameObject Orb(float x, float y)
    {
        GameObject o = Make("Orb", x, y);
        o.tag = "Collectable";
        Box(o, 0.5f, 0.5f, true);
        Art(o);
        Art(Make("Glow", x, y, o.transform));
        o.AddComponent<CollectableScript>().myclip = Sound("orb", 0.3f);
        return o;
    }

    public static GameObject Exit(float x, float y)
    {
        GameObject o = Make("Exit", x, y);
        // The host finds the exit by the Finish tag and reads its SpriteRenderer.enabled and
        // EndScript.finished.
        o.tag = "Finish";
        Box(o, 2, 1.5f, true);
        Art(o);
        o.AddComponent<Animator>();
        Source(o);
        EndScript end = o.AddComponent<EndScript>();
        end.myappearclip = Sound("appear", 1);
        end.myendclip = Sound("end", 1);
        return o;
    }

    public static GameObject Elevator(float x, float y, params Vector3[] waypoints)
    {
        GameObject o = Make("Elevator", x, y);
        o.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(o, 2, 0.5f, false, "Ground");
        Art(o);
        ElevatorScript elevator = o.AddComponent<ElevatorScript>();
        // The list starts with a waypoint at the elevator's own start, then adds one for each
        // given point, so Build's elevator gets (12, 3) then (16, 3). Waypoints have no parent, so
        // their positions don't follow the elevator as it moves.
        elevator.positions = new List<GameObject> { Make("Waypoint", x, y) };
        foreach (Vector3 w in waypoints)
        {
            elevator.positions.Add(Make("Waypoint", w.x, w.y));
        }
        return o;
    }

    public static GameObject Switch(float x, float y, params GameObject[] elevators)
    {
        GameObject o = Make("Switch", x, y);
        Box(o, 0.5f, 0.5f, true);
        Art(o);
        EnableElevatorsScript button = o.AddComponent<EnableElevatorsScript>();
        button.pressed = new Sprite { name = "pressed" };
        button.elevators = elevators;
        return o;
    }

    public static GameObject Pickup(float x, float y)
    {
        GameObject o = Make("Pickup", x, y);
        Box(o, 0.5f, 0.5f, true);
        Art(o);
        o.AddComponent<CircleGrowScript>();
        return o;
    }

    public static GameObject Clutter(float x, float y)
    {
        GameObject o = Make("Clutter", x, y);
        Art(o);
        o.AddComponent<ClutterRandomizer>().clutters = new[] { new Sprite { name = "stone" }, new Sprite { name = "grass" } };
        return o;
    }

    public static GameObject CameraRig(params GameObject[] followeds)
    {
        GameObject o = Make("Camera", 0, 0);
        o.transform.position = new Vector3(0, 0, -1);
        o.tag = "MainCamera";
        o.AddComponent<Camera>();
        Source(o);
        o.AddComponent<AudioController>();
        // Only level builds pass objects to follow. With none, no FollowScript, parallax or
        // background layers are added.
        if (followeds.Length > 0)
        {
            o.AddComponent<FollowScript>().followeds = followeds;
            ParallaxController parallax = o.AddComponent<ParallaxController>();
            parallax.horizontalBound = 40;
            parallax.layerHorizontalSlack = new float[] { 2, 6 };
            Art(Make("Far", 0, 3, o.transform));
            Art(Make("Near", 0, 1, o.transform));
        }
        return o;
    }

    public static GameObject LevelsObject()
    {
        GameObject o = Make("Levels", 0, 0);
        o.tag = "Levels";
        Levels levels = o.AddComponent<Levels>();
        levels.levelNames = levelNames;
        levels.menuSceneName = "Menu";
        levels.creditSceneName = "Credits";
        return o;
    }

    public static GameObject FreeFallBound(float y)
    {
        GameObject o = Make("FreeFallBound", 0, y);
        Source(o);
        o.AddComponent<FreeFallPlayer>().myclip = Sound("death", 1);
        return o;
    }
}
