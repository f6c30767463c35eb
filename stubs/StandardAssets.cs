// Stand-in for the Standard Assets pieces that src/ uses, not the real package: the car's user
// control, which src/ only turns off, and the CrossPlatformInput namespace that CameraFollowChar imports.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarUserControl : MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput { }
