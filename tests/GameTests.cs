using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// With nothing selected the .name access throws NullReferenceException; the tests read it only
    /// after a menu should have placed the focus.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject.name;

    [Fact]
    public void MenuShowsAndHidesTheInstructions()
    {
        Game.Load("Menu");
        CanvasGroup menu = Game.Get<CanvasGroup>("MainCanvas"), instructions = Game.Get<CanvasGroup>("InstructCanvas");
        Assert.Equal((0f, false, 1f, true), (instructions.alpha, instructions.interactable, menu.alpha, menu.interactable));
        Assert.Equal("Start Button", Selected);
        // Sent to the main canvas, canvasOn shows the instructions and hides the menu; sent next
        // to the instructions canvas, it flips both back and moves the focus to the Instructions
        // Button.
        menu.gameObject.SendMessage("canvasOn");
        Assert.Equal((1f, true, 0f, false), (instructions.alpha, instructions.interactable, menu.alpha, menu.interactable));
        instructions.gameObject.SendMessage("canvasOn");
        Assert.Equal((0f, false, 1f, true), (instructions.alpha, instructions.interactable, menu.alpha, menu.interactable));
        Assert.Equal("Instructions Button", Selected);
    }

    [Fact]
    public void StartGameLoadsTheMainSceneOnANewRoadGraph()
    {
        Game.Load("Menu");
        // A stray node goes into the static graph before StartGame, so the exact count of 4
        // afterwards fails if the menu's graph is carried into the main scene.
        Waypoint.Roads.Add(new GameObject("Old Waypoint").AddComponent<Waypoint>());
        GameObject.Find("MainCanvas").SendMessage("StartGame");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(4, Waypoint.Roads.Count);
    }

    [Fact]
    public void TutorialStartsAsTheBall()
    {
        Game.Load("Menu");
        GameObject.Find("MainCanvas").SendMessage("tutorial");
        // The extra frame lets Engine.Step give the new scene's scripts their Start calls before
        // the form is read.
        Engine.Step();
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Game.Get<PaperStateManager>("Player").currentStateID);
        Assert.NotNull(GameObject.Find("PaperBall"));
    }

    [Fact]
    public void QuitEndsTheApplication()
    {
        Game.Load("Menu");
        bool quit = false;
        // Application.quitting is a static event, so the handler is taken off again before the
        // assert; otherwise it would outlive this test.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        GameObject.Find("MainCanvas").SendMessage("EndGame");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void PauseStopsTimeAndResumes()
    {
        Game.Load("MainScene");
        CanvasGroup pause = Game.Get<CanvasGroup>("Pause Menu Canvas (1)");
        Transform car = GameObject.Find("Car 1").transform;
        // PressButton holds Fire3 down for the next frame only, so each press toggles the pause
        // once.
        Input.PressButton("Fire3");
        Engine.Step();
        Assert.Equal((1f, true, true, 0f, true), (pause.alpha, pause.interactable, pause.blocksRaycasts, Time.timeScale, AudioListener.pause));
        Assert.Equal("Resume Button", Selected);
        Vector3 stopped = car.position;
        // While paused, Time.deltaTime is 0.02 * 0 = 0, so a car moved by deltaTime, as
        // CarControllerNonphysics is, adds nothing to its curve parameter and stays put.
        Engine.Step();
        Assert.Equal(stopped, car.position);
        Input.PressButton("Fire3");
        Engine.Step();
        Assert.Equal((0f, false, false, 1f, false), (pause.alpha, pause.interactable, pause.blocksRaycasts, Time.timeScale, AudioListener.pause));
    }

    [Fact]
    public void DamageLowersHealthStaminaAndTheBars()
    {
        Game.Load("MainScene");
        HealthManager health = Game.Get<HealthManager>("HealthManager");
        // The asserts expect 10 - 4 = 6 for health, with maxStamina and playerStamina dropping to
        // the same 6; the bars are read only after 40 frames.
        health.damage(4);
        Engine.Step(40);
        Assert.Equal((6f, 6f, 6f), (health.playerHealth, health.maxStamina, health.playerStamina));
        Assert.Equal(180, Game.Get<RectTransform>("Health").sizeDelta.x, 2);
        Assert.Equal(180, Game.Get<RectTransform>("StaminaBG").sizeDelta.x, 2);
        Assert.True(GameObject.Find("BrokenStaminaPiece").GetComponentInChildren<Animator>().GetBool("breakBar"));
        Assert.True(health.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void HealthIsCappedStaminaComesBackAndDeathStopsTheGame()
    {
        Game.Load("MainScene");
        HealthManager health = Game.Get<HealthManager>("HealthManager");
        health.damage(2);
        // From a full 10, damage(2) then AddHealth(5) would give 13, but health is expected at
        // exactly 10, so AddHealth stops at the cap and maxStamina follows it.
        health.AddHealth(5);
        Assert.Equal((10f, 10f), (health.playerHealth, health.maxStamina));
        // Stamina is lowered to 1 by hand; one frame later it must read 1 + staminaRegenRate, so a
        // frame adds the rate once.
        health.playerStamina = 1;
        Engine.Step();
        Assert.Equal(1 + health.staminaRegenRate, health.playerStamina, 4);
        Assert.Equal(0.5f, Game.Get<Image>("Stamina").color.a);

        // A 10-point hit empties health; after one frame the death canvas is up, time is stopped,
        // the focus is on Restart and the pause canvas can no longer be found.
        health.damage(10);
        Engine.Step();
        CanvasGroup death = Game.Get<CanvasGroup>("Death Canvas (1)");
        Assert.Equal((1f, true, 0f), (death.alpha, death.interactable, Time.timeScale));
        Assert.Equal("Restart Button", Selected);
        Assert.Null(GameObject.Find("Pause Menu Canvas (1)"));
    }

    [Fact]
    public void PaperPicksUpPointsAndHealth()
    {
        Game.Load("MainScene");
        HealthManager health = Game.Get<HealthManager>("HealthManager");
        health.damage(3);
        GameObject sheet = GameObject.Find("PaperSheet"), point = GameObject.Find("Point"), pickUp = GameObject.Find("HealthPickUp");
        // The sheet is moved straight onto the point and one frame runs; the point is deactivated,
        // the count becomes 1 and health stays at 10 - 3 = 7, so a point gives no health.
        sheet.transform.position = point.transform.position;
        Engine.Step();
        Assert.False(point.activeSelf);
        Assert.Equal((1, 7f), (Game.Get<PickUpScript>("Player").count, health.playerHealth));
        Assert.Equal("Score: 1/50", Game.Get<Text>("Score").text);
        Assert.True(sheet.GetComponent<AudioSource>().isPlaying);

        // The health pickup instead raises health from 7 to 8 and leaves the count at 1.
        sheet.transform.position = pickUp.transform.position;
        Engine.Step();
        Assert.False(pickUp.activeSelf);
        Assert.Equal((1, 8f), (Game.Get<PickUpScript>("Player").count, health.playerHealth));
    }

    [Fact]
    public void RestartedLevelRuns()
    {
        Game.Load("MainScene");
        // Dying first leaves Time.timeScale at 0, so the restart has to set time running again.
        Game.Get<HealthManager>("HealthManager").damage(10);
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        GameObject.Find("Death Canvas (1)").SendMessage("StartLevel");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(4, Waypoint.Roads.Count);
        Assert.NotNull(GameObject.Find("Pause Menu Canvas (1)"));
        // A car whose route is still null only picks one in its first Update and does not move, so
        // a frame runs before the first reading; the car then moves only if StartLevel left
        // timeScale above 0, since deltaTime is 0.02 * timeScale.
        Transform car = GameObject.Find("Car 1").transform;
        Engine.Step();
        Vector3 at = car.position;
        Engine.Step();
        Assert.NotEqual(at, car.position);
    }

    [Fact]
    public void TutorialResetPutsTheBallBackAtTheStart()
    {
        Game.Load("Tutorial");
        // Game.Form holds ArrowUp for one frame and returns the paper's new active form; moving it
        // 30 units along x gives the reset something to undo.
        GameObject ball = GameObject.Find("PaperBall"), bird = Game.Form("ArrowUp", 1);
        bird.transform.position += new Vector3(30, 0, 0);
        HealthManager health = Game.Get<HealthManager>("HealthManager");
        health.damage(10);
        Engine.Step();
        GameObject.Find("Death Canvas (1)").SendMessage("tutorialReset");
        Engine.Step();
        // After tutorialReset the ball form is active again, the other form hidden and put at a
        // fixed point, health and stamina full and time running, with the death canvas hidden and
        // the pause canvas back.
        Assert.Equal((true, false), (ball.activeSelf, bird.activeSelf));
        Game.Near(new Vector3(-32.52992f, 79.83f, 60.5272f), bird.transform.position);
        Assert.Equal((10f, 10f, 1f), (health.playerHealth, health.playerStamina, Time.timeScale));
        Assert.Equal(0, Game.Get<CanvasGroup>("Death Canvas (1)").alpha);
        Assert.NotNull(GameObject.Find("Pause Menu Canvas (1)"));

        // A second death after the reset must again show the death canvas and stop time, so the
        // reset leaves the death handling working.
        health.damage(10);
        Engine.Step();
        Assert.Equal((1f, 0f), (Game.Get<CanvasGroup>("Death Canvas (1)").alpha, Time.timeScale));
    }

    [Fact]
    public void PerchesRegisterSpawnLandAndLetGo()
    {
        Game.Load("MainScene");
        PidgeonPerchManager manager = Game.Get<PidgeonPerchManager>("PerchManager");
        // The tests pick perches by their place in this array, so perches[2] is both where the
        // pigeon stands and the closest open perch to it.
        GameObject[] perches = GameObject.FindGameObjectsWithTag("Perch");
        Assert.All(perches, perch => Assert.Contains(perch, manager.perches));
        GameObject pigeon = new GameObject("Pigeon");
        pigeon.transform.position = perches[2].transform.position;
        Assert.Same(perches[2], manager.getClosestOpenPerch(pigeon));

        PidgeonPerch spawner = perches[0].GetComponent<PidgeonPerch>(), perch = perches[2].GetComponent<PidgeonPerch>();
        // spawnPidgeon is expected to make an object named Pigeon(Clone), parented to the spawning
        // perch, which then counts as occupied.
        spawner.spawnPidgeon();
        Assert.Equal(("Pigeon(Clone)", true), (spawner.occupant.name, spawner.isOccupied));
        Assert.Same(spawner.transform, spawner.occupant.transform.parent);
        perch.landPidgeon(pigeon);
        Assert.Same(pigeon, perch.occupant);
        // takeOffPidgeon hands back the occupant and leaves the perch free.
        Assert.Same(pigeon, perch.takeOffPidgeon());
        Assert.False(perch.isOccupied);
    }

    [Fact]
    public void TakenPerchesArePassedOver()
    {
        Game.Load("MainScene");
        PidgeonPerchManager manager = Game.Get<PidgeonPerchManager>("PerchManager");
        GameObject[] perches = GameObject.FindGameObjectsWithTag("Perch");
        GameObject pigeon = new GameObject("Pigeon");
        pigeon.transform.position = perches[2].transform.position;
        perches[2].GetComponent<PidgeonPerch>().landPidgeon(pigeon);
        // With perches[2] taken the search passes to perches[1]; once 0, 1 and 2 are all taken it
        // returns null. One pigeon object is landed on all three, which only has to mark each
        // perch occupied.
        Assert.Same(perches[1], manager.getClosestOpenPerch(pigeon));
        perches[1].GetComponent<PidgeonPerch>().landPidgeon(pigeon);
        perches[0].GetComponent<PidgeonPerch>().landPidgeon(pigeon);
        Assert.Null(manager.getClosestOpenPerch(pigeon));
    }

    [Fact]
    public void ParkPropsAreScatteredOnItsGrid()
    {
        Game.Load("MainScene");
        Transform park = GameObject.Find("Park").transform;
        // The number of trees is random but must be at least 1 and below 22 * 22 = 484.
        Assert.InRange(park.childCount, 1, 22 * 22 - 1);
        foreach (Transform prop in park)
        {
            Assert.Equal("Tree(Clone)", prop.gameObject.name);
            // Each tree sits at local height 0, with x and z between -2.4 and 2.6 inside the park.
            Assert.Equal(0, prop.localPosition.y);
            Assert.InRange(prop.localPosition.x, -2.4f, 2.6f);
            Assert.InRange(prop.localPosition.z, -2.4f, 2.6f);
        }
        // The first two trees must face different ways, so each prop gets its own rotation.
        Assert.NotEqual(park.GetChild(0).rotation, park.GetChild(1).rotation);
    }
}
