using UnityEngine;
using UnityEngine.UI;

public class GoToURLBtn : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector and opened when the button is clicked.
    /// </summary>
    [SerializeField] private string _appUrl = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a Button on the same object.
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        Application.OpenURL(_appUrl);
    }
}
