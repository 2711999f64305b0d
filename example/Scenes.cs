// The host's part: builds each scene's objects when it is loaded, wired as Unity's scene files would
// wire them (the names and tags are the ones the game's scripts look up). Prefabs and art are blank
// placeholder objects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The flag keeps a second Register from adding the handler again, which would build every
    /// loaded scene twice.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (!registered)
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // Any scene not named Menu is built as a level, and only the name Tutorial changes
                // its start point and first form.
                if (scene.name == "Menu")
                {
                    Menu();
                }
                else
                {
                    Level(scene.name == "Tutorial");
                }
            };
        }
        registered = true;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        // Passing false keeps the new object's local position at zero, so a child starts at its
        // parent's position.
        made.transform.SetParent(parent, false);
        return made;
    }

    static CanvasGroup Canvas(string name, bool shown)
    {
        CanvasGroup group = Make(name).AddComponent<CanvasGroup>();
        // A hidden canvas is transparent and neither takes clicks nor blocks raycasts; Program
        // counts a canvas as showing by its alpha alone.
        group.alpha = shown ? 1 : 0;
        group.interactable = group.blocksRaycasts = shown;
        return group;
    }

    static void Menu()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        CanvasGroup main = Canvas("MainCanvas", true), instructions = Canvas("InstructCanvas", true);
        makecanvasinactive menu = main.gameObject.AddComponent<makecanvasinactive>();
        menu.mainMenu = main;
        menu.instructions = instructions;
        menu.button1 = Make("Start Button", main.transform);
        menu.button2 = Make("Instructions Button", main.transform);
        main.gameObject.AddComponent<QuitGame>();
        // the menu has no paper for LevelStart's Start; its clicks still reach it
        main.gameObject.AddComponent<LevelStart>().enabled = false;
        goback back = instructions.gameObject.AddComponent<goback>();
        back.mainMenu = main;
        back.instructions = instructions;
        // The back button is the same object as the menu's instructions button.
        back.button = menu.button2;
    }

    static void Level(bool tutorial)
    {
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        // The follow offset is taken in the controller's Start on the first frame, so it comes
        // from the camera position set at the end of this method: (0, 3, -10) from the start
        // point.
        CameraController follow = camera.AddComponent<CameraController>();
        Make("GameControl").AddComponent<GameControl>();
        Make("EventSystem").AddComponent<EventSystem>();

        // the bars, the score, the pause and death canvases
        foreach (string bar in new[] { "Health", "HealthBG", "Stamina", "StaminaBG" })
        {
            GameObject made = Make(bar);
            made.AddComponent<RectTransform>();
            made.AddComponent<Image>();
        }
        GameObject broken = Make("BrokenStaminaPiece");
        broken.AddComponent<RectTransform>();
        Make("Crack", broken.transform).AddComponent<Animator>();
        Text score = Make("Score").AddComponent<Text>();
        Make("score manager");
        CanvasGroup pause = Canvas("Pause Menu Canvas (1)", false);
        pause.gameObject.AddComponent<PauseToggle>().button = Make("Resume Button", pause.transform);
        CanvasGroup death = Canvas("Death Canvas (1)", false);
        // Unlike the menu's, this LevelStart stays enabled, so its Start runs on the first frame.
        death.gameObject.AddComponent<LevelStart>();
        GameObject healthManager = Make("HealthManager");
        healthManager.AddComponent<AudioSource>();
        HealthManager health = healthManager.AddComponent<HealthManager>();
        health.maxHealth = health.maxStamina = 10;
        health.staminaRegenRate = 0.01f;
        health.staminaCost = 2;
        health.canvasGroup = death;
        health.button = Make("Restart Button", death.transform);

        // the paper and its four forms, the ball first
        Vector3 start = tutorial ? new Vector3(-32.52992f, 79.83f, 60.5272f) : new Vector3(0, 10, 0);
        GameObject player = Make("Player", null, "Player");
        player.transform.position = start;
        player.AddComponent<Animator>();
        PaperStateManager paper = player.AddComponent<PaperStateManager>();
        paper.cam = camera.GetComponent<Camera>();
        // The player and each form carry a PickUpScript, all given the same player and the same
        // score Text.
        PickUpScript points = player.AddComponent<PickUpScript>();
        points.mainPlayer = player;
        points.countText = score;
        AudioClip pickUpSound = new AudioClip();
        Dictionary<string, GameObject> forms = new Dictionary<string, GameObject>();
        foreach (string name in new[] { "PaperBall", "PaperSheet", "PaperPlane", "PaperBird" })
        {
            // Each form is a child of Player at its position, tagged PlayerObject and inactive, so
            // its scripts do not wake until it is activated.
            GameObject form = forms[name] = Make(name, player.transform, "PlayerObject");
            form.SetActive(false);
            form.AddComponent<Rigidbody>();
            form.AddComponent<Collider>();
            PickUpScript pickUps = form.AddComponent<PickUpScript>();
            pickUps.mainPlayer = player;
            pickUps.countText = score;
            pickUps.pickupAudio = pickUpSound;
            pickUps.playerAudio = form.AddComponent<AudioSource>();
        }
        forms["PaperBall"].AddComponent<BallController>();
        Make("Trail", forms["PaperPlane"].transform).AddComponent<TrailRenderer>();
        forms["PaperPlane"].AddComponent<PlanePhysicsTest>().velo = 0.5f;
        forms["PaperPlane"].AddComponent<PlaneSoundController>();
        Make("Wings", forms["PaperBird"].transform).AddComponent<Animator>();
        PaperBirdController bird = forms["PaperBird"].AddComponent<PaperBirdController>();
        bird.flapHeight = 300;
        bird.flapCooldownDuration = 1;
        bird.noise = forms["PaperBird"].GetComponent<AudioSource>();
        bird.flapSound = new AudioClip();
        // The list order gives the state numbers: 0 sheet, 1 plane, 2 ball, 3 bird; Program reads
        // index 1 as the plane.
        paper.states = new List<GameObject> { forms["PaperSheet"], forms["PaperPlane"], forms["PaperBall"], forms["PaperBird"] };
        // The tutorial starts as the ball and any other level as the sheet, and only that form is
        // activated here, which wakes its scripts.
        follow.player = tutorial ? forms["PaperBall"] : forms["PaperSheet"];
        follow.player.SetActive(true);
        camera.transform.position = start + new Vector3(0, 3, -10);

        // points along the way the paper goes from its start, and one health
        for (int i = 1; i <= 4; i++)
        {
            // For i from 1 to 4 this places three points tagged PickUp and then one HealthPickUp,
            // at 4, 8, 12 and 16 units along z from the start.
            GameObject pickUp = Make(i < 4 ? "Point" : "HealthPickUp", null, i < 4 ? "PickUp" : "HealthPickUp");
            pickUp.transform.position = start + new Vector3(0, 0, 4 * i);
            pickUp.AddComponent<Collider>().isTrigger = true;
        }

        // the park, its props and its perches
        GameObject prefabs = Make("Prefabs");
        // The inactive parent keeps the Pigeon and Tree templates out of Find and frame messages;
        // copies made from them are active, since each template's own flag is true and a copy gets
        // the parent its caller gives.
        prefabs.SetActive(false);
        GameObject pigeon = Make("Pigeon", prefabs.transform);
        GameObject park = Make("Park");
        park.transform.position = new Vector3(-60, 0, 0);
        park.AddComponent<ParkPropGenerator>().parkPrefabs = new[] { Make("Tree", prefabs.transform) };
        GameObject perches = Make("PerchManager", null, "PerchManager");
        perches.transform.position = park.transform.position;
        perches.AddComponent<PidgeonPerchManager>().pidgeonPrefab = pigeon;
        for (int i = 0; i < 3; i++)
        {
            GameObject perch = Make("Perch", perches.transform, "Perch");
            // Perches sit 3 up at local x 0, 5 and 10 under the perch manager, which is at the
            // park's position (-60, 0, 0).
            perch.transform.localPosition = new Vector3(5 * i, 3, 0);
            perch.AddComponent<PidgeonPerch>().pidgeonPrefab = pigeon;
        }

        // a loop of roads, facing along it, with an intersection over its first waypoint
        GameObject roads = Make("Roads");
        // The roads stay inactive while built, so no Waypoint script wakes before its next links
        // are filled; activating them afterwards wakes all four.
        roads.SetActive(false);
        List<Waypoint> loop = new List<Waypoint>();
        for (int i = 0; i < 4; i++)
        {
            GameObject point = Make("Waypoint " + i, roads.transform);
            // Waypoint i is 10 units from (60, 0, 0) turned 90i degrees, giving (60, 0, 10), (70,
            // 0, 0), (60, 0, -10) and (50, 0, 0); each faces 90 degrees past that turn, along the
            // loop.
            point.transform.SetPositionAndRotation(new Vector3(60, 0, 0) + Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, 10),
                Quaternion.Euler(0, 90 * i + 90, 0));
            loop.Add(point.AddComponent<Waypoint>());
            loop[i].isStartLocation = i == 0 || i == 3;
        }
        for (int i = 0; i < 4; i++)
        {
            // The modulo links waypoint 3 back to waypoint 0, closing the loop.
            loop[i].next.Add(loop[(i + 1) % 4]);
        }
        roads.SetActive(true);
        GameObject crossing = Make("Intersection");
        // The intersection's trigger, of radius 6, is centred on waypoint 0 at (60, 0, 10).
        crossing.transform.position = loop[0].transform.position;
        crossing.AddComponent<Intersection>();
        crossing.AddComponent<IntersectionID>();
        crossing.GetComponent<Collider>().isTrigger = true;
        crossing.GetComponent<Collider>().radius = 6;
        for (int i = 1; i <= 2; i++)
        {
            GameObject car = Make("Car " + i, null, "Car");
            car.AddComponent<Collider>().radius = 1;
            // Car 1 gets speed 5 and car 2 speed 10; both begin at the world origin, as no
            // position is set for them.
            car.AddComponent<Goalcar>().GetComponent<CarControllerNonphysics>().speed = 5 * i;
        }
    }
}
