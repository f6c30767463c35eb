// The start: does the engine's part and no more. Builds a small scene in code, sends Awake, Start,
// Update and OnTriggerEnter, clicks the button and prints what each job did.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using static System.Console;

/// <summary>
/// Static fields hold the built scene's key objects so that the test class, through a static
/// import, can read the same objects Main uses.
/// </summary>
public static class Program
{
    public static GameObject cam, chr, car, generator;
    public static WaterKill water;

    /// <summary>
    /// Every object is placed at height 0. A null parent leaves it as a root. The position is set
    /// before parenting, and the stub Transform keeps world positions, so the result is the same in
    /// either order.
    /// </summary>
    public static GameObject Make(string name, float x, float z, GameObject parent = null)
    {
        GameObject g = new GameObject { name = name };
        g.transform.position = new Vector3(x, 0, z);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    /// <summary>Empties the scene, builds the example's own and sends Awake and Start.</summary>
    public static void Build()
    {
        // Passing true also finds inactive objects, so every object from an earlier Build is
        // destroyed. Time scale and fog are static and outlive the scene, so they are reset as
        // well.
        foreach (Transform t in Object.FindObjectsOfType<Transform>(true)) Object.Destroy(t.gameObject);
        Time.timeScale = 1;
        RenderSettings.fog = false;
        cam = Make("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        chr = Make("Character", 0, 0);
        chr.AddComponent<Collider>();
        chr.AddComponent<CharLife>();
        // The character camera follows the character's Rigidbody from the start. The car camera
        // stays off until something turns it on.
        cam.AddComponent<CameraFollowChar>().target = chr.AddComponent<Rigidbody>();
        cam.AddComponent<CameraFollowCar>().enabled = false;
        foreach (string part in new[] { "head", "spine", "arm" }) Make(part, 0, 0, chr).AddComponent<BodyPartDamage>();
        car = Make("Car", 30, 0);
        car.AddComponent<Collider>();
        car.AddComponent<CarUserControl>();
        car.AddComponent<Rigidbody>();
        water = Make("Water", 30, 0).AddComponent<WaterKill>();
        Text text = Make("DeathText", 0, 0).AddComponent<Text>();
        text.text = "Вы погибли";
        text.enabled = false;
        GameObject restart = Make("RestartButtonDeath", 0, 0);
        restart.AddComponent<Image>().enabled = false;
        restart.AddComponent<Button>().enabled = false;
        Make("UserPanel", 0, 0);
        GameObject prefab = Make("ParkedCar", 0, -9999); // out of the way, as a prefab is out of the scene
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<Collider>();
        generator = Make("Generator", 0, 0);
        generator.AddComponent<EmptyCarsGenerator>().cars_prefs = new[] { prefab.transform };
        // The two marks sit at z 20 and -40, one ahead of the character and one behind it. The
        // tests expect a parked car at whichever mark the character faces.
        foreach (float z in new[] { 20, -40 }) Make("mark", 0, z, generator).AddComponent<Renderer>();
        GameObject trees = Make("Trees", 0, 0);
        trees.AddComponent<TreesLod>();
        Make("Tree", 0, 100, trees);
        Make("Far tree", 950, 950, trees);
        GameObject link = Make("Link", 0, 0);
        link.AddComponent<Button>();
        // The private _appUrl field is set by reflection. If that field is renamed, GetField
        // returns null and this line throws.
        typeof(GoToURLBtn).GetField("_appUrl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(link.AddComponent<GoToURLBtn>(), "https://example.com/app");
        // With all set to true, Awake also reaches the disabled car camera. Start then goes only
        // to enabled behaviours on active objects.
        Send("Awake", true);
        Send("Start");
    }

    /// <summary>Sends to the enabled behaviours of active objects, with all to the off ones too.</summary>
    public static void Send(string message, bool all = false)
    {
        // Objects that are not active are skipped even when all is true. A behaviour without the
        // named method is passed over silently by the stub SendMessage.
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (all || b.isActiveAndEnabled) b.SendMessage(message);
    }

    /// <summary>Runs frames of 0.1 s.</summary>
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Scaling by timeScale makes frames slow down once the game is slowed. At a time scale
            // of 0.1, each frame advances 0.01 s.
            Time.deltaTime = 0.1f * Time.timeScale;
            Send("Update");
        }
    }

    /// <summary>
    /// Only copies match, because Copy appends "(Clone)" to the name. The ParkedCar prefab itself
    /// is never counted.
    /// </summary>
    public static Collider[] ParkedCars() => Object.FindObjectsOfType<Collider>().Where(c => c.name == "ParkedCar(Clone)").ToArray();

    static void Main()
    {
        Build();
        CharLife life = chr.GetComponent<CharLife>();
        // Going by the scaling the tests assert (head ×10, spine ×5, arm ×1), three hits of 2 take
        // life from 100 to 100 - 20 - 10 - 2 = 68.
        foreach (string part in new[] { "head", "spine", "arm" }) GameObject.Find(part).GetComponent<BodyPartDamage>().SetDamage(2);
        WriteLine($"1, 2. hit head, spine, arm by 2: life {life.life}, on {life.enabled}");
        // Each step runs 3 s. The steps are: facing +z at the origin, then facing -z, then moved
        // to (950, 0, 950) near the far tree.
        for (int step = 0; step < 3; step++)
        {
            if (step == 1) chr.transform.forward = new Vector3(0, 0, -1);
            if (step == 2) chr.transform.position = new Vector3(950, 0, 950);
            Run(30);
            WriteLine($"3, 4, 6. character {chr.transform.position} to {chr.transform.forward}: camera {cam.transform.position}, fog {RenderSettings.fog}, cars "
                + $"[{string.Join(" ", ParkedCars().Select(c => c.transform.position))}], trees near {(bool)GameObject.Find("Tree")}, far {(bool)GameObject.Find("Far tree")}");
        }
        water.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Run(120);
        WriteLine($"7. car in water: control {car.GetComponent<CarUserControl>().enabled}, {GameObject.Find("DeathText").GetComponent<Text>().text}, time {Time.timeScale}, camera "
            + $"{Vector3.Distance(cam.transform.position, car.transform.position):F2} from car, char camera {cam.GetComponent<CameraFollowChar>().enabled}, panel {(bool)GameObject.Find("UserPanel")}");
        // The second entry shows that the character is hurt only once, as CharacterInWaterDiesOnce
        // asserts.
        for (int i = 0; i < 2; i++)
        {
            water.SendMessage("OnTriggerEnter", chr.GetComponent<Collider>());
            WriteLine($"8. character in water: life {life.life}, on {life.enabled}");
        }
        // The prefix is written first so that the address OpenURL prints follows it on the same
        // line.
        Write("5. link clicked: ");
        GameObject.Find("Link").GetComponent<Button>().onClick.Invoke();
    }
}
