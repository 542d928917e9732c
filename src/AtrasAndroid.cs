using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the device back key onto the Button on this same object, so back behaves exactly like
/// tapping it.
/// </summary>
public class AtrasAndroid : MonoBehaviour
{
    Button atras;

    // Start is called before the first frame update
    void Start()
    {
        atras = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            atras.onClick.Invoke();
        }
    }
}
