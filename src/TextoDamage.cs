using UnityEngine;
using UnityEngine.UI;

public class TextoDamage : MonoBehaviour
{
    //Script que se añade a los textos de damage en batalla
    // Update is called once per frame
    void Update()
    {
        // Only deactivates, not destroys, so the text object can be shown again.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0F)
        {
            gameObject.SetActive(false);
        }
    }
}
