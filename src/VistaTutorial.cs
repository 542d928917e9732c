/*
 * Drives a fixed, numbered sequence of tutorial steps over a Unity scene, switching guide panels,
 * pointing arrows, buttons and room colliders on and off for each step. The step number and a
 * separate dialogue index are held by the ControladorTutorial created in Start. Every advance asks
 * it to move one step, then passes GetPasoTutorial to SiguientePasoTutorial, which applies that
 * step's scene changes. Steps move forward in three ways: a left click once
 * EsperarParaIrSiguientePaso has reopened the puedeIrSiguientePaso gate, the timed
 * EsperarSinGuiaTutorial, or a call to one of the public handlers. Step 47 ends the tutorial and
 * loads the Refugio scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The public references below are dereferenced without null checks in the steps that use them, so
/// each must be assigned in the Inspector or that step throws when it runs.
/// </summary>
[System.Serializable]
public class VistaTutorial : MonoBehaviour
{
    //PROPIEDADES INTERFAZ EDITOR

    public GameObject HUDTutorial;
    public GameObject GuiaTutorial;
    public Text TextoTutorial;
    public GameObject FlechaTutorial;
    public GameObject PanelLuchadores;
    public GameObject ImagenExplicativaLuchadores;
    public GameObject BotonLuchadores;
    public Button FlechaMovimientoLuchador;
    public GameObject HUDInfoPersonaje;
    public GameObject ImagenExplicativaBar;
    public GameObject ImagenExplicativaEnfermeria;
    public GameObject ImagenExplicativaTienda;
    public GameObject ImagenExplicativaTrono;
    public GameObject BotonCajas;
    public GameObject BotonNoticias;
    public GameObject BotonEncuesta;
    public GameObject BotonVideoRecompensa;
    /// <summary>
    /// Order matters: index 0 pairs with FlechaApuntarSala4 and index 1 with FlechaApuntarSala5
    /// (see step 37 and PulsadoSalaConstruccion). Each element needs a BoxCollider, because steps
    /// 33 and 40 and the room handlers toggle it through GetComponent.
    /// </summary>
    public GameObject[] SalasVacias;
    public ControlCamara controlCamara;

    [Header("Flechas Apuntar")]
    public GameObject FlechaApuntarDinero;
    public GameObject FlechaApuntarDientes;
    public GameObject FlechaApuntarObreros;
    public GameObject FlechaApuntarBotonPuño;
    public GameObject FlechaApuntarBotonCajas;
    public GameObject FlechaApuntarNoticiasEncuesta;
    public GameObject FlechaApuntarCofreRecompensa;
    public GameObject FlechaApuntarBotonConstruirMejorarSala;
    public GameObject FlechaApuntarSala4;
    public GameObject FlechaApuntarSala5;
    public VistaErrorConexion vistaError;


    //PROPIEDADES

    private ControladorTutorial controlador;

    /// <summary>
    /// Resources folder prefixes. The controller's value is appended after ToString, so a nature
    /// value of 2 loads the sprite at Naturalezas/2.
    /// </summary>
    private static string PathNaturalezas = "Naturalezas/";
    private static string PathLuchadoresSprites = "FightersSprites/";

    /// <summary>
    /// Click gate read by Update. Every case of SiguientePasoTutorial sets it to false, and only
    /// EsperarParaIrSiguientePaso sets it back to true.
    /// </summary>
    private bool puedeIrSiguientePaso;

    //MÉTODOS

    // Start is called before the first frame update
    void Start()
    {
        // Both the step and the dialogue index must be loaded before the first dispatch, because
        // SiguientePasoTutorial reads both from the controller. Resuming partway through depends
        // on what CargarPasoTutorial returns.
        controlador = new ControladorTutorial(this, this);
        puedeIrSiguientePaso = false;

        controlador.CargarPasoTutorial();
        controlador.CargarPasoDialogoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    // Update is called once per frame
    void Update()
    {
        // A click counts only after the current dialogue step's wait has finished. Steps that wait
        // for a handler or a timer never open the gate, so clicks are ignored there. The
        // dispatched case closes the gate again at once, so one click moves exactly one step.
        if (Input.GetMouseButtonDown(0) && puedeIrSiguientePaso)
        {         
            controlador.SiguientePasoTutorial();
            SiguientePasoTutorial(controlador.GetPasoTutorial());
        }
    }

    /// <summary>
    /// Reopens the click gate and shows the continue arrow after the delay. Every dialogue case
    /// passes 2 seconds, so its text can't be skipped the moment it appears.
    /// </summary>
    IEnumerator EsperarParaIrSiguientePaso(float segundos)
    {
        yield return new WaitForSeconds(segundos);
        puedeIrSiguientePaso = true;
        FlechaTutorial.SetActive(true);
    }

    IEnumerator EsperarSinGuiaTutorial(float segundos)
    {
        //Necesitamos que espere para que le dé tiempo a cambiar de escena sin pulsar y se bugee el tutorial
        yield return new WaitForSeconds(segundos);
        // Steps 18 (4 seconds), 41 and 43 (3 seconds) advance through this routine with no click.
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    /// <summary>
    /// Applies the scene state for one step. Dialogue cases show GuiaTutorial, write the current
    /// text, advance the dialogue index and start the 2-second wait. Action cases hide the guide
    /// and leave the gate closed until a handler or timer advances. There is no default branch, so
    /// a step number without a case, such as 48, changes nothing and no further click is accepted.
    /// </summary>
    private void SiguientePasoTutorial(int paso)
    {
        switch (paso)
        {
            case 0:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                // The dialogue index moves only in cases that show text. Steps 8, 10, 12, 14, 16,
                // 18, 21, 33, 35, 37, 39, 41, 43 and 47 never call SiguientePasoDialogoTutorial,
                // so the two counters drift apart. Adding or removing text in one case shifts the
                // text shown in every later case.
                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 1:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 2:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 3:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaTutorial.SetActive(false);

                // Steps 3 to 6 hand the pointing arrow along: money in step 3, teeth in step 4,
                // workers in step 5, none in step 6. Each case turns off the arrow the previous
                // case turned on, so these steps must run in order.
                FlechaApuntarDinero.SetActive(true);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 4:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarDinero.SetActive(false);

                FlechaApuntarDientes.SetActive(true);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 5:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarDientes.SetActive(false);

                FlechaApuntarObreros.SetActive(true);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 6:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarObreros.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 7:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 8:
                // Shows the three starting fighters. The gate stays closed, and
                // CerrarPanelLuchadores hides the panel and moves on to step 9.
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                MostrarLuchadoresPrimeraPartida();
                break;

            case 9:
                // Cases 9, 11, 13, 27, 32, 36 and 40 are the only ones that call the two Guardar
                // methods, and each does so before it reads the dialogue text.
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 10:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                // The gate stays closed; CerrarImagenExplicativaLuchadores hides this image and
                // advances.
                ImagenExplicativaLuchadores.SetActive(true);
                break;

            case 11:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 12:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                // Advances the step counter to 13 but does not dispatch it. Case 13 runs only when
                // a later dispatch reads that step, while CargarCombateTutorial runs as a
                // coroutine.
                controlador.SiguientePasoTutorial();
                StartCoroutine(controlador.CargarCombateTutorial());
                break;

            case 13:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 14:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                // Shows the fighters button with an arrow on it and leaves the gate closed, so
                // only a handler call can move past this step.
                FlechaApuntarBotonPuño.SetActive(true);

                FlechaTutorial.SetActive(false);

                BotonLuchadores.SetActive(true);

                break;

            case 15:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarBotonPuño.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 16:
                // Only hides the guide. Nothing in this case advances, so progress depends
                // entirely on a public handler being called.
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);
                break;

            case 17:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 18:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                StartCoroutine(EsperarSinGuiaTutorial(4));
                break;

            case 19:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 20:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 21:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;

                FlechaTutorial.SetActive(false);

                // Makes the move arrow clickable. No other line in this class changes its
                // interactable state.
                FlechaMovimientoLuchador.interactable = true;
                break;

            case 22:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 23:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 24:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 25:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 26:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 27:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                GuiaTutorial.SetActive(true);

                // Hides the character info HUD before the talk about the rooms begins.
                HUDInfoPersonaje.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                //Le devolvemos click a la cámara
                controlCamara.enabled = true;

                //Mostramos otra vez el botón de los luchadores
                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                BotonLuchadores.SetActive(true);

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 28:
                GuiaTutorial.SetActive(true);

                // Steps 28 to 31 show the bar, infirmary, shop and throne images in turn, each
                // hiding the previous one. Step 32 hides the throne image.
                ImagenExplicativaBar.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 29:
                GuiaTutorial.SetActive(true);

                ImagenExplicativaBar.SetActive(false);
                ImagenExplicativaEnfermeria.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 30:
                GuiaTutorial.SetActive(true);

                ImagenExplicativaEnfermeria.SetActive(false);
                ImagenExplicativaTienda.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 31:
                GuiaTutorial.SetActive(true);

                ImagenExplicativaTienda.SetActive(false);
                ImagenExplicativaTrono.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 32:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                GuiaTutorial.SetActive(true);

                ImagenExplicativaTrono.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                BotonLuchadores.SetActive(true);

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 33:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);
                
                // Turning off the Button component keeps the fighters button visible but stops it
                // reacting to clicks. Steps 36 and 40 repeat this after re-showing it.
                BotonLuchadores.GetComponent<Button>().enabled = false;
                
                // Opens both empty rooms for selection and points at both. PulsadoSalaConstruccion
                // then closes the room that was not chosen.
                foreach (GameObject sala in SalasVacias)
                {
                    sala.GetComponent<BoxCollider>().enabled = true;
                }

                FlechaApuntarSala4.SetActive(true);
                FlechaApuntarSala5.SetActive(true);
                break;

            case 34:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarSala4.SetActive(false);
                FlechaApuntarSala5.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 35:
                // Steps 35 and 39 point at the build or upgrade button and wait with the gate
                // closed. The following steps, 36 and 40, hide the arrow again.
                FlechaApuntarBotonConstruirMejorarSala.SetActive(true);

                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);
                break;

            case 36:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                FlechaApuntarBotonConstruirMejorarSala.SetActive(false);

                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                BotonLuchadores.SetActive(true);
                BotonLuchadores.GetComponent<Button>().enabled = false;
                // Re-enables the collider of the room chosen in step 33 only.
                HabilitarSalaTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 37:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                // Matches the array order: a stored id of 0 points at room 4. An id of 1, or any
                // other nonzero value, points at room 5.
                int idSala = controlador.CargarSalaTutorial();
                if (idSala == 0)
                {
                    FlechaApuntarSala4.SetActive(true);
                }
                else
                {
                    FlechaApuntarSala5.SetActive(true);
                }
                break;

            case 38:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarSala4.SetActive(false);
                FlechaApuntarSala5.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 39:
                FlechaApuntarBotonConstruirMejorarSala.SetActive(true);

                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);
                break;

            case 40:
                controlador.GuardarPasoTutorial();
                controlador.GuardarPasoDialogoTutorial();

                FlechaApuntarBotonConstruirMejorarSala.SetActive(false);

                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                BotonLuchadores.SetActive(true);
                BotonLuchadores.GetComponent<Button>().enabled = false;

                foreach (GameObject sala in SalasVacias)
                {
                    // Closes every empty room again, now that the building part of the tutorial is
                    // over.
                    sala.GetComponent<BoxCollider>().enabled = false;
                }
                
                BotonCajas.SetActive(true);

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 41:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarBotonCajas.SetActive(true);

                // The arrow on the crates button stays on while the step advances by itself after
                // 3 seconds; step 42 hides it.
                StartCoroutine(EsperarSinGuiaTutorial(3));
                break;

            case 42:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarBotonCajas.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                // Steps 42 and 44 reveal the news, survey and reward video buttons, which stay on
                // from then on within this class.
                BotonNoticias.SetActive(true);
                BotonEncuesta.SetActive(true);
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 43:
                GuiaTutorial.SetActive(false);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarNoticiasEncuesta.SetActive(true);

                StartCoroutine(EsperarSinGuiaTutorial(3));
                break;

            case 44:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarNoticiasEncuesta.SetActive(false);
                FlechaApuntarCofreRecompensa.SetActive(true);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();

                BotonVideoRecompensa.SetActive(true);

                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 45:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                FlechaApuntarCofreRecompensa.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 46:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                TextoTutorial.text = controlador.GetDialogoTutorial();
                controlador.SiguientePasoDialogoTutorial();
                StartCoroutine(EsperarParaIrSiguientePaso(2));
                break;

            case 47:
                GuiaTutorial.SetActive(true);

                puedeIrSiguientePaso = false;
                FlechaTutorial.SetActive(false);

                // Before the scene switch starts, the controller is told 0 for the tutorial flag
                // and its observers are cleared.
                controlador.SetEsTutorial(0);
                controlador.LimpiarObservadores();
                StartCoroutine(CargarEscenaRefugio());
                break;
        }
    }

    /// <summary>
    /// The panel must have children named exactly 0, 1 and 2. Transform.Find returns null for a
    /// missing name, and reading gameObject from it then throws.
    /// </summary>
    private void MostrarLuchadoresPrimeraPartida()
    {
        PanelLuchadores.SetActive(true);
        MostrarInfoLuchador(PanelLuchadores.transform.Find("0").gameObject, 0);
        MostrarInfoLuchador(PanelLuchadores.transform.Find("1").gameObject, 1);
        MostrarInfoLuchador(PanelLuchadores.transform.Find("2").gameObject, 2);
    }

    /// <summary>
    /// Fills one fighter card from the controller's data at the given position, finding each child
    /// by name. Resources.Load returns null when no sprite exists at the built path, which leaves
    /// the Image without a sprite.
    /// </summary>
    private void MostrarInfoLuchador(GameObject luchador, int posicion)
    {
        luchador.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(posicion);
        luchador.transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(posicion);
        luchador.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(posicion).ToString();

        luchador.transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite =
        Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(posicion));

        luchador.transform.Find("Naturaleza").GetComponent<Image>().sprite =
          Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(posicion).ToString());

        // Quality 0 to 3 activates the bronze, silver, gold or platinum badge. Any other value
        // activates none. This code only switches badges on, so a card shown twice keeps any badge
        // already active.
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
    /// Hides the fighters panel shown in step 8, then advances and dispatches.
    /// </summary>
    public void CerrarPanelLuchadores()
    {
        PanelLuchadores.SetActive(false);

        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    public void CerrarImagenExplicativaLuchadores()
    {
        ImagenExplicativaLuchadores.SetActive(false);

        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    /// <summary>
    /// These handlers only advance by one and dispatch. They don't check the current step, so each
    /// call moves one step whatever step is showing.
    /// </summary>
    public void PulsadoListaLuchadores()
    {
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    public void PulsadoUnLuchador()
    {
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    public void PulsadoFlechaMovimientosLuchador()
    {
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    /// <summary>
    /// Keeps only the chosen room clickable. Id 0 disables SalasVacias[1], and any other id
    /// disables SalasVacias[0]. The id is stored so that HabilitarSalaTutorial and step 37 can find
    /// the same room later.
    /// </summary>
    public void PulsadoSalaConstruccion(int id)
    {
        if (id == 0)
        {
            SalasVacias[1].GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            SalasVacias[0].GetComponent<BoxCollider>().enabled = false;
        }
        controlador.GuardarSalaTutorial(id);

        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    /// <summary>
    /// Indexes SalasVacias with the stored id directly, so the id must be 0 or 1, the indices
    /// PulsadoSalaConstruccion works with.
    /// </summary>
    private void HabilitarSalaTutorial()
    {
        int id = controlador.CargarSalaTutorial();
        SalasVacias[id].GetComponent<BoxCollider>().enabled = true;

    }

    public void ConstruccionRealizada()
    {
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    public void AcabarConstruccionDientes()
    {
        controlador.SiguientePasoTutorial();
        SiguientePasoTutorial(controlador.GetPasoTutorial());
    }

    /// <summary>
    /// Waits one frame, then loads Refugio asynchronously with activation held back. Unity stops
    /// reporting progress at 0.9 while activation is disallowed. At that point activation is
    /// allowed, and the loop keeps yielding until isDone is true.
    /// </summary>
    IEnumerator CargarEscenaRefugio()
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync("Refugio");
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

    /// <summary>
    /// Forwards to the connection error view; this class adds nothing to the value.
    /// </summary>
    public int GetCargaSinOpacidadOn() { return vistaError.GetCargaSinOpacidadOn(); }
}
