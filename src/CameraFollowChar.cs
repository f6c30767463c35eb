/*
 * Keeps the camera behind and slightly above the target rigidbody each frame, aimed ahead along
 * the target's root forward direction; the static inst lets other scripts reach and disable it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraFollowChar : MonoBehaviour
{
    public Rigidbody target;
    private float dist = 2.5f;
    public static CameraFollowChar inst;

    void Awake()
    {
        inst = this;
    }

    // Update is called once per frame
    void Update()
    {
        if(target)
        {
            Vector3 forward = target.transform.root.forward;
            transform.forward = forward;
            transform.position = target.position - forward*dist + Vector3.up*1;
            transform.LookAt(target.position + forward * 5);
            transform.position -= target.transform.right * 0.2f;
        }
    }
}
