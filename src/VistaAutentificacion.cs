/*
 * The startup and login screen. Start keeps the device awake, creates a ControladorAutentificacion
 * and asks it to check for an existing account, with the continue button disabled. The public
 * methods either pass user choices to the controller or show and hide panels: the Game Center
 * notice, name entry, the loading overlay, the tutorial prompt, the starter fighters and error
 * pop-ups. The account type stored by UsarGameCenter or NoUsarGameCenter is later passed to
 * CrearUsuarioGameSparks, so one of them should run before EmpezarCreacionUsuario. Scenes load
 * asynchronously and are activated once loading reports 0.9 progress.
 */
using GameSparks.Api.Requests;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class VistaAutentificacion : MonoBehaviour, IGameSparksObservador
{
    public GameObject managers;
    public GameObject PopUpAvisoGameCenter;
    public GameObject PopUpErrorConexion;
    public GameObject HUDElegirNombre;
    public GameObject PanelHacerTutorial;
    public GameObject PanelLuchadores;
    public GameObject Carga;

    public InputField Nick;
    public Button ContinuarCreacionUsuario;

    public GameObject PopUpActualizarJuego;
    
    /// <summary>
    /// Folder prefixes joined to names from the controller to form Resources.Load paths.
    /// </summary>
    static string PathNaturalezas = "Naturalezas/";
    static string PathLuchadoresSprites = "FightersSprites/";

    private ControladorAutentificacion controlador;

    /// <summary>
    /// 1 when the player chose Game Center, 2 when they did not. It stays 0 if neither button ran
    /// before EmpezarCreacionUsuario.
    /// </summary>
    private int tipoCuenta;

    // Use this for initialization
    void Start()
    {
        // Keeps the screen from dimming or locking while login and downloads run.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        controlador = new ControladorAutentificacion(this, this);
        controlador.ComprarExisteCuenta();
        // The continue button starts disabled, and NickModificado enables it once the nick field
        // holds text.
        DeshabilitarBotonCrearUsuario();
    }

    public void ConseguirVersionJuegoGameSparks()
    {
        StartCoroutine(controlador.ConseguirVersionJuegoGameSparks(this));
    }

    public void AbrirPopUpActualizarJuego()
    {
        PopUpActualizarJuego.SetActive(true);
    }

    public void MostrarMensajeAvisoGameCenter()
    {
        PopUpAvisoGameCenter.SetActive(true);
    }

    public void DesactivarMensajeAvisoGameCenter()
    {
        PopUpAvisoGameCenter.SetActive(false);
    }

    public void UsarGameCenter()
    {
        tipoCuenta = 1;
        controlador.RegistrarUsuario(tipoCuenta);
    }

    public void NoUsarGameCenter()
    {
        tipoCuenta = 2;
        controlador.RegistrarUsuario(tipoCuenta);
    }

    public void ActivarManagers()
    {
        managers.SetActive(true);
    }

    public void CrearUsuario()
    {
        MostrarQuitarCarga(false);
        HUDElegirNombre.SetActive(true);
    }

    public void NickModificado()
    {
        // Only an empty string disables the button, so a nick of spaces still enables it.
        if(Nick.text!=string.Empty)
        {
            HabilitarBotonCrearUsuario();
        }
        else
        {
            DeshabilitarBotonCrearUsuario();
        }
    }


    public void EmpezarCreacionUsuario()
    {
        // The name panel is hidden and the loading overlay shown before creation starts.
        // ErrorAutentificacion hides the overlay again if something fails.
        HUDElegirNombre.SetActive(false);
        MostrarQuitarCarga(true);
        StartCoroutine(controlador.CrearUsuarioGameSparks(Nick.text, tipoCuenta));
    }

    public void CrearDatosUsuario()
    {
        StartCoroutine(controlador.CrearDatosUsuario());
    }

    public void EmpezarDescargasUsuario()
    {
        StartCoroutine(controlador.EmpezarDescargas());
    }

    public void EmpezarCargaEscenaRefugio(bool tutorial)
    {
        StartCoroutine(CargarEscenaRefugio(tutorial));
    }

    IEnumerator CargarEscenaRefugio(bool tutorial)
    {
        // Delays the work by one frame.
        yield return null;

        if (!tutorial)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync("Refugio");
            // With activation held back, Unity stops the load at progress 0.9 until
            // allowSceneActivation is set true. The check inside the loop relies on that exact
            // value, and the loop keeps yielding until isDone.
            ao.allowSceneActivation = false;

            while (!ao.isDone)
            {
                if (ao.progress == 0.9f)
                {
                    ao.allowSceneActivation = true;
                }
                yield return null;
            }
        }
        else
        {
            // When tutorial is true no scene loads here: the overlay is hidden and the player is
            // asked about the tutorial.
            MostrarQuitarCarga(false);
            PanelHacerTutorial.SetActive(true);
        }
    }

    public void CargarTutorial()
    {
        StartCoroutine(IrTutorial());
    }

    IEnumerator IrTutorial()
    {
        yield return null;
        // Same hold-then-activate pattern as CargarEscenaRefugio, for the tutorial scene.
        AsyncOperation ao = SceneManager.LoadSceneAsync("RefugioTutorial");
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    public void MostrarLuchadoresIniciales()
    {
        PanelHacerTutorial.SetActive(false);
        // Marks the tutorial as finished through the controller before the starter fighters are
        // shown.
        controlador.CambiarTutorialTerminado();
        PanelLuchadores.SetActive(true);
        // The panel needs children named "0", "1" and "2". Transform.Find returns null for a
        // missing one, and the call on that null would fail.
        MostrarInfoLuchador(PanelLuchadores.transform.Find("0").gameObject, 0);
        MostrarInfoLuchador(PanelLuchadores.transform.Find("1").gameObject, 1);
        MostrarInfoLuchador(PanelLuchadores.transform.Find("2").gameObject, 2);
    }

    void MostrarInfoLuchador(GameObject luchador, int posicion)
    {
        luchador.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(posicion);
        luchador.transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(posicion);
        luchador.transform.Find("Nivel").GetComponentInChildren<Text>().text = (controlador.GetNivelLuchador(posicion)).ToString();
        // The sprite path is the folder prefix plus the controller's name. Resources.Load returns
        // null when nothing matches, which leaves the image empty.
        luchador.transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(posicion));
        luchador.transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(posicion));
        // Quality values 0–3 each turn on one badge, and any other value shows no badge.
        switch (controlador.GetCalidadluchador(posicion))
        {
            case 0:
                luchador.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;
            case 1:
                luchador.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;
            case 2:
                luchador.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;
            case 3:
                luchador.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Always loads the main shelter scene, skipping the tutorial branch.
    /// </summary>
    public void CargarRefugio()
    {
        StartCoroutine(CargarEscenaRefugio(false));
    }
    public void MostrarQuitarCarga(bool mostrarQuitar)
    {
        Carga.SetActive(mostrarQuitar);
    }

    void HabilitarBotonCrearUsuario()
    {
        ContinuarCreacionUsuario.interactable = true;
        Color color = ContinuarCreacionUsuario.GetComponent<Image>().color;
        ContinuarCreacionUsuario.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1f);
        Color colorTexto = ContinuarCreacionUsuario.GetComponentInChildren<Text>().color;
        ContinuarCreacionUsuario.GetComponentInChildren<Text>().color = new Color(colorTexto.r, colorTexto.g, colorTexto.b, 1f);
        
    }

    void DeshabilitarBotonCrearUsuario()
    {
        ContinuarCreacionUsuario.interactable = false;
        Color color = ContinuarCreacionUsuario.GetComponent<Image>().color;
        // Alpha 0.3 dims the button and its label while it is not interactable;
        // HabilitarBotonCrearUsuario restores alpha 1.
        ContinuarCreacionUsuario.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);
        Color colorTexto = ContinuarCreacionUsuario.GetComponentInChildren<Text>().color;
        ContinuarCreacionUsuario.GetComponentInChildren<Text>().color = new Color(colorTexto.r, colorTexto.g, colorTexto.b, 0.3f);
    }

    /// <summary>
    /// Case 0 is a connection error and case 1 a Game Center error. Any other value opens the
    /// pop-up with whatever message it already holds.
    /// </summary>
    public void ErrorAutentificacion(int caso)
    {
        MostrarQuitarCarga(false);
        Debug.Log("Error en la autentificacion");
        PopUpErrorConexion.SetActive(true);
        switch (caso)
        {
            case 0:
                PopUpErrorConexion.transform.Find("Mensaje").GetComponent<Text>().text = "A connection error ocurred. Plase check your internet connection.";
                break;
            case 1:
                PopUpErrorConexion.transform.Find("Mensaje").GetComponent<Text>().text = "There has been an error. Make sure that Game Center is activated in your device and that you have a good network connection.";
                break;
        }
        
    }
    public void SalirDelJuego()
    {
        Debug.Log("Salimos del juego");
        Application.Quit();
    }

    /// <summary>
    /// Every GameSparks notification is shown as a connection error, whatever the estado value.
    /// </summary>
    public void ActualizarGameSparksObservador(int estado)
    {
        ErrorAutentificacion(0);
    }
}
