/*
 * Trigger that ends play when something enters it. An enabled player car loses control, the death
 * UI appears, time slows and the camera switches to following the car. Any object whose root has
 * an enabled CharLife takes 10000 damage.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class WaterKill : MonoBehaviour
{
    private void Start()
    {
        
    }

    void OnTriggerEnter(Collider c)
    {
        // Requiring the control to be enabled makes this branch run only once, since the branch
        // itself disables that control.
        if (c.transform.root.GetComponent<CarUserControl>() && c.transform.root.GetComponent<CarUserControl>().enabled)
        {

            c.transform.root.GetComponent<CarUserControl>().enabled = false;
            GameObject.Find("DeathText").GetComponent<Text>().enabled = true;
            GameObject.Find("RestartButtonDeath").GetComponent<Image>().enabled = true;
            GameObject.Find("RestartButtonDeath").GetComponent<Button>().enabled = true;

            // When the system language is Russian, the death text keeps its existing content.
            if (Application.systemLanguage != SystemLanguage.Russian)
            {
                GameObject.Find("DeathText").GetComponent<Text>().text = "You Are Dead";
            }

            Time.timeScale = 0.1f;
            CameraFollowCar.Inst.enabled = true;
            CameraFollowCar.Inst.SetTarget(c.transform.root.GetComponent<Rigidbody>());
            CameraFollowCar.Inst.dist = 5f;
            CameraFollowCar.Inst.camera_speed_kof = 10;
            CameraFollowCar.Inst.fixet_to_target = true;
            CameraFollowChar.inst.enabled = false;
            GameObject.Find("UserPanel").SetActive(false);
        }

        if (c.transform.root.GetComponent<CharLife>() && c.transform.root.GetComponent<CharLife>().enabled)
        {
            c.transform.root.GetComponent<CharLife>().SetDamage(10000);
        }
    }
}
