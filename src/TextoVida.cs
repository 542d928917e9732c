using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class TextoVida : MonoBehaviour
{
    public Slider barra;
    public Text textoVida;

    private int vidaMax;
    // Start is called before the first frame update
    void Start()
    {
        // The slider value at start is taken as maximum health, so the bar must be full when this
        // runs.
        vidaMax = (int)barra.value;
        textoVida.text = barra.value + "/" + barra.value;
    }

    // Update is called once per frame
    void Update()
    {
        textoVida.text = barra.value + "/" + vidaMax;
    }

    /// <summary>
    /// Call while the bar is full after raising maximum health; otherwise the current value becomes
    /// the maximum.
    /// </summary>
    public void ActualizarVidaMax()
    {
        vidaMax = (int)barra.value;
    }
}
