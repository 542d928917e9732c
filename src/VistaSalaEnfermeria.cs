/*
 * Runs the infirmary room, where defeated fighters wait out a healing time. Opening it asks the
 * controller to refresh the list, and MostrarScroll builds a scroll list one prefab per frame,
 * with each prefab holding several fighter rows. The view registers with the controller for time
 * ticks, which refresh every row's time text and the open finish-now panel while the HUD is
 * active, and for fighter changes, which rebuild the list when a fighter is returned. Pressing a
 * row opens a panel to end the wait by paying teeth or watching an ad; without enough teeth, a
 * popup sends the player to the shop view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
//Vista de la sala de la enfermería
public class VistaSalaEnfermeria : MonoBehaviour, ITiempoObservador, ILuchadoresObservador {

    public GameObject HUDEnfermeria;
    public RectTransform Content; //El padre de todo, el que hay que añadir cosas
    /// <summary>
    /// Rows held by one prefab; it is a float so the division in MostrarScroll is not integer
    /// division.
    /// </summary>
    public float NumeroElementosPorPrefab;
    /// <summary>
    /// Offset of the first prefab below the top of Content, used for the first row's y position.
    /// </summary>
    public float ValorInicialScroll;
    public float EspacioEntrePrefabs;
    public GameObject PrefabLuchadorEnfermeria;
    public GameObject PanelAcabarTiempoEnfermeria;

    private ControladorSalaEnfermeria controlador;
    private int salaActual;
    /// <summary>
    /// Content's world position taken in Start and restored whenever the list is emptied, so a new
    /// list starts unscrolled.
    /// </summary>
    private Vector3 posicionOriginalScroll;
    /// <summary>
    /// Set by EliminarObjetosScroll to stop a list still being built; ScrollView clears it when it
    /// starts.
    /// </summary>
    private bool eliminarElementosLista;
    /// <summary>
    /// Handle of the building coroutine, kept so a later MostrarScroll can stop it.
    /// </summary>
    private Coroutine corrutinaScroll;

    //Guarda el luchador que se está actualizando cuando se acaba un tiempo
    private int idRecompensaActualizar;

    //Popup de aviso de los dientes
    public GameObject PopUpAviso;

    //Vista de la sala de tienda
    public VistaSalaTienda vistaTienda;

    //Sala en la que se encuentra la tienda
    public int salaTienda;


    //Referencia al control de la camara
    public ControlCamara controlCamara;

    //Consejo para los usuario sobre las salas
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;

    /// <summary>
    /// Resources folder prefix for nature icons, followed by the nature value as text.
    /// </summary>
    private static string PathNaturalezas = "Naturalezas/";
    private static string PathLuchadoresSprites = "FightersSprites/";

    void Start() {
        this.controlador = new ControladorSalaEnfermeria(this, this);
        // The two observer methods near the end of this class are the callbacks for these
        // registrations.
        this.controlador.AñadirTiempoObservador(this);
        this.controlador.AñadirLuchadoresObservador(this);

        // Taken once, before the player has scrolled anything.
        this.posicionOriginalScroll = Content.position;
    }

    public void SalaEnfermeriaPulsada(int sala) {
        salaActual = sala;

        controlador.ScrollLuchadoresEnfermeria();

        HUDEnfermeria.SetActive(true);

        controlCamara.enabled = false;

        if (controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        }
        else
        {
            ConsejoCara.SetActive(false);
        }
    }

    public void MostrarScroll(int capacidadlista) {
        if (capacidadlista > 0) {
            // With 7 fighters and 3 rows per prefab, 7 / 3f = 2.33 rounds up to 3 prefabs; a count
            // of zero or less builds nothing.
            int cantidadPrefabs = (int)Math.Ceiling(capacidadlista / NumeroElementosPorPrefab);
            // A list still being built by an earlier call stops, so its rows do not join the new list.
            if (corrutinaScroll != null) {
                StopCoroutine(corrutinaScroll);
            }
            corrutinaScroll = StartCoroutine(this.ScrollView(capacidadlista, cantidadPrefabs));
        }
    }

    //Eliminar todos los child y situarlo donde siempre estaba el content
    public void EliminarObjetosScroll() {
        // Raised first so a ScrollView still running stops adding prefabs and filling rows at its
        // next check.
        this.eliminarElementosLista = true;
        foreach (RectTransform objEliminar in Content) {
            Destroy(objEliminar.gameObject);
        }
        // Height goes back to 0 and the position back to the start, ready for the next list.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, 0f);
        Content.position = posicionOriginalScroll;
    }

    private IEnumerator ScrollView(int capacidadLista, int cantidadPrefabs) {
        // ValorInicialScroll = posición del primer elemento respecto al content (teniendo en cuenta el anchor)
        eliminarElementosLista = false;
        // Centre y of the first prefab, negative because rows go downward: a 300-high prefab with
        // ValorInicialScroll 20 gives -(150 + 20) = -170.
        float incrementoValor = ((PrefabLuchadorEnfermeria.GetComponent<RectTransform>().sizeDelta.y / 2) + ValorInicialScroll) * -1;

        // Height fits all prefabs and their gaps: with spacing 10 and 3 prefabs, (300 + 10) * 3 =
        // 930.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, (PrefabLuchadorEnfermeria.GetComponent<RectTransform>().sizeDelta.y + EspacioEntrePrefabs) * cantidadPrefabs);

        // Counts across prefabs so each row gets the next data index.
        int elementoActual = 0;

        for (int i = 0; i < cantidadPrefabs; i++) {

            // Checked before each prefab and each row, so clearing mid-build stops further
            // additions.
            if (eliminarElementosLista) {
                break;
            }

            //Añade el prefab
            GameObject prefabAñadir = Instantiate(PrefabLuchadorEnfermeria);
            // Passing false keeps the prefab's local layout instead of its world position.
            prefabAñadir.transform.SetParent(Content, false);
            prefabAñadir.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            prefabAñadir.GetComponent<RectTransform>().localPosition = new Vector3(prefabAñadir.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0f);
            // The next prefab goes one height plus one gap lower: -170, then -480 with the numbers
            // above.
            incrementoValor += ((PrefabLuchadorEnfermeria.GetComponent<RectTransform>().sizeDelta.y + EspacioEntrePrefabs) * -1);


            //itera por los prefab dentro del prefab original
            foreach (Transform prefabHijo in prefabAñadir.transform) {
                if (eliminarElementosLista) {
                    break;
                }

                // Rows past the last fighter are hidden; with 7 fighters and 3 rows per prefab,
                // the third prefab shows one row and hides two.
                if (elementoActual > capacidadLista - 1) {
                    prefabHijo.gameObject.SetActive(false);
                }
                else {
                    ActualizarInfoPrefab(prefabHijo, elementoActual);
                    elementoActual++;
                }
            }
            // One prefab per frame, so a long list is spread over several frames.
            yield return null;
        }
    }


    private void ActualizarInfoPrefab(Transform obj, int posicion) {
        // Each call has its own copy, so the listener added below keeps this row's index; the row
        // filled at position 4 opens the panel for entry 4.
        int elementoActual = posicion;
        obj.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(salaActual, elementoActual);
        obj.transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(salaActual, elementoActual);
        obj.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(salaActual, elementoActual).ToString();
        obj.transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(salaActual, elementoActual));
        obj.transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(salaActual, elementoActual).ToString());
        obj.transform.Find("Tiempo").GetComponent<Text>().text = "Heal now:" + "\n" + controlador.GetTiempoRestanteRecompensa(salaActual, elementoActual);
        switch (controlador.GetCalidadluchador(salaActual, elementoActual)) {
            case 0:
                obj.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;

            case 1:
                obj.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;

            case 2:
                obj.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;

            case 3:
                obj.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }

        //Añadiendo listener al boton de reparar
        obj.GetComponentInChildren<Button>().onClick.AddListener(() => { AbrirPanelAcabarTiempoEnfermeria(elementoActual); });
    }

    /// <summary>
    /// Rewrites only the time text, walking rows in the order ScrollView filled them so the running
    /// position matches the data index; rows past GetNumeroRecompensas are still counted but not
    /// written.
    /// </summary>
    private void ActualizarInfoTiemposScroll() {
        if (controlador.GetCountLuchadoresEnfermeria() != 0) {
            int posicion = 0;
            foreach (Transform prefab in Content.transform) {
                foreach (Transform hijo in prefab) {
                    if (posicion < controlador.GetNumeroRecompensas(salaActual)) {
                        hijo.transform.Find("Tiempo").GetComponent<Text>().text = "Heal now:" + "\n" + controlador.GetTiempoRestanteRecompensa(salaActual, posicion);
                    }
                    posicion++;
                }
            }
        }
    }




    /// <summary>
    /// Remembers the row index, so later ticks, payment and ad handling act on the same entry; the
    /// badges are cleared because the panel is reused between rows.
    /// </summary>
    private void AbrirPanelAcabarTiempoEnfermeria(int idRecompensa) {
        this.idRecompensaActualizar = idRecompensa;

        PanelAcabarTiempoEnfermeria.transform.Find("CalidadBronce").gameObject.SetActive(false);
        PanelAcabarTiempoEnfermeria.transform.Find("CalidadPlata").gameObject.SetActive(false);
        PanelAcabarTiempoEnfermeria.transform.Find("CalidadOro").gameObject.SetActive(false);
        PanelAcabarTiempoEnfermeria.transform.Find("CalidadPlatino").gameObject.SetActive(false);

        PanelAcabarTiempoEnfermeria.SetActive(true);
        PanelAcabarTiempoEnfermeria.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(salaActual, this.idRecompensaActualizar);
        PanelAcabarTiempoEnfermeria.transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(salaActual, this.idRecompensaActualizar);
        PanelAcabarTiempoEnfermeria.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(salaActual, this.idRecompensaActualizar).ToString();
        PanelAcabarTiempoEnfermeria.transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(salaActual, this.idRecompensaActualizar));
        PanelAcabarTiempoEnfermeria.transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(salaActual, this.idRecompensaActualizar).ToString());

        switch (controlador.GetCalidadluchador(salaActual, this.idRecompensaActualizar)) {
            case 0:
                PanelAcabarTiempoEnfermeria.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;

            case 1:
                PanelAcabarTiempoEnfermeria.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;

            case 2:
                PanelAcabarTiempoEnfermeria.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;

            case 3:
                PanelAcabarTiempoEnfermeria.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }

        PanelAcabarTiempoEnfermeria.transform.Find("TiempoRestante").GetComponent<Text>().text = "Time left: " + controlador.GetTiempoRestanteRecompensa(salaActual, this.idRecompensaActualizar);
        PanelAcabarTiempoEnfermeria.transform.Find("PagarDientes").GetComponentInChildren<Text>().text = "Finish now: " + controlador.GetDientesPorTiempo(salaActual, this.idRecompensaActualizar).ToString();
    }

    /// <summary>
    /// Called on each time tick while the panel is open, refreshing only the cost and remaining
    /// time.
    /// </summary>
    private void ActualizarPanelAcabarTiempoEnfermeria() {
        PanelAcabarTiempoEnfermeria.transform.Find("PagarDientes").GetComponentInChildren<Text>().text = "Finish now: " + controlador.GetDientesPorTiempo(salaActual, this.idRecompensaActualizar).ToString();
        PanelAcabarTiempoEnfermeria.transform.Find("TiempoRestante").GetComponent<Text>().text = "Time left: " + controlador.GetTiempoRestanteRecompensa(salaActual, this.idRecompensaActualizar);
    }

    //Si no se tienen dientes suficientes lleva a la tienda
    public void PagarDientesTerminarTiempoEnfermeria() {
        // The cost is read once, so the same amount is both checked and passed to the controller.
        int dientes = controlador.GetDientesPorTiempo(salaActual, this.idRecompensaActualizar);

        if (controlador.PuedeAcabarTiempoEnfermeria(dientes)) {
            PanelAcabarTiempoEnfermeria.SetActive(false);
            StartCoroutine(controlador.AcabarTiempoEnfermeria(salaActual, dientes, this.idRecompensaActualizar));
        }
        else {
            // Cleared before adding, so repeated failed payments leave one shop listener on the
            // button.
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough teeth. Do you want to buy some teeth?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }
    }

    /// <summary>
    /// Closing the infirmary first clears its list and re-enables the camera before the shop room
    /// view is opened.
    /// </summary>
    private void LlevarATienda() {
        PopUpAviso.SetActive(false);
        this.CerrarHUDEnfermeria();
        this.vistaTienda.SalaTiendaPulsada(this.salaTienda);
        this.vistaTienda.BotinAbrirPanel(true);
    }

    /***
     * 
     * Anuncio
     * 
     * **/

    public void EsperarCargarAnuncio() {
        // Runs the controller's ad-loading wait as a coroutine on this component.
        StartCoroutine(controlador.EsperarTerminarCargarVideo());
    }
    public void VerAnuncioReducirTiempo(bool videoCargado) {
        // The row index is turned into the reward id the controller uses for the ad.
        this.controlador.EmpezarVerVideoRecompensa(this.controlador.GetIdRecompensa(salaActual, this.idRecompensaActualizar), videoCargado);
        StartCoroutine(EsperarTerminarVideo());
        
    }

    IEnumerator EsperarTerminarVideo() {
        // Polls once per frame until the ad is either closed or fully watched.
        while (!controlador.GetVideoCerradoRecompensa() && !controlador.GetVideoVistoRecompensa()) {
            yield return null;
        }
        // Only a fully watched ad closes the panel and applies the time cut; a closed ad leaves
        // the panel as it was.
        if (controlador.GetVideoVistoRecompensa()) {
            this.PanelAcabarTiempoEnfermeria.SetActive(false);
            StartCoroutine(controlador.ActualizarReducirTiempoFinalEnfermeria(salaActual, this.idRecompensaActualizar));
        }
    }

    /***
     * 
     * Cerrar los paneles actuales
     * 
     * **/

    //Eliminar lo que se ha creado en el scroll
    public void CerrarHUDEnfermeria() {
        // Clearing the list first also stops any list still being built.
        this.EliminarObjetosScroll();
        HUDEnfermeria.SetActive(false);
        controlCamara.enabled = true;
    }



    /***
     * 
     * Actualizar datos en directo
     * 
     * **/

    //Si la enfermería no está abierta no hace caso
    public void ActualizarTiempoObservador() {
        // Ticks are ignored while the HUD is hidden, so no rows are touched when none are shown.
        if (HUDEnfermeria.gameObject.activeSelf) {
            ActualizarInfoTiemposScroll();

            if (PanelAcabarTiempoEnfermeria.gameObject.activeSelf) {
                ActualizarPanelAcabarTiempoEnfermeria();
            }
        }
    }

    public void ActualizarLuchadoresObservador(int estado) {

        // Only a returned fighter matters here: the open panel is closed, and the list is emptied
        // before the controller is asked to rebuild it.
        if (estado == (int)EstadoLuchadorObservador.DEVOLUCION) {
            if (this.HUDEnfermeria.gameObject.activeSelf) {
                if (this.PanelAcabarTiempoEnfermeria.gameObject.activeSelf) {
                    this.PanelAcabarTiempoEnfermeria.SetActive(false);
                }
                this.EliminarObjetosScroll();
                this.controlador.ScrollLuchadoresEnfermeria();
            }
        }
    }

    //Para abrir el panel de consejoSala
    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "In the nursery fighters who are defeated in the offline battle modes have to wait in order to be used again in fights.";
    }

}
