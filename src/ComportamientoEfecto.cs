using UnityEngine;

//Utilizado para destruir las animaciones una vez se termina de ejecutar la animación

public class ComportamientoEfecto : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Reads the layer 0 state each frame; normalizedTime reaching 1 means one full play has
        // finished.
        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0F)
        {
            Destroy(gameObject);
        }
    }
}
