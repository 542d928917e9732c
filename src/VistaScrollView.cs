/*
 * Builds a vertical list of fighter, object or movement rows inside a UI scroll view, in one of
 * eight modes numbered 0 to 7. Each public Mostrar method records its mode and arguments in
 * fields, sets the title and the shop button, and hands the request to controlador, which Start
 * creates with this view. MostrarScroll, given an element count, starts the ScrollView coroutine,
 * which places one row prefab per frame and fills each slot through ActualizarInfoPrefab using
 * controlador getters indexed by mode and position. Actualizar clears the content and reruns a
 * mode from the stored fields, so a mode with arguments must have been shown once before it is
 * refreshed. EliminarObjetosScroll empties the list and stops a build in progress, and modoTienda
 * picks the shop panel that IrTienda opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameSparks.Api;
using System;

[Serializable]
public class VistaScrollView : MonoBehaviour
{
    #region Paths

    /// <summary>
    /// Folder prefixes under Resources; the nature name, object id or sprite path from controlador
    /// is appended to them before Resources.Load.
    /// </summary>
    private static string PathNaturalezas = "Naturalezas/";
    private static string PathEquipamiento = "Equipamiento/";
    private static string PathLuchadoresSprites = "FightersSprites/";
    #endregion
    #region Objetos Scroll View
    /// <summary>
    /// Root of the whole scroll window; IrTienda deactivates it before switching to the shop.
    /// </summary>
    public GameObject HUDScrollView;
    /// <summary>
    /// Parent of every row prefab; its height is recomputed for each list and reset to zero when
    /// the list is cleared.
    /// </summary>
    public RectTransform Content;
    /// <summary>
    /// Number of slots, meaning direct children, in one row prefab. It is a float so that
    /// MostrarScroll divides without integer truncation, and it must be above zero for the prefab
    /// count to make sense.
    /// </summary>
    public float NumeroElementosPorPrefab;
    public Text Titulo;
    public GameObject PrefabInfoLuchador, PrefabInfoObjetos, PrefabInfoMovimientos;
    public Button CerrarVentana;
    /// <summary>
    /// Extra top margin added to half a row's height to place the first row.
    /// </summary>
    public float ValorInicialScroll;
    /// <summary>
    /// Vertical gap added after each row, both when stepping row positions and when sizing Content.
    /// </summary>
    public float EspacioEntrePrefabs;
    /// <summary>
    /// Room id passed to vistaTienda.SalaTiendaPulsada when IrTienda runs.
    /// </summary>
    public int salaTienda;
    /// <summary>
    /// Created in Start, so any Mostrar or Actualizar call made before Start would find it null.
    /// </summary>
    private ControladorScrollView controlador;
    /// <summary>
    /// Chooses the shop panel in IrTienda: 0 for fighters, 1 for equipment, 2 for movements. Modes
    /// 1 and 4 to 7 do not set it, so it keeps the value of the last mode that did.
    /// </summary>
    private int modoTienda;
    /// <summary>
    /// World position of Content captured in Start and restored each time the list is cleared.
    /// </summary>
    private Vector3 posicionOriginalScroll;

    #region Modos de actualizacion
    /// <summary>
    /// Current mode from 0 to 7; every layout helper and ActualizarInfoPrefab switch on it, so it
    /// must be set before MostrarScroll runs.
    /// </summary>
    private int actualizarModo;
    /// <summary>
    /// Set by EliminarObjetosScroll and cleared when a new build starts; ScrollView checks it
    /// before each prefab and each slot to stop filling a list that was cleared.
    /// </summary>
    private bool eliminarElementosLista;
    /// <summary>
    /// Handle of the running ScrollView coroutine, kept so a new MostrarScroll can stop the
    /// previous build.
    /// </summary>
    private Coroutine corrutinaScroll;
    /// <summary>
    /// True while the first object slot is still reserved for the remove button; ScrollView clears
    /// it once that slot is filled.
    /// </summary>
    private bool mostrarBotonQuitar;
    
    #region Modo de actualizacion 1
    /// <summary>
    /// Fighter id used by modes 2 and 3, both for controlador checks and, in mode 2, read by the
    /// remove-button handler when it is clicked.
    /// </summary>
    private int luchador;
    #endregion

    #region Modo de actualizacion 2
    /// <summary>
    /// Room and state stored by MostrarLuchadoresSala for Actualizar(1) and read by mode 1 row
    /// buttons at click time.
    /// </summary>
    private int sala;
    private Estado estadoLuchador;
    #endregion

    #region Modo de actualizacion 3
    /// <summary>
    /// Arguments of mode 2 kept so Actualizar(2) can rebuild the same object list.
    /// </summary>
    private bool objetoEquipadoLuchador;
    private bool mostrarSoloBotonQuitar;
    #endregion

    #region Modo de actualizacion 4
    /// <summary>
    /// Nature passed to controlador for the movement list in mode 3.
    /// </summary>
    private Naturaleza naturaleza;
    #endregion

    #region Modo de actualizacion 5
    /// <summary>
    /// Quality and base fighter id kept so Actualizar(5) can rebuild the fusion support list.
    /// </summary>
    private int calidad;
    private int idLuchadorBase;
    #endregion

    #region Modo de actualizacion 7
    /// <summary>
    /// Team slot and team array for mode 6; the slot is read by row buttons when they are clicked,
    /// so a later MostrarLuchadoresTrono call changes what older buttons send.
    /// </summary>
    private int posicionEquipoTrono;
    private int[] equipoLuchadoresTrono;
    #endregion

    #region Modo de actualizacion 8
    /// <summary>
    /// Team slot and team array for mode 7, used the same way as the mode 6 pair.
    /// </summary>
    private int posicionLuchadorBar;
    private int[] equipoLuchadoresBar;
    #endregion

    #endregion

    #endregion

    #region Tienda
    /// <summary>
    /// Shop shortcut button; shown for modes 0, 2 and 3 and hidden for the others.
    /// </summary>
    public GameObject ConseguirLuchadores;
    [Header("Vistas")]
    public VistaInfoPersonaje VistaInfoPersonaje;
    public VistaSalaTienda vistaTienda;
    #endregion

    #region Informacion disponibilidad luchadores
    [Header("Informacion sobre disponibilidad de luchadores")]
    public GameObject Disponible;
    public Text LuchadoresDisponibles;
    public GameObject Ocupado;
    public Text LuchadoresOcupados;
    public GameObject Total;
    public Text LuchadoresTotales;
    #endregion

    #region Inicio
    void Start ()
    {
        // Start wires the controller to this view and records where Content sits before any list
        // moves it.
        controlador = new ControladorScrollView(this);
        posicionOriginalScroll = Content.position;
	}
    #endregion
    #region Actualizar Vista
    public int GetModoActual()
    {
        // Holds 0 until a Mostrar method runs, because int fields start at zero.
        return actualizarModo;
    }
    /// <summary>
    /// Actualiza la vista para la ventana del scroll en funcion del modo que se le pase
    /// </summary>
    public void Actualizar(int modo)
    {
        // The content is emptied before any mode runs, which also raises eliminarElementosLista so
        // that a list still being built stops adding rows. Modes 1, 2, 3, 5, 6 and 7 reuse the
        // arguments stored by their last Mostrar call, and a modo outside 0 to 7 leaves the list
        // empty.
        EliminarObjetosScroll();
        switch (modo)
        {
            case 0:
                MostrarTodosLuchadores();
                break;
            case 1:
                MostrarLuchadoresSala(sala, estadoLuchador);
                break;
            case 2:
                MostrarObjetosDisponiblesParaLuchador(objetoEquipadoLuchador, luchador);
                break;
            case 3:
                MostrarMovimientosDisponiblesParaLuchador(luchador, naturaleza);
                break;
            case 4:
                MostrarLuchadoresTresEstrellasOMenos();
                break;
            case 5:
                MostrarLuchadoresSoporteFusion(calidad, idLuchadorBase);
                break;
            case 6:
                MostrarLuchadoresTrono(posicionEquipoTrono, equipoLuchadoresTrono);
                break;
            case 7:
                MostrarLuchadoresBar(posicionLuchadorBar, equipoLuchadoresBar);
                break;
        }
    }
    #endregion
    #region Disponibilidad de luchadores
    /// <summary>
    /// Muestra la disponibilidad de los luchadores en funcion del modo pasado. Los luchadores libres, ocupados y totales.       
    /// </summary>
    private void MostrarDisponibilidadluchadores(int modo)
    {
        // All three counters come back on before their texts are set, since modes 2, 3, 6 and 7
        // hide them.
        Total.SetActive(true);
        Disponible.SetActive(true);
        Ocupado.SetActive(true);

        // Each count comes from controlador for the mode passed in, so the numbers describe the
        // list being shown.
        LuchadoresTotales.text = controlador.GetLuchadoresTotales(modo).ToString();
        LuchadoresDisponibles.text = controlador.GetLuchadoresDisponibles(modo).ToString();
        LuchadoresOcupados.text = controlador.GetLuchadoresOcupados(modo).ToString();
     
        // Only modes 0 and 1 append the capacity, so a total of 12 with capacity 50 reads "12 /
        // 50"; other modes show the bare total.
        if (modo == 0 || modo == 1)
        {
            LuchadoresTotales.text += " / " + controlador.GetLuchadoresCapacidadMaxima();
        }
    }

    /// <summary>
    /// Negara la disponibilidad de los luchadores
    /// </summary>
    private void QuitarDisponibilidadLuchadores()
    {
        // Used by the object, movement, throne and bar lists, where fighter counts do not apply.
        Total.SetActive(false);
        Disponible.SetActive(false);
        Ocupado.SetActive(false);
    }
    #endregion
    #region Modos de actualizacion
    #region Mostrar Luchadores
    /// <summary>
    /// Muestra los luchadores de la persona. MODO DE ACTUALIZACION 0
    /// </summary>
    public void MostrarTodosLuchadores()
    {
        // Mode 0 is the only fighter list that sets modoTienda and shows the shop button, so
        // IrTienda opens the fighter panel from here.
        actualizarModo = 0;
        Titulo.text = "Fighters";
        modoTienda = 0;
        ConseguirLuchadores.SetActive(true);
        controlador.ScrollTodosLuchadores();
        MostrarDisponibilidadluchadores(actualizarModo);
    }

    /// <summary>
    /// Mode 1 asks controlador for the same scroll call as mode 0; rows differ because the getters
    /// in ActualizarInfoPrefab are called with mode 1. The stored sala and estado are read when a
    /// row button is clicked.
    /// </summary>
    public void MostrarLuchadoresSala(int sala, Estado estado)
    {
        actualizarModo = 1;
        this.sala = sala;
        estadoLuchador = estado;
        Titulo.text = "Fighters";
        ConseguirLuchadores.SetActive(false);
        controlador.ScrollTodosLuchadores();
        MostrarDisponibilidadluchadores(actualizarModo);
    }
    #endregion
    #region Mostrar Objetos
    /// <summary>
    /// Muestra los objetos disponibles del personaje para el luchador en el que estas situado.
    /// </summary>
    public void MostrarObjetosDisponiblesParaLuchador(bool objetoEquipado, int idLuchador)
    {
        // Both remove flags are reset first so leftovers from an earlier object list cannot affect
        // this one.
        mostrarBotonQuitar = false;
        mostrarSoloBotonQuitar = false;
        actualizarModo = 2;
        objetoEquipadoLuchador = objetoEquipado;
        luchador = idLuchador;
        // An equipped object reserves the first slot for the remove button, and that slot does not
        // use up an element index.
        mostrarBotonQuitar = objetoEquipado;
        // When controlador asks for only the remove button, ScrollView lets the remove slot use up
        // element 0, so the count given to MostrarScroll includes it.
        mostrarSoloBotonQuitar = controlador.MostrarSoloBotonQuitarObjeto(mostrarBotonQuitar);
        Titulo.text = "Objects";
        modoTienda = 1;
        ConseguirLuchadores.SetActive(true);
        // The remove flag goes to controlador as well, so it can decide what to list alongside the
        // button.
        controlador.ScrollObjetosDisponibles(mostrarBotonQuitar);
        QuitarDisponibilidadLuchadores();
    }
    #endregion
    #region Mostrar movimientos
    /// <summary>
    /// Muestra todos los movimientos disponibles del personaje para ese Luchador.
    /// </summary>
    public void MostrarMovimientosDisponiblesParaLuchador(int idLuchador, Naturaleza naturalezaLuchador)
    {
        // Mode 3 keeps the fighter and nature for Actualizar(3) and for the PuedeEquiparMovimiento
        // check made on every row.
        actualizarModo = 3;
        naturaleza = naturalezaLuchador;
        luchador = idLuchador;
        Titulo.text = "Movements";
        modoTienda = 2;
        ConseguirLuchadores.SetActive(true);
        controlador.ScrollMovimientosDisponibles(naturaleza, luchador);
        QuitarDisponibilidadLuchadores();
    }
    #endregion
    #region Mostrar Luchadores disponibles para minijuegos
    /// <summary>
    /// Muestra los luchadores del personaje con 3 estrellas o menos para poder usarlos en fusion
    /// </summary>
    public void MostrarLuchadoresTresEstrellasOMenos()
    {
        // Mode 4 takes no arguments, so Actualizar(4) rebuilds it with nothing stored.
        actualizarModo = 4;
        Titulo.text = "Fighters";
        ConseguirLuchadores.SetActive(false);
        controlador.ScrollLuchadoresFusionTresEstrellasOMenos();
        MostrarDisponibilidadluchadores(actualizarModo);
    }

    /// <summary>
    ///Muestra los luchadores de soporte disponibles para la fusion
    /// </summary>
    public void MostrarLuchadoresSoporteFusion(int calidadLuchador,int luchadorBase)
    {
        // The quality and base id are stored before controlador is called so Actualizar(5) can
        // repeat the same request.
        actualizarModo = 5;
        Titulo.text = "Fighters";
        ConseguirLuchadores.SetActive(false);
        calidad = calidadLuchador;
        idLuchadorBase = luchadorBase;
        controlador.ScrollLuchadoresSoporteFusion(calidad, idLuchadorBase);
        MostrarDisponibilidadluchadores(actualizarModo);
    }
    #endregion
    #region Mostrar luchadores disponibles para colocar en minijuegos
    /// <summary>
    /// The array reference is stored, not copied, so later changes to the caller's array are seen
    /// by a rebuild.
    /// </summary>
    public void MostrarLuchadoresTrono(int posicion,int[] equipoTrono)
    {
        actualizarModo = 6;
        Titulo.text = "Fighters";
        ConseguirLuchadores.SetActive(false);
        posicionEquipoTrono = posicion;
        equipoLuchadoresTrono = equipoTrono;
        controlador.ScrollLuchadoresTrono(equipoLuchadoresTrono);
        QuitarDisponibilidadLuchadores();
    }
    /// <summary>
    /// Mode 7 mirrors mode 6; posicionLuchadorBar is read by each row button at click time.
    /// </summary>
    public void MostrarLuchadoresBar(int posicion,int[] equipoBar)
    {
        actualizarModo = 7;
        Titulo.text = "Fighters";
        ConseguirLuchadores.SetActive(false);
        posicionLuchadorBar = posicion;
        equipoLuchadoresBar = equipoBar;
        controlador.ScrollLuchadoresBar(equipoLuchadoresBar);
        QuitarDisponibilidadLuchadores();
    }
    #endregion
    #endregion
    #region Scroll View
    public void MostrarScroll(int capacidadlista)
    {
        // A count of zero or less builds nothing, leaving whatever EliminarObjetosScroll left
        // behind.
        if(capacidadlista > 0)
        {
            // Prefab count rounds up: 7 elements with 3 slots per prefab gives 7 / 3 = 2.33, so 3
            // prefabs and 9 slots, of which ScrollView hides the last two.
            int cantidadPrefabs = (int)Math.Ceiling(capacidadlista / NumeroElementosPorPrefab);
            // A list still being built by an earlier call stops, so its rows do not join the new list.
            if (corrutinaScroll != null)
            {
                StopCoroutine(corrutinaScroll);
            }
            corrutinaScroll = StartCoroutine(ScrollView(capacidadlista, cantidadPrefabs));
        }
    }

    public void EliminarObjetosScroll()
    {
        // Raising the flag lets a running ScrollView stop before creating its next prefab or
        // filling its next slot.
        eliminarElementosLista = true;
        // Destroy is deferred to the end of the frame, so iterating Content while destroying its
        // children does not skip any.
        foreach (RectTransform child in Content)
        {
            Destroy(child.gameObject);
        }
        // Height drops to zero and the width is kept; ScrollView sets the real height for the next
        // list.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, 0);
        // Returns Content to the world position recorded in Start, undoing any scrolling done on
        // the old list.
        Content.position = posicionOriginalScroll;
    }

    private IEnumerator ScrollView(int capacidadLista, int cantidadPrefabs)
    {
        // Cleared here because EliminarObjetosScroll usually runs just before a new list;
        // MostrarScroll has already stopped any earlier build, so only a later clear can stop this
        // one.
        eliminarElementosLista = false;
        // The first row's vertical position, which GetIncrementoValor then steps downward for each
        // next prefab.
        float incrementoValor = GetIncrementoValorInicialScroll();
        // Content is sized for all prefabs at once, before any are created, so the scrollable
        // range is right from the first frame.
        Content.sizeDelta = GetContentSizeDelta(cantidadPrefabs);
        // Element index that carries on across prefabs, so the first slot of prefab 2 continues
        // where prefab 1 stopped.
        int elementoActual = 0;
        for (int i = 0; i < cantidadPrefabs; i++)
        {
            if (eliminarElementosLista)
            {
                break;
            }

            GameObject obj = CrearPrefabScroll(incrementoValor);
            incrementoValor += GetIncrementoValor();
            // Each direct child of a prefab is one slot; slots are filled in hierarchy order.
            foreach (Transform hijo in obj.transform)
            {
                if (eliminarElementosLista)
                {
                    break;
                }
                // Slots past the last element are hidden rather than filled; with 7 elements,
                // slots 7 and 8 of a 9-slot list are turned off.
                if (elementoActual > capacidadLista - 1)
                {
                    hijo.gameObject.SetActive(false);
                }
                else
                {
                    ActualizarInfoPrefab(hijo, elementoActual);
                    
                    // With only the remove button, that first slot uses up element 0 and both
                    // flags are cleared. With the remove button plus objects, the slot keeps the
                    // index, so object 0 lands in the second slot. Every other slot just advances
                    // the index.
                    if(mostrarSoloBotonQuitar)
                    {
                        elementoActual++;
                        // Both flags are used up on the first slot. They are set again only when
                        // MostrarObjetosDisponiblesParaLuchador runs.
                        mostrarSoloBotonQuitar = false;
                        mostrarBotonQuitar = false;
                    }
                    else if(mostrarBotonQuitar)
                    {
                        mostrarBotonQuitar = false;
                    }
                    else
                    {
                        elementoActual++;
                    }
                }
            }
            // One prefab is built per frame, which spreads the instantiation cost of long lists.
            yield return null;
        }
    }

    /// <summary>
    /// Returns the first row's y: half the row prefab's height plus ValorInicialScroll, negated so
    /// the row sits below the top. A 100-high row with a margin of 10 gives -60. Any mode outside 0
    /// to 7 returns 0.
    /// </summary>
    private float GetIncrementoValorInicialScroll()
    {
        float valor = 0;
        switch(actualizarModo)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
            case 7:
                valor = ((PrefabInfoLuchador.GetComponent<RectTransform>().sizeDelta.y / 2) + ValorInicialScroll) * -1; break;
            case 2:
                valor = ((PrefabInfoObjetos.GetComponent<RectTransform>().sizeDelta.y / 2) + ValorInicialScroll) * -1; break;
            case 3:
                valor = ((PrefabInfoMovimientos.GetComponent<RectTransform>().sizeDelta.y / 2) + ValorInicialScroll) * -1; break;
        }
        return valor;
    }

    /// <summary>
    /// Returns the step between rows: row height plus EspacioEntrePrefabs, negated. With height 100
    /// and gap 20 the rows sit at -60, -180 and -300.
    /// </summary>
    private float GetIncrementoValor()
    {
        float valor = 0;
        switch (actualizarModo)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
            case 7:
                valor = ((PrefabInfoLuchador.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * -1; break;
            case 2:
                valor = ((PrefabInfoObjetos.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * -1; break;
            case 3:
                valor = ((PrefabInfoMovimientos.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * -1; break;
        }
        return valor;
    }

    /// <summary>
    /// Returns Content's new size: the current width, and a height of (row height + gap) times the
    /// prefab count, so 3 rows of 100 with gap 20 give 360. Any other mode returns a zero vector.
    /// </summary>
    private Vector2 GetContentSizeDelta(int cantidadPrefabs)
    {
        Vector2 nuevoContentScrollSize = new Vector2();
        switch (actualizarModo)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
            case 7:
                // Only the height is multiplied by cantidadPrefabs; the width stays.
                nuevoContentScrollSize = new Vector2(Content.sizeDelta.x, ((PrefabInfoLuchador.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * cantidadPrefabs);
                break;
            case 2:
                nuevoContentScrollSize = (new Vector2(Content.sizeDelta.x, ((PrefabInfoObjetos.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * cantidadPrefabs));
                break;
            case 3:
                nuevoContentScrollSize = (new Vector2(Content.sizeDelta.x, ((PrefabInfoMovimientos.GetComponent<RectTransform>().sizeDelta.y) + EspacioEntrePrefabs) * cantidadPrefabs));
                break;
        }
        return nuevoContentScrollSize;
    }

    /// <summary>
    /// Instantiates the row prefab that matches the mode under Content; for a mode outside 0 to 7
    /// nothing is created and null is returned.
    /// </summary>
    private GameObject CrearPrefabScroll(float incrementoValor)
    {
        GameObject obj = null;
        switch (actualizarModo)
        {
            case 0:
            case 1:
            case 4:
            case 5:
            case 6:
            case 7:
                obj = Instantiate(PrefabInfoLuchador);
                // Passing false keeps the prefab's local values rather than its world ones, so the
                // following lines set scale and position relative to Content.
                obj.transform.SetParent(Content, false);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Only y changes; the prefab's own x and the z of 0 keep rows aligned in one
                // column.
                obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
                break;
            case 2:
                obj = Instantiate(PrefabInfoObjetos);
                obj.transform.SetParent(Content, false);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
                break;
            case 3:
                obj = Instantiate(PrefabInfoMovimientos);
                obj.transform.SetParent(Content, false);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
                break;
        }
        return obj;
    }

    /// <summary>
    /// Fills one slot with the element at posicion. Fighter modes read everything from controlador
    /// with the mode number as the list selector, and each mode wires the slot's button to a
    /// different VistaInfoPersonaje call.
    /// </summary>
    private void ActualizarInfoPrefab(Transform obj, int posicion)
    {
        // The click handlers below capture this per-call local, so each button keeps its own row
        // index instead of a later one.
        int elementoActual = posicion;
        switch(actualizarModo)
        {
            case 0:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 0);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 0);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 0).ToString();
                // Sprites are loaded by path each time a row is filled; a missing path leaves the
                // sprite null.
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 0));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 0).ToString());
                // Quality 0 to 3 turns on one of four badges; any other value shows none.
                switch (controlador.GetCalidadluchador(elementoActual, 0))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                // Each row is a fresh instance, so this adds the one handler that row's button
                // gets here.
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    VistaInfoPersonaje.InfoDetalladaPersonajePulsado(controlador.GetIDLuchador(elementoActual, 0));
                });
                // A free fighter shows the Libre marker and any other state shows Ocupado.
                if (controlador.GetEstadoLuchador(elementoActual, 0) == Estado.Libre)
                {
                    obj.Find("Libre").gameObject.SetActive(true);
                }
                else
                {
                    obj.Find("Ocupado").gameObject.SetActive(true);
                }
                break;
            case 1:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 1);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 1);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 1).ToString();
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 1));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 1).ToString());
                switch (controlador.GetCalidadluchador(elementoActual, 1))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    // sala and estadoLuchador are fields read when the button is clicked, not when
                    // the row is built.
                    VistaInfoPersonaje.InfoDetalladaPersonajeSala(controlador.GetIDLuchador(elementoActual, 1),sala, estadoLuchador);
                });
                if (controlador.GetEstadoLuchador(elementoActual, 1) == Estado.Libre)
                {
                    obj.Find("Libre").gameObject.SetActive(true);
                }
                else
                {
                    obj.Find("Ocupado").gameObject.SetActive(true);
                }
                break;
            case 2:
                // The remove slot replaces the object info in this slot; ScrollView decides
                // whether that slot also uses up an index.
                if (mostrarBotonQuitar)
                {
                    Transform quitarObjeto = obj.Find("QuitarObjeto");
                    quitarObjeto.gameObject.SetActive(true);
                    quitarObjeto.GetComponentInChildren<Button>().onClick.AddListener(() =>
                    {
                        // luchador is read at click time, so it is the fighter of the latest
                        // object or movement list.
                        VistaInfoPersonaje.DesequiparObjetoLuchador(luchador);
                    });
                }
                else
                {
                    // Fills the info panel of an object slot with the name, description, level and
                    // an image loaded by object id.
                    Transform infoObjeto = obj.Find("InfoObjeto");
                    infoObjeto.gameObject.SetActive(true);
                    infoObjeto.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreObjeto(elementoActual);
                    infoObjeto.Find("InfoObjeto").GetComponent<Text>().text = controlador.GetInfoObjeto(elementoActual);
                    infoObjeto.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelObjeto(elementoActual).ToString();
                    infoObjeto.Find("ImagenObjeto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathEquipamiento + controlador.GetIdObjeto(elementoActual).ToString());
                    // Only objects that controlador says this fighter can equip get a click
                    // handler.
                    if (controlador.PuedeEquiparObjeto(elementoActual, luchador))
                    {
                        infoObjeto.GetComponentInChildren<Button>().onClick.AddListener(() =>
                        {
                            // The handler sends the row index, while the movement list sends the
                            // movement object from controlador.
                            VistaInfoPersonaje.EquiparObjetoDisponible(elementoActual);
                        });
                    }
                    else
                    {
                        //Cambiar visibilidad del objeto en botón para no poder equiparlo.
                        var color = infoObjeto.Find("Nombre").GetComponent<Text>().color;
                        // Objects that cannot be equipped get no handler here and are dimmed to
                        // 0.3 alpha across texts, images and background, with their colours kept.
                        infoObjeto.Find("Nombre").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                        color = infoObjeto.Find("InfoObjeto").GetComponent<Text>().color;
                        infoObjeto.Find("InfoObjeto").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                        color = infoObjeto.Find("Nivel").GetComponent<Image>().color;
                        infoObjeto.Find("Nivel").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);

                        color = infoObjeto.Find("Nivel").GetComponentInChildren<Text>().color;
                        infoObjeto.Find("Nivel").GetComponentInChildren<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                        color = infoObjeto.Find("ImagenObjeto").GetComponent<Image>().color;
                        infoObjeto.Find("ImagenObjeto").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);

                        color = infoObjeto.Find("Fondo").GetComponent<Image>().color;
                        infoObjeto.Find("Fondo").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);
                    }
                }
                break;
            case 3:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreMovimiento(elementoActual);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelMovimiento(elementoActual).ToString();
                obj.Find("TipoMovimiento").GetComponent<Text>().text = controlador.GetTipoMovimiento(elementoActual);
                // The format "#,##0" adds group separators and the Replace turns commas into dots,
                // so 12345 shows as "Power 12.345" where the current culture groups with commas.
                obj.Find("Poder").GetComponent<Text>().text = "Power " + controlador.GetPoderMovimiento(elementoActual).ToString("#,##0").Replace(',', '.');
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaMovimiento(elementoActual));
                // Same rule as objects: equippable movements get a handler and the rest are
                // dimmed.
                if (controlador.PuedeEquiparMovimiento(elementoActual, luchador))
                {
                    obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                    {
                        VistaInfoPersonaje.EquiparMovimientoDisponible(controlador.GetMovimientoDisponible(elementoActual));
                    });
                }
                else
                {
                    //Cambiar visibilidad del objeto en botón para no poder equiparlo.
                    var color = obj.Find("Nombre").GetComponent<Text>().color;
                    obj.Find("Nombre").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("Nivel").GetComponent<Image>().color;
                    obj.Find("Nivel").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("Nivel").GetComponentInChildren<Text>().color;
                    obj.Find("Nivel").GetComponentInChildren<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("TipoMovimiento").GetComponent<Text>().color;
                    obj.Find("TipoMovimiento").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("Poder").GetComponent<Text>().color;
                    obj.Find("Poder").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("Naturaleza").GetComponent<Image>().color;
                    obj.Find("Naturaleza").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);

                    color = obj.Find("Fondo").GetComponent<Image>().color;
                    obj.Find("Fondo").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.3f);
                }
                break;
            case 4:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 4);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 4);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 4).ToString();
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 4));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 4).ToString());
                switch (controlador.GetCalidadluchador(elementoActual, 4))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    // Modes 4 and 5 open the same fusion detail view and differ only in this
                    // boolean, true for the 3-star-or-less list and false for the support list
                    // below.
                    VistaInfoPersonaje.InfoDetalladaPersonajeFusion(controlador.GetIDLuchador(elementoActual, 4),true);
                });
                if (controlador.GetEstadoLuchador(elementoActual, 4) == Estado.Libre)
                {
                    obj.Find("Libre").gameObject.SetActive(true);
                }
                else
                {
                    obj.Find("Ocupado").gameObject.SetActive(true);
                }
                break;
            case 5:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 5);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 5);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 5).ToString();
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 5));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 5).ToString());
                switch (controlador.GetCalidadluchador(elementoActual, 5))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    VistaInfoPersonaje.InfoDetalladaPersonajeFusion(controlador.GetIDLuchador(elementoActual, 5), false);
                });
                if (controlador.GetEstadoLuchador(elementoActual, 5) == Estado.Libre)
                {
                    obj.Find("Libre").gameObject.SetActive(true);
                }
                else
                {
                    obj.Find("Ocupado").gameObject.SetActive(true);
                }
                break;
            case 6:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 6);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 6);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 6).ToString();
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 6));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 6).ToString());
                switch (controlador.GetCalidadluchador(elementoActual, 6))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    VistaInfoPersonaje.InfoDetalladaPersonajeTrono(controlador.GetIDLuchador(elementoActual, 6),posicionEquipoTrono);
                });
                // Mode 6 always shows Libre and never reads the fighter's state, unlike every
                // other fighter mode.
                obj.Find("Libre").gameObject.SetActive(true);
                break;
            case 7:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(elementoActual, 7);
                obj.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(elementoActual, 7);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(elementoActual, 7).ToString();
                obj.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(elementoActual, 7));
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(elementoActual, 7).ToString());
                switch (controlador.GetCalidadluchador(elementoActual, 7))
                {
                    case 0: obj.Find("CalidadBronce").gameObject.SetActive(true); break;
                    case 1: obj.Find("CalidadPlata").gameObject.SetActive(true); break;
                    case 2: obj.Find("CalidadOro").gameObject.SetActive(true); break;
                    case 3: obj.Find("CalidadPlatino").gameObject.SetActive(true); break;
                }
                obj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    // Mode 7 checks the fighter's state like modes 0, 1, 4 and 5 and sends the bar
                    // slot stored in posicionLuchadorBar.
                    VistaInfoPersonaje.InfoDetalladaPersonajeBar(controlador.GetIDLuchador(elementoActual, 7), posicionLuchadorBar);
                });
                if (controlador.GetEstadoLuchador(elementoActual, 7) == Estado.Libre)
                {
                    obj.Find("Libre").gameObject.SetActive(true);
                }
                else
                {
                    obj.Find("Ocupado").gameObject.SetActive(true);
                }
                break;
        }
    }
    #endregion
    #region Cerrar Ventana
    /// <summary>
    /// Exposes the close button so other code can attach its own handlers.
    /// </summary>
    public Button GetBotonVolver()
    {
        return CerrarVentana;
    }
    #endregion
    #region Tienda
    public void IrTienda()
    {
        // The scroll window is hidden first, then the shop room given by salaTienda is opened.
        HUDScrollView.SetActive(false);
        //Cambiar la vista a SalaTienda
        vistaTienda.SalaTiendaPulsada(salaTienda);
        // modoTienda 0, 1 and 2 open the fighter, equipment and movement panels; any other value
        // opens none.
        switch (modoTienda)
        {
            case 0: vistaTienda.RecursosHumanosAbrirPanel(true); break;
            case 1: vistaTienda.EquipamientoAbrirPanel(true); break;
            case 2: vistaTienda.MovimientosAbrirPanel(true); break;
        }
        // The list is cleared last, which also stops a build still running in the hidden window.
        EliminarObjetosScroll();
    }
    #endregion
}
