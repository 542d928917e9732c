using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View of the video chest: opening it starts its 8-hour cooldown and plays an ad; a watched ad
/// gives coins or teeth, a closed one gives the chest back. The countdown is refreshed on each time
/// tick.
/// </summary>
[System.Serializable]
public class VistaVideoRecompensa : MonoBehaviour, ITiempoObservador
{
    public Button Cofre;
    public Text TiempoCofre;
    public GameObject PanelRecompensa;
    public Image ImagenPremio;
    public Text CantidadPremio;

    /// <summary>
    /// Sprite of the prize: 0 coins, 1 teeth.
    /// </summary>
    private static string PathPremios = "VideoRecompensa/";

    private ControladorVideoRecompensa controlador;

    void Start()
    {
        controlador = new ControladorVideoRecompensa(this, this);
        controlador.AñadirTiempoObservador(this);
        ActualizarTiempoObservador();
    }

    public void AbrirCofre()
    {
        Cofre.interactable = false;
        StartCoroutine(controlador.EsperarTerminarCargarVideo());
    }

    public void VerAnuncioReducirTiempo(bool videoCargado)
    {
        controlador.EmpezarVerVideoRecompensa(controlador.GetIDVideoRecompensa(), videoCargado);
        StartCoroutine(EsperarTerminarVideo());
    }

    IEnumerator EsperarTerminarVideo()
    {
        while (!controlador.GetVideoCerradoRecompensa() && !controlador.GetVideoVistoRecompensa())
        {
            yield return null;
        }

        if (controlador.GetVideoVistoRecompensa())
        {
            StartCoroutine(controlador.DarRecompensaVideo());
        }
        else
        {
            StartCoroutine(controlador.VideoCerrado());
        }
    }

    public void AbrirPanelRecompensa(int premio, int cantidad)
    {
        PanelRecompensa.SetActive(true);
        ImagenPremio.sprite = Resources.Load<Sprite>(PathPremios + premio);
        CantidadPremio.text = cantidad.ToString();
    }

    public void CerrarPanelRecompensa()
    {
        PanelRecompensa.SetActive(false);
    }

    public void HabilitarVerVideo()
    {
        Cofre.interactable = true;
        TiempoCofre.text = string.Empty;
    }

    public void ActualizarTiempoObservador()
    {
        if (controlador.HayVideoRecompensa())
        {
            Cofre.interactable = false;
            TiempoCofre.text = controlador.GetTiempoVideoRecompensa(controlador.GetIDVideoRecompensa());
        }
        else
        {
            HabilitarVerVideo();
        }
    }
}
