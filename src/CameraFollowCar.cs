using UnityEngine;

/// <summary>
/// Brings the camera dist behind and 1 above the followed car. Off until it is turned on.
/// </summary>
public class CameraFollowCar : MonoBehaviour
{
    private Rigidbody target;
    public float dist = 6;
    public float camera_speed_kof = 3;
    public bool fixet_to_target;
    public static CameraFollowCar Inst;

    void Awake()
    {
        Inst = this;
    }

    public void SetTarget(Rigidbody t)
    {
        target = t;
    }

    // Update is called once per frame
    void Update()
    {
        if(target)
        {
            Vector3 forward = target.transform.forward;
            transform.position = Vector3.Lerp(transform.position, target.position - forward*dist + Vector3.up*1, camera_speed_kof*Time.deltaTime);
            // Fixed on the target it looks at the car itself, else 5 ahead of it.
            if (fixet_to_target) transform.LookAt(target.position);
            else transform.LookAt(target.position + forward * 5);
        }
    }
}
