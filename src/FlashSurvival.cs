using UnityEngine;
using UnityEngine.UI;

public class FlashSurvival : MonoBehaviour
{

    public Image flash;
    // Start is called before the first frame update
    void Start()
    {
        flash.color = new Color(flash.color.r, flash.color.g, flash.color.b, 1);
    }

    // Update is called once per frame
    void Update()
    {
        // The flash fades by 0.05 alpha per frame, so about 20 frames from full. Alpha is restored
        // to 1 before deactivating.
        if (flash.color.a <= 0f)
        {
            gameObject.SetActive(false);
            flash.color = new Color(flash.color.r, flash.color.g, flash.color.b, 1);
        }
        else
        {
            flash.color = new Color(flash.color.r, flash.color.g, flash.color.b, flash.color.a - 0.05f);
        }
    }
}
