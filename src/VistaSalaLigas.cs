/*
 * Drives the league screens: the panel for joining or creating a league, the panel for the current
 * league with its member ranking and countdown, and the popups for rewards, warnings and errors.
 * Button handlers here show and hide UI objects and start coroutines returned by
 * ControladorSalaLigas, while the controller supplies the league name, remaining time and
 * per-member data. The ranking is built one row per frame by a coroutine that
 * EliminarObjetosScroll can halt through a shared flag. A one-second repeating call counts the
 * league time down while PanelLiga is active and reloads the league once it reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class VistaSalaLigas : MonoBehaviour
{
    private ControladorSalaLigas controlador;


    public GameObject HUDLigas;
    public GameObject PanelUnirseCrearLiga;
    public GameObject PanelLiga;

    public GameObject PopUpUnirseLiga;
    public GameObject PopUpCrearLiga;
    public Button BotonCrearLiga;
    public Button BotonUnirseLiga;
    public InputField CampoCrearLiga;
    public InputField CampoUnirseLiga;

    public GameObject PopUpAviso;
    public GameObject PopUpInfo;

    public ControlCamara controlCamara;
    public VistaErrorConexion vistaError;
    public VistaCajas vistaCaja;

    //PANEL INFO LIGA
    [Header("Panel Info Liga")]
    public Text TituloLiga;
    public Text TiempoLiga;

    //Share
    public String SujetoShare;
    public String MensajeShare;
    public String TituloShare;

    /// <summary>
    /// Folder under Resources for box sprites; the box number is appended, so box 1 loads
    /// "Cajas/1".
    /// </summary>
    private static String PathCajas = "Cajas/";

    public RectTransform Content;
    public float NumeroElementosPorPrefab;
    public float ValorInicialScroll;
    public float EspacioEntrePrefabs;

    public GameObject PrefabLiga;
    /// <summary>
    /// Position of Content at Start, restored whenever the list is cleared so a new list starts
    /// scrolled to the top.
    /// </summary>
    private Vector3 posicionOriginalScroll;

    /// <summary>
    /// Set by EliminarObjetosScroll and cleared when ScrollView starts; ScrollView checks it before
    /// each row and stops building once it is true.
    /// </summary>
    private bool eliminarElementosLista = false;
    private Coroutine corrutinaScroll;

    public GameObject PopUpRecompensaLiga; //popup cobrar recompensa liga (dinero + caja)
    public GameObject PopUpInsuficientesUsuariosLiga;

    /// <summary>
    /// Local copy of the league's remaining time, reloaded from the controller by AbrirPanelLiga
    /// and reduced by one second per tick in ActualizarTiempoLiga.
    /// </summary>
    private TimeSpan tiempoRestanteLiga;

    // Use this for initialization
    void Start()
    {
        controlador = new ControladorSalaLigas(this, this);
        // Captured before any rows exist, so it is the untouched top position of the list.
        posicionOriginalScroll = Content.position;
        // Runs ActualizarTiempoLiga right away and then once a second for the life of this
        // component.
        this.InvokeRepeating("ActualizarTiempoLiga", 0f, 1f);
    }

    public void ConsultarLigaUsuario()
    {
        StartCoroutine(controlador.GetLigaUsuario());
    }

    public void AbrirPanelUnirseCrearLiga()
    {
        this.HUDLigas.SetActive(true);
        this.PanelUnirseCrearLiga.SetActive(true);
        this.controlCamara.enabled = false;
    }

    public void ComprobarHayRecompensa()
    {
        // Both branches open the league panel; only when the controller reports a reward is the
        // reward request also started, after the panel is up.
        if (controlador.GetHayRecompensa())
        {
            this.AbrirPanelLiga();
            StartCoroutine(controlador.GetRecompensaLiga());
        }
        else
        {
            this.AbrirPanelLiga();
        }
    }

    public void AbrirPopUpInsuficientesUsuariosLiga(int posicion)
    {
        this.PopUpInsuficientesUsuariosLiga.transform.Find("Posicion").GetComponent<Text>().text = "You placed " + posicion;
        this.PopUpInsuficientesUsuariosLiga.SetActive(true);
    }

    /// <summary>
    /// Shows one of two layouts: caja values above 2 show money only, and any other value shows
    /// money with the box sprite loaded from PathCajas. Both layouts are hidden first, so a layout
    /// left active by an earlier call never shows alongside the chosen one. mostrarIcono only
    /// affects the box branch.
    /// </summary>
    public void AbrirPopUpRecomensaLiga(int posicion, int dinero, int caja, Boolean mostrarIcono)
    {
        this.PopUpRecompensaLiga.transform.Find("NoHayCaja").gameObject.SetActive(false);
        this.PopUpRecompensaLiga.transform.Find("HayCaja").gameObject.SetActive(false);
        this.PopUpRecompensaLiga.transform.Find("Posicion").GetComponent<Text>().text = "You placed " + posicion;
        if (caja > 2)
        {
            GameObject obj = this.PopUpRecompensaLiga.transform.Find("NoHayCaja").gameObject;
            obj.transform.Find("Dinero").GetComponent<Text>().text = dinero.ToString();
            obj.SetActive(true);
        }
        else
        {
            if (mostrarIcono)
            {
                vistaCaja.ActivarAvisoCajaNueva();
            }
            GameObject obj = this.PopUpRecompensaLiga.transform.Find("HayCaja").gameObject;
            obj.transform.Find("Dinero").GetComponent<Text>().text = dinero.ToString();
            obj.transform.Find("Caja").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathCajas + caja);
            obj.SetActive(true);
        }
        this.PopUpRecompensaLiga.SetActive(true);
    }

    public void AbrirPanelLiga()
    {
        this.HUDLigas.SetActive(true);
        this.PanelLiga.SetActive(true);
        this.TituloLiga.text = controlador.GetNombreLiga();
        controlador.CrearShare(SujetoShare, MensajeShare, TituloShare);
        // Resets the countdown to the controller's value each time the panel opens, so a pause
        // while the panel was hidden does not leave stale time.
        this.tiempoRestanteLiga = controlador.GetTiempoRestanteLiga();
        controlador.ScrollUsuariosLiga();
        this.controlCamara.enabled = false;
    }

    public void AbrirPopUpUnirseLiga()
    {
        this.HUDLigas.SetActive(false);
        this.PopUpUnirseLiga.SetActive(true);
        this.CampoUnirseLiga.text = "";
        this.DeshabilitarBotonCrearUnirseLiga();
    }

    public void AbrirPopUpCrearLiga()
    {
        this.HUDLigas.SetActive(false);
        this.PopUpCrearLiga.SetActive(true);
        this.CampoCrearLiga.text = "";
        this.DeshabilitarBotonCrearUnirseLiga();
    }

    /// <summary>
    /// Both the create and the join buttons change together, whichever popup is open; the colour's
    /// RGB is kept and only alpha goes to full, undoing the 0.3 fade set by
    /// DeshabilitarBotonCrearUnirseLiga.
    /// </summary>
    private void HabilitarBotonCrearUnirseLiga()
    {
        this.BotonCrearLiga.interactable = true;
        Color col = this.BotonCrearLiga.GetComponent<Image>().color;
        this.BotonCrearLiga.GetComponent<Image>().color = new Color(col.r, col.g, col.b, 1f);
        Color col2 = this.BotonCrearLiga.GetComponentInChildren<Text>().color;
        this.BotonCrearLiga.GetComponentInChildren<Text>().color = new Color(col2.r, col2.g, col2.b, 1f);

        this.BotonUnirseLiga.interactable = true;
        Color col3 = this.BotonUnirseLiga.GetComponent<Image>().color;
        this.BotonUnirseLiga.GetComponent<Image>().color = new Color(col3.r, col3.g, col3.b, 1f);
        Color col4 = this.BotonUnirseLiga.GetComponentInChildren<Text>().color;
        this.BotonUnirseLiga.GetComponentInChildren<Text>().color = new Color(col4.r, col4.g, col4.b, 1f);
    }

    private void DeshabilitarBotonCrearUnirseLiga()
    {
        this.BotonCrearLiga.interactable = false;
        Color col = this.BotonCrearLiga.GetComponent<Image>().color;
        this.BotonCrearLiga.GetComponent<Image>().color = new Color(col.r, col.g, col.b, 0.3f);
        Color col2 = this.BotonCrearLiga.GetComponentInChildren<Text>().color;
        this.BotonCrearLiga.GetComponentInChildren<Text>().color = new Color(col2.r, col2.g, col2.b, 0.3f);

        this.BotonUnirseLiga.interactable = false;
        Color col3 = this.BotonUnirseLiga.GetComponent<Image>().color;
        this.BotonUnirseLiga.GetComponent<Image>().color = new Color(col3.r, col3.g, col3.b, 0.3f);
        Color col4 = this.BotonUnirseLiga.GetComponentInChildren<Text>().color;
        this.BotonUnirseLiga.GetComponentInChildren<Text>().color = new Color(col4.r, col4.g, col4.b, 0.3f);
    }

    /// <summary>
    /// Only an exactly empty string disables the button; text made only of spaces still enables it.
    /// </summary>
    public void CambiarTextoCrearLiga()
    {
        if (this.CampoCrearLiga.text != string.Empty)
        {
            this.HabilitarBotonCrearUnirseLiga();
        } else
        {
            this.DeshabilitarBotonCrearUnirseLiga();
        }
    }

    public void CambiarTextoUnirseLiga()
    {
        if (this.CampoUnirseLiga.text != string.Empty)
        {
            this.HabilitarBotonCrearUnirseLiga();
        }
        else
        {
            this.DeshabilitarBotonCrearUnirseLiga();
        }
    }

    public void CrearLiga()
    {
        // Closing the popup and panel does not clear CampoCrearLiga, so its text is still readable
        // for the request; the field is only cleared when the popup opens again.
        this.CerrarPopUpCrearLiga();
        this.CerrarPanelUnirseCrearLiga();
        StartCoroutine(controlador.CrearLiga(this.CampoCrearLiga.text));
    }

    public void UnirseLiga()
    {
        this.CerrarPopUpUnirseLiga();
        this.CerrarPanelUnirseCrearLiga();
        StartCoroutine(controlador.UnirseLiga(this.CampoUnirseLiga.text));
    }

    public void AbrirPopUpNoExisteLigaUnirse()
    {
        // Clears listeners added in code so the OK button does nothing extra; RemoveAllListeners
        // leaves listeners set in the Inspector in place.
        this.PopUpInfo.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        this.PopUpInfo.SetActive(true);
        this.PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "Invalid code. Check that you wrote it right.";
    }

    public void AbrirPopUpSalirseLiga()
    {
        // Removing the listeners first keeps repeated openings from stacking several SalirseLiga
        // calls on one press.
        this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        this.PopUpAviso.SetActive(true);
        this.PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure that you want to leave this league?";
        this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => SalirseLiga());

    }

    public void SalirseLiga()
    {
        this.PopUpAviso.SetActive(false);
        StartCoroutine(controlador.SalirseLiga());
    }

    public void CompartirCodigoLiga()
    {
        this.controlador.CompartirCodigoLiga();
    }

    /// <summary>
    /// The division is float division, so Ceiling rounds partial groups up: 7 entries at 2 per
    /// prefab give ceil(3.5) = 4 rows. A count of zero or less builds nothing and leaves the
    /// current rows as they are.
    /// </summary>
    public void MostrarScroll(int capacidadlista)
    {
        if (capacidadlista > 0)
        {
            int cantidadPrefabs = (int)Math.Ceiling(capacidadlista / this.NumeroElementosPorPrefab);
            // A list still being built by an earlier call stops, so its rows do not join the new list.
            if (corrutinaScroll != null)
            {
                StopCoroutine(corrutinaScroll);
            }
            corrutinaScroll = StartCoroutine(ScrollView(capacidadlista, cantidadPrefabs));
        }
    }

    /// <summary>
    /// Setting the flag first stops a ScrollView still in progress before its next row. Unity
    /// destroys the children at the end of the frame, and the height and position are reset so the
    /// next list starts empty at the top.
    /// </summary>
    public void EliminarObjetosScroll()
    {
        eliminarElementosLista = true;
        foreach (RectTransform elemento in this.Content)
        {
            Destroy(elemento.gameObject);
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, 0);
        Content.position = posicionOriginalScroll;
    }

    private IEnumerator ScrollView(int capacidadlista, int cantidadPrefabs)
    {
        eliminarElementosLista = false;
        // Starting y of the first row: half a row below the top plus ValorInicialScroll. With a
        // row height of 100, ValorInicialScroll 10 and EspacioEntrePrefabs 5, rows sit at -60,
        // -165, -270, and Content is 105 tall per row.
        float incrementoValor = (this.PrefabLiga.GetComponent<RectTransform>().sizeDelta.y / 2 + this.ValorInicialScroll) * -1;

        // Only the height of Content is scaled by cantidadPrefabs; its width stays.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, (this.PrefabLiga.GetComponent<RectTransform>().sizeDelta.y + this.EspacioEntrePrefabs) * cantidadPrefabs);
        int elementoActual = 0;
        for (int i = 0; i < cantidadPrefabs; i++)
        {
            if (eliminarElementosLista)
            {
                break;
            }
            GameObject obj = Instantiate(this.PrefabLiga);
            obj.transform.SetParent(Content, false);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
            incrementoValor = incrementoValor + ((this.PrefabLiga.GetComponent<RectTransform>().sizeDelta.y + this.EspacioEntrePrefabs) * -1);

            this.ActualizarInfoPrefab(obj.transform, elementoActual);
            elementoActual++;
            // One row per frame spreads the instantiation cost; this is also why
            // EliminarObjetosScroll can stop a list halfway.
            yield return null;    //Para actualizar valores, esperar 1 frame, siguiente línea
        }
    }


    private void ActualizarInfoPrefab(Transform obj, int posicion)
    {
        // The closures below capture this local, so each revenge button keeps the index of its own
        // row.
        int elementoActual = posicion;
        obj.Find("Posicion").GetComponent<Text>().text = (elementoActual + 1).ToString();
        obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreUsuarioLiga(elementoActual);
        obj.Find("Victorias").GetComponent<Text>().text = controlador.GetVictoriasUsuarioLiga(elementoActual).ToString();

        int ganaPierde = controlador.UsuarioHaGanadoPerdido(elementoActual); //0 normal, 1 boton revancha, 2 ficha victoria, 3 ficha derrota
        // Code 0 and any value not listed leave the row without badge or button; code 3 shows the
        // defeat badge and also offers a revenge match.
        switch (ganaPierde)
        {
            case 1:
                obj.Find("BotonRevancha").gameObject.SetActive(true);
                obj.Find("BotonRevancha").GetComponent<Button>().onClick.AddListener(() => PelearRivalLiga(controlador.GetIdUsuarioLiga(elementoActual)));
                break;
            case 2:
                obj.Find("FichaVictoria").gameObject.SetActive(true);
                break;
            case 3:
                obj.Find("FichaDerrota").gameObject.SetActive(true);
                obj.Find("BotonRevancha").gameObject.SetActive(true);
                obj.Find("BotonRevancha").GetComponent<Button>().onClick.AddListener(() => PelearRivalLiga(controlador.GetIdUsuarioLiga(elementoActual)));
                break;
        }
    }

    private void PelearRivalLiga(String idRival)
    {
        StartCoroutine(controlador.EmpezarPartidaLiga(idRival));
    }

    public int GetCargaSinOpacidadOn()
    {
        return this.vistaError.GetCargaSinOpacidadOn();
    }

    public void CerrarPopUpUnirseLiga()
    {
        this.PopUpUnirseLiga.SetActive(false);
        this.HUDLigas.SetActive(true);
    }

    public void CerrarPopUpCrearLiga()
    {
        this.PopUpCrearLiga.SetActive(false);
        this.HUDLigas.SetActive(true);
    }

    public void CerrarPanelUnirseCrearLiga()
    {
        this.PanelUnirseCrearLiga.SetActive(false);
        this.HUDLigas.SetActive(false);
        this.controlCamara.enabled = true;
    }

    public void CerrarPanelLiga()
    {
        this.EliminarObjetosScroll();
        this.PanelLiga.SetActive(false);
        this.HUDLigas.SetActive(false);
        this.controlCamara.enabled = true;
    }

    /// <summary>
    /// Picks the two largest non-zero units: 1 day 3 hours shows "1d 3h", 2 hours 5 minutes shows
    /// "2h 5m", and 45 seconds shows "45s". The countdown only advances while PanelLiga is active.
    /// </summary>
    private void ActualizarTiempoLiga()
    {
        if (PanelLiga.activeSelf)
        {
            TimeSpan tiempoAux = tiempoRestanteLiga;
            int dias = tiempoAux.Days;
            int horas = tiempoAux.Hours;
            int minutos = tiempoAux.Minutes;
            int segundos = tiempoAux.Seconds;
            if (dias > 0)
            {
                TiempoLiga.text = dias.ToString() + "d " + horas.ToString() + "h";
            }
            else if (horas > 0)
            {
                TiempoLiga.text = horas.ToString() + "h " + minutos.ToString() + "m";
            }
            else if (minutos > 0)
            {
                TiempoLiga.text = minutos.ToString() + "m " + segundos.ToString() + "s";
            }
            else
            {
                TiempoLiga.text = segundos.ToString() + "s";
            }

            // The decrement stops at zero, so the time never goes negative; from then on each tick
            // clears the list and requests the league again.
            if (tiempoRestanteLiga.TotalSeconds > 0)
            {
                tiempoRestanteLiga = tiempoRestanteLiga.Subtract(TimeSpan.FromSeconds(1));
            }
            if (tiempoRestanteLiga.TotalSeconds <= 0)
            {
                EliminarObjetosScroll();
                ConsultarLigaUsuario();
            }
        }
    }

}
