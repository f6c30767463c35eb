/*
 * Spawns random car prefabs at child marker points near the main camera and removes them when they
 * drift out of range or behind it. On every 0.05 s tick, Update checks one marker in round-robin
 * order. If there are fewer than 10 cars and that marker is within 160 units, in front of the
 * camera and free of rigidbodies, it spawns a car and returns; otherwise it prunes the car list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmptyCarsGenerator : MonoBehaviour
{
    public Transform[] cars_prefs;
    private Transform[] marks;
    private List<Transform> cars;
    private Transform target;

    private int limit = 10;
    private float dist = 160;

    private float timer;
    private float interval = 0.05f;

    private int mark_i;

    // Start is called before the first frame update
    void Start()
    {
        timer = interval * Random.value;
        RenderSettings.fog = true;
        cars = new List<Transform>();
        target = Camera.main.transform;
        marks = new Transform[transform.childCount];
        for (int a = 0; a < transform.childCount; a++)
        {
            marks[a] = transform.GetChild(a);
            // Markers only supply positions, so their renderers are removed to hide them.
            Destroy(marks[a].GetComponent<Renderer>());
        }
	}
	
	// Update is called once per frame
	void Update()
    {
        timer += Time.deltaTime;
        if (timer < interval) return;
        timer = 0;

        if(cars.Count<limit)
        {
            if (mark_i >= marks.Length) mark_i = 0;
            Transform mark = marks[mark_i];
            mark_i++;
            if (Vector3.Distance(mark.position, target.position) < dist)
            {
                if (InfiniteCameraCanSeePoint(Camera.main, mark.position))
                {
                    bool car_blocked = false;
                    Collider[] colliders = Physics.OverlapSphere(mark.position, 5);
                    foreach (Collider x in colliders)
                        if (x.transform.root.GetComponent<Rigidbody>()) car_blocked = true;
                    if (!car_blocked)
                    {
                        cars.Add(Instantiate(cars_prefs[Random.Range(0, cars_prefs.Length)], mark.position, mark.rotation));
                        // A negative timer stretches the wait after a spawn to 0.35 s before the
                        // next tick.
                        timer = -0.3f;
                        return;
                    }
                }
            }
        }

        for(int a=0;a<cars.Count;a++)
        {
            if(cars[a] == null)
            {
                cars.RemoveAt(a);
                a--;
                continue;
            }
            if (Vector3.Distance(cars[a].position, target.position) > dist
                || !InfiniteCameraCanSeePoint(Camera.main, cars[a].position))
            {
                if (cars[a] != null) Destroy(cars[a].gameObject);
                cars.RemoveAt(a);
                a--;
            }
        }
	}

    private bool InfiniteCameraCanSeePoint(Camera camera, Vector3 point)
    {
        Vector3 viewportPoint = camera.WorldToViewportPoint(point);
        return (viewportPoint.z > 0.0f);
    }
}
