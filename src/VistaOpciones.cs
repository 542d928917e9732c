/*
 * Drives the options menu UI: a news popup, a settings panel, a survey panel, app sharing, and
 * toggles for sound and room tips. Each button handler passes the work to a ControladorOpciones
 * created in Start. The view then shows the result by switching panels and picking a tick or cross
 * sprite. Slow operations come from the controller as IEnumerator coroutines and are run on this
 * MonoBehaviour. Every panel turns controlCamara off when it opens and back on when it closes.
 */
using UnityEngine;
using UnityEngine.UI;


public class VistaOpciones : MonoBehaviour
{
    public ControlCamara controlCamara;

    [Header("Noticias")]
    public GameObject HUDNoticia;
    public Text TituloNoticia;
    public Text MensajeNoticia;

    [Header("Opciones")]
    public GameObject HUDOpciones;
    public string SujetoShare;
    public string MensajeShareIOS;
    public string MensajeShareAndroid;
    public string TituloShare;

    public Image CruzTickSonido;
    public GameObject MusicaManager;
    public Image CruzTickConsejosSala;
    public Sprite Cruz;
    public Sprite Tick;

    [Header("Encuesta")]
    public GameObject HUDEncuesta;
    public GameObject HaContestadoEncuesta;
    public GameObject NoHaContestadoEncuesta;

    private ControladorOpciones controlador;

	// Use this for initialization
    private void Start () 
    {
	    // The controller is only created here, so any public handler that runs before Start would
	    // call through a null controlador.
	    this.controlador = new ControladorOpciones (this, this);
        // Sharing is set up once, with the subject, the Android message and the title.
        controlador.CrearShare (SujetoShare, MensajeShareAndroid, TituloShare);
        // Sets the sound sprite and the music object from the stored setting at startup.
        ActualizarSonido();

        // The room-tips sprite is only refreshed when GetEsTutorial returns 0; otherwise it keeps
        // the sprite set in the scene.
        if (controlador.GetEsTutorial() == 0) {
            ActualizarConsejosSalas();
        }
	}

    /*******************************
     * NOTICIAS
     *******************************/

    public void CargarNoticia()
    {
        // The controller returns an IEnumerator, and it needs a MonoBehaviour to run it as a
        // coroutine.
        StartCoroutine(controlador.CargarNoticia());
    }

    public void MostrarNoticia()
    {
        this.HUDNoticia.SetActive (true);
        // Camera control stays off while the news panel is open; CerrarHUDNoticia turns it back
        // on.
        this.controlCamara.enabled = false;

        this.TituloNoticia.text = controlador.GetTituloNoticia ();
        this.MensajeNoticia.text = controlador.GetMensajeNoticia ();
    }

    public void AbrirURL()
    {
        controlador.AbrirURL ();
    }

    public void CerrarHUDNoticia()
    {
        this.HUDNoticia.SetActive (false);
        this.controlCamara.enabled = true;
    }

    /*******************************
     * CONFIGURACIÓN
     *******************************/

    public void AbrirHUDOpciones()
    {
        this.HUDOpciones.SetActive (true);
        this.controlCamara.enabled = false;
    }

    public void CerrarHUDOpciones()
    {
        this.HUDOpciones.SetActive (false);
        this.controlCamara.enabled = true;
    }

    /*******************************
     * ENCUESTA
     *******************************/

    public void CargarEncuesta()
    {
        StartCoroutine (controlador.UsuarioContestadoEncuesta ());
    }

    public void AbrirHUDEncuesta(bool haContestado)
    {
        this.HUDEncuesta.SetActive (true);
        // Only one of the two sub-panels is switched on here. CerrarHUDEncuesta turns both off so
        // the next opening starts clean.
        if (haContestado) {
            this.HaContestadoEncuesta.SetActive (true);
        } else {
            this.NoHaContestadoEncuesta.SetActive (true);
        }
        this.controlCamara.enabled = false;
    }

    public void ContestarEncuesta(int respuesta)
    {
        StartCoroutine(controlador.ContestarEncuesta (respuesta));
    }

    public void EncuestaContestada()
    {
        // Swaps the unanswered panel for the answered one without closing the survey HUD.
        this.NoHaContestadoEncuesta.SetActive (false);
        this.HaContestadoEncuesta.SetActive (true);
    }

    public void CerrarHUDEncuesta()
    {
        this.HUDEncuesta.SetActive (false);
        this.HaContestadoEncuesta.SetActive (false);
        this.NoHaContestadoEncuesta.SetActive (false);
        this.controlCamara.enabled = true;
    }

    /******************************
     * SHARE
     ******************************/

    public void CompartirApp()
    {
        controlador.CompartirApp ();
    }

    /******************************
     * SONIDO
     ******************************/

    /*
     * Coloca en el componente activo el sprite de si hay sonido o no.
     */
    private void ActualizarSonido()
    {
        // The music object's active state follows the setting, so turning sound off deactivates it
        // entirely.
        if (controlador.HaySonido()) {
            this.CruzTickSonido.sprite = Tick;
            MusicaManager.SetActive (true);
        } else {
            this.CruzTickSonido.sprite = Cruz;
            MusicaManager.SetActive (false);
        }
    }

    /*
     * Cambia el estado del sonido en el controlador, y tambien lo actualiza
     * graficamente.
     */
    public void CambiarSonido()
    {
        // The controller toggles first and the view then reads the new value back; in the other
        // order the sprite would show the old state.
        controlador.CambiarSonido ();
        ActualizarSonido ();
    }

    /*
     * Muestra si los consejos de las salas están activados o no.
     */
    private void ActualizarConsejosSalas()
    {
        if (controlador.HayConsejosSalas ()) {
            this.CruzTickConsejosSala.sprite = Tick;
        } else {
            this.CruzTickConsejosSala.sprite = Cruz;
        }
    }

    /*
     * Cambia los consejos de las salas y los visualiza.
     */
    public void CambiarConsejosSala()
    {
        // Same order as CambiarSonido: toggle in the controller, then redraw from its value.
        controlador.CambiarConsejosSala ();
        ActualizarConsejosSalas ();
    }

    /*
     * Abre el twitter del estudio
     **********************************/
    public void IrUBTwitter()
    {
        controlador.AbrirTwitterUB();
    }

}
