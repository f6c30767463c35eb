/*
 * These xUnit tests check each scene job by rebuilding the example scene before every test,
 * driving it with Program's Run and SendMessage, and asserting on positions, enabled flags, text
 * and console output. The scene list, Time, RenderSettings, the UI culture and the console are all
 * static, so tests run one at a time, and a test that changes one of them must leave nothing that
 * Build does not reset.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts from a freshly built scene.
    /// </summary>
    public JobTests() => Build();

    static float[] ParkedAt() => ParkedCars().Select(c => c.transform.position.z).ToArray();

    /// <summary>
    /// The collider is passed as the message argument, just as a trigger would pass it.
    /// </summary>
    static void Enter(GameObject o) => water.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());

    [Fact]
    public void BodyPartsScaleHitsAndAPlainDamagebleIgnoresThem()
    {
        Make("leg", 0, 0, chr).AddComponent<IDamageble>();
        string[] parts = { "head", "spine", "arm", "leg" };
        // Shifting 1 left by i gives hits of 1, 2, 4 and 8. The expected life is 100 - 10 - 10 - 4
        // = 76: head ×10, spine ×5, arm ×1, and the plain IDamageble on the leg adds nothing.
        for (int i = 0; i < 4; i++) GameObject.Find(parts[i]).GetComponent<IDamageble>().SetDamage(1 << i);
        Assert.Equal(100 - 1 * 10 - 2 * 5 - 4, chr.GetComponent<CharLife>().life);
    }

    [Fact]
    public void CharLifeTurnsItselfOffAtZero()
    {
        CharLife life = chr.GetComponent<CharLife>();
        // A hit of 99.5 leaves 0.5. The next 0.5 lands exactly on 0, which already counts as dead.
        life.SetDamage(99.5f);
        Assert.True(life.enabled);
        life.SetDamage(0.5f);
        Assert.False(life.enabled);
    }

    [Fact]
    public void CharacterCameraSitsBehindAboveAndLeftAimingAhead()
    {
        chr.transform.position = new Vector3(10, 0, 0);
        chr.transform.forward = new Vector3(1, 0, 0);
        Run(1);
        Assert.Equal("(7.5, 1.0, 0.2) (1.0, -0.1, 0.0)", cam.transform.position + " " + cam.transform.forward);
    }

    [Fact]
    public void ParkedCarSpawnsInFrontAndGoesOnceBehind()
    {
        // Ten frames of 0.1 s give 1 s with the character facing +z.
        Run(10);
        Assert.Equal(new[] { 20f }, ParkedAt());
        Assert.True(RenderSettings.fog && !generator.transform.GetChild(0).GetComponent<Renderer>());
        chr.transform.forward = new Vector3(0, 0, -1);
        Run(10);
        Assert.Equal(new[] { -40f }, ParkedAt());
    }

    [Fact]
    public void OccupiedMarkGetsNoCarTenAtMostAndCarsDestroyedElsewhereAreDropped()
    {
        // Twelve more marks at z 60 and a collider at z 23 near the mark at 20 test both the cap
        // of ten cars and the occupied mark.
        for (int i = 0; i < 12; i++) Make("mark", 10 * i - 60, 60, generator);
        GameObject blocker = Make("Blocker", 0, 100);
        blocker.AddComponent<Rigidbody>();
        Make("Part", 0, 23, blocker).AddComponent<Collider>();
        // Start is sent again so that the generator sees the newly added marks.
        generator.GetComponent<EmptyCarsGenerator>().SendMessage("Start");
        Run(100);
        Assert.Equal(10, ParkedAt().Length);
        Assert.DoesNotContain(20f, ParkedAt());
        // The clones are destroyed from outside the generator. The next frames must still produce
        // cars.
        foreach (Collider c in ParkedCars()) Object.Destroy(c.gameObject);
        Run(10);
        Assert.NotEmpty(ParkedAt());
    }

    [Fact]
    public void LinkButtonOpensItsAddress()
    {
        StringWriter output = new StringWriter();
        // Console output is redirected to catch what the stub OpenURL prints.
        System.Console.SetOut(output);
        GameObject.Find("Link").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("https://example.com/app", output.ToString());
    }

    [Fact]
    public void TreeBlocksShowNearTheCameraAndAnEdgeTreeIsInTheLaterBlock()
    {
        chr.transform.position = new Vector3(350, 0, 100);
        Run(20);
        Assert.True(GameObject.Find("Tree") && !GameObject.Find("Far tree"));
        chr.transform.position = new Vector3(950, 0, 950);
        Run(20);
        Assert.True(!GameObject.Find("Tree") && GameObject.Find("Far tree"));
    }

    [Fact]
    public void CarInWaterEndsTheRunAndTheCarCameraLocksOnTheWreck()
    {
        Enter(car);
        GameObject restart = GameObject.Find("RestartButtonDeath");
        Text text = GameObject.Find("DeathText").GetComponent<Text>();
        CameraFollowCar follow = cam.GetComponent<CameraFollowCar>();
        // Under the invariant culture the death text is English. Time is slowed to 0.1, and the
        // car camera is on, fixed on the target, 5 back, with speed 10.
        Assert.Equal((false, true, true, true, "You Are Dead", 0.1f, true, true, 5f, 10f, false, false),
            (car.GetComponent<CarUserControl>().enabled, text.enabled, restart.GetComponent<Image>().enabled, restart.GetComponent<Button>().enabled, text.text, Time.timeScale,
            follow.enabled, follow.fixet_to_target, follow.dist, follow.camera_speed_kof, cam.GetComponent<CameraFollowChar>().enabled, (bool)GameObject.Find("UserPanel")));
        Run(100);
        Assert.Equal("(30.0, 1.0, -5.0) (0.0, -0.2, 1.0)", cam.transform.position + " " + cam.transform.forward);
    }

    [Fact]
    public void WaterLeavesAStoppedCarAloneAndKeepsTheRussianText()
    {
        Text text = GameObject.Find("DeathText").GetComponent<Text>();
        // A car whose control is already off must not trigger the death screen.
        car.GetComponent<CarUserControl>().enabled = false;
        Enter(car);
        Assert.False(text.enabled || Time.timeScale < 1);
        car.GetComponent<CarUserControl>().enabled = true;
        // The ru-RU culture makes the stub Application report Russian. The culture is restored
        // right after so that later tests see English.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Enter(car);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Assert.Equal((true, "Вы погибли"), (text.enabled, text.text));
    }

    [Fact]
    public void CharacterInWaterDiesOnce()
    {
        Enter(chr);
        Enter(chr);
        // A single hit of 10000 means the second entry did nothing.
        Assert.Equal((100 - 10000f, false), (chr.GetComponent<CharLife>().life, chr.GetComponent<CharLife>().enabled));
    }
}
