/*
 * Exercises the paper player through its forms: switching between states, then the plane's flight,
 * speed rules, sound and trail, a separately built plane steered by the last input, the bird's
 * flap and stamina cost, the ball rolling relative to the camera, and the camera following the
 * sheet. Each test loads a scene, changes inputs or components directly, advances the engine with
 * Engine.Step, and checks the result with exact or near comparisons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PaperTests
{
    [Fact]
    public void PaperChangesForm()
    {
        Game.Load("MainScene");
        PaperStateManager paper = Game.Get<PaperStateManager>("Player");
        // Moving state 0 before the switch shows that the new form takes over the old form's
        // position.
        paper.states[0].transform.position = new Vector3(1, 2, 3);
        GameObject bird = Game.Form("ArrowUp", 1);
        Assert.Same(paper.states[3], bird);
        // Exactly one of the four states, the fourth, stays active after the switch.
        Assert.Equal(new[] { false, false, false, true }, paper.states.Select(form => form.activeSelf));
        Game.Near(new Vector3(1, 2, 3), bird.transform.position);
        Assert.Same(bird, Camera.main.GetComponent<CameraController>().player);
        Assert.Equal(3, paper.GetComponent<Animator>().GetInteger("PaperStateID"));

        // Velocity set on the bird is expected to carry over unchanged to the plane.
        bird.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
        GameObject plane = Game.Form("ArrowRight", -1);
        Assert.Equal(1, paper.currentStateID);
        Game.Near(new Vector3(0, 0, 2), plane.GetComponent<Rigidbody>().velocity);
        // The plane's nose is its negative right axis, and it is expected to face along the
        // camera's forward direction.
        Game.Near(Camera.main.transform.forward, -plane.transform.right);
    }

    /// <summary>
    /// Loads the scene and switches to the plane form, returning its physics component for the
    /// flight tests.
    /// </summary>
    static PlanePhysicsTest Plane()
    {
        Game.Load("MainScene");
        return Game.Form("ArrowRight", -1).GetComponent<PlanePhysicsTest>();
    }

    [Fact]
    public void PlaneFliesAtItsSpeed()
    {
        PlanePhysicsTest plane = Plane();
        Vector3 before = plane.transform.position;
        float speed = plane.velo;
        Engine.Step();
        // One step moves the plane speed/4 along its nose, using the speed read before the step;
        // at the starting 0.5 that is 0.125 units.
        Game.Near(before - plane.transform.right * (speed / 4), plane.transform.position);
        Assert.NotEqual(speed, plane.velo);
        // Trail time scales with speed up to 3 at maxVelo, checked to four decimal places.
        Assert.Equal(plane.velo / plane.maxVelo * 3, plane.tr.time, 4);
        Assert.Equal(plane.velo, plane.GetComponent<AudioSource>().pitch);

        Quaternion level = plane.transform.rotation;
        Input.SetAxis("Vertical", 1);
        Engine.Step();
        Assert.NotEqual(level, plane.transform.rotation);

        // each flight starts at the starting speed
        Game.Form("ArrowRight", 1);
        // Leaving the plane form and coming back resets velo to the starting speed.
        Game.Form("ArrowRight", -1);
        Assert.Equal(0.5f, plane.velo);
    }

    [Fact]
    public void PlaneSpeedRules()
    {
        PlanePhysicsTest plane = Plane();
        // A positive z tilt counts as a dive and a negative one as a climb.
        plane.transform.rotation = Quaternion.Euler(0, 0, 60);
        Engine.Step();
        Assert.True(plane.velo > 0.5f, "diving gains speed");
        plane.transform.rotation = Quaternion.Euler(0, 0, -30);
        // Velo is reset before each step so the losses of the two climbs compare from the same
        // speed.
        plane.velo = 0.5f;
        Engine.Step();
        Assert.True(plane.velo < 0.5f, "climbing loses speed");
        float gentleLoss = 0.5f - plane.velo;
        plane.transform.rotation = Quaternion.Euler(0, 0, -80);
        plane.velo = 0.5f;
        Engine.Step();
        Assert.True(0.5f - plane.velo > gentleLoss, "a steeper climb loses more");
        plane.transform.rotation = Quaternion.Euler(0, 0, 60);
        // Diving at maxVelo must not push velo past it.
        plane.velo = plane.maxVelo;
        Engine.Step();
        Assert.Equal(plane.maxVelo, plane.velo);

        // Touching a car costs 0.05 speed; touching another paper plane costs nothing.
        plane.OnCollisionStay(new Collision { gameObject = GameObject.Find("Car 1") });
        Assert.Equal(plane.maxVelo - 0.05f, plane.velo);
        plane.OnCollisionStay(new Collision { gameObject = GameObject.Find("PaperPlane") });
        Assert.Equal(plane.maxVelo - 0.05f, plane.velo);

        // With time stopped the engine pitch drops to zero.
        Time.timeScale = 0;
        Engine.Step();
        Assert.Equal(0, plane.GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void OtherPlaneFacesTheLastInputAndSteers()
    {
        Game.Load("MainScene");
        // One step with Horizontal held records (1, 0, 0), and clearing the axis afterwards must
        // not erase that remembered input.
        Input.SetAxis("Horizontal", 1);
        Engine.Step();
        Input.SetAxis("Horizontal", 0);
        Vector3 input = GameControl.instance.lastInput;
        Game.Near(new Vector3(1, 0, 0), input);

        CameraController cam = Camera.main.GetComponent<CameraController>();
        Vector3 offset = cam.offset;
        GameObject plane = new GameObject("Other Plane");
        // The object is kept inactive until the Rigidbody is attached, so the controller's
        // activation logic runs with the body already in place.
        plane.SetActive(false);
        Rigidbody body = plane.AddComponent<Rigidbody>();
        plane.AddComponent<PlaneController>();
        plane.SetActive(true);
        Game.Near(input, -plane.transform.right);
        Game.Near(plane.transform.rotation * offset, cam.offset);
        // The plane launches along the last input at speed 10 and still holds that speed two steps
        // later.
        Game.Near(input * 10, body.velocity);
        Engine.Step(2);
        Game.Near(input * 10, body.velocity);

        Quaternion before = plane.transform.rotation;
        Input.SetAxis("Vertical", 1);
        Engine.Step();
        Assert.NotEqual(before, plane.transform.rotation);
        plane.SetActive(false);
        // Deactivating the plane clears its velocity.
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void KeptGameControlFollowsTheCameraOfTheLoadedScene()
    {
        // The second load keeps the same GameControl, which must use the new scene's camera: with
        // offset (-10, 3, 0) the camera looks along +x, so Horizontal 1 maps to (0, 0, -1).
        Game.Load("MainScene");
        Game.Load("MainScene");
        Camera.main.GetComponent<CameraController>().offset = new Vector3(-10, 3, 0);
        Input.SetAxis("Horizontal", 1);
        Engine.Step(2);
        Game.Near(new Vector3(0, 0, -1), GameControl.instance.lastInput);
    }

    [Fact]
    public void BirdFlaps()
    {
        Game.Load("MainScene");
        PaperBirdController bird = Game.Form("ArrowUp", 1).GetComponent<PaperBirdController>();
        Rigidbody body = bird.GetComponent<Rigidbody>();
        body.velocity = new Vector3(3, -4, 0);
        Input.SetAxis("Jump", 1);
        Engine.Step();
        // A flap replaces the whole velocity with a vertical one of flapHeight * 0.02, and stamina
        // falls to 8 (checked to one decimal).
        Game.Near(new Vector3(0, bird.flapHeight * 0.02f, 0), body.velocity);
        Assert.Equal(8, Game.Get<HealthManager>("HealthManager").playerStamina, 1);
        Assert.True(bird.GetComponentInChildren<Animator>().GetBool("Flap"));
        Assert.True(bird.noise.isPlaying);

        Input.SetAxis("Jump", 0);
        Input.SetAxis("Horizontal", 1);
        Engine.Step();
        Assert.NotEqual(Vector3.zero, body.angularVelocity);
    }

    [Fact]
    public void BirdCannotFlapWithoutStaminaOrDuringItsCooldown()
    {
        Game.Load("MainScene");
        Rigidbody bird = Game.Form("ArrowUp", 1).GetComponent<Rigidbody>();
        HealthManager health = Game.Get<HealthManager>("HealthManager");
        Input.SetAxis("Jump", 1);
        // Holding Jump into a second step must not flap again, so the zeroed velocity stays zero
        // and stamina stays at 8.
        Engine.Step();
        bird.velocity = Vector3.zero;
        Engine.Step();
        Assert.Equal(Vector3.zero, bird.velocity);
        Assert.Equal(8, health.playerStamina, 1);

        Input.SetAxis("Jump", 0);
        // Twelve released steps let the cooldown pass; then stamina 1 is too little to flap and 10
        // is enough.
        Engine.Step(12);
        Input.SetAxis("Jump", 1);
        health.playerStamina = 1;
        Engine.Step();
        Assert.Equal(Vector3.zero, bird.velocity);
        health.playerStamina = 10;
        Engine.Step();
        Assert.NotEqual(Vector3.zero, bird.velocity);
    }

    [Fact]
    public void BallRollsAlongTheCameraRelativeInput()
    {
        Game.Load("Tutorial");
        Rigidbody ball = Game.Get<Rigidbody>("PaperBall");
        Input.SetAxis("Horizontal", 1);
        Engine.Step(5);
        Vector3 right = Camera.main.transform.right;
        Game.Near(new Vector3(right.x, 0, right.z).normalized, ball.velocity.normalized);
        // Five steps of force 10 at 0.02 each give a speed of 1, along the flattened camera right.
        Assert.Equal(5 * 10 * 0.02f, ball.velocity.magnitude, 3);
        Input.SetAxis("Horizontal", 0);
        Vector3 rolling = ball.velocity;
        Engine.Step(5);
        // With no input the ball keeps its velocity unchanged, with no braking over five steps.
        Assert.Equal(rolling, ball.velocity);
    }

    [Fact]
    public void CameraKeepsItsOffsetFromThePaper()
    {
        Game.Load("MainScene");
        CameraController cam = Camera.main.GetComponent<CameraController>();
        Transform sheet = GameObject.Find("PaperSheet").transform;
        Game.Near(new Vector3(0, 3, -10), cam.offset);
        sheet.position += new Vector3(5, 1, 2);
        Engine.Step();
        // After the sheet moves, the camera sits at sheet plus offset and looks straight at it.
        Game.Near(sheet.position + cam.offset, cam.transform.position);
        Game.Near((sheet.position - cam.transform.position).normalized, cam.transform.forward);
    }
}
