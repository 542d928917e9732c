/*
 * Drives the Unity panel that shows one fighter's stats, moves and lore, opened from the fighter
 * list, a training room, fusion, the throne squad or the bar. Each entry point stores the fighter,
 * resets to the first page and remembers the scroll view mode. It then opens the panel through
 * AbrirInfoDetalladaPersonaje, which clears the Seleccionar button's listeners, and fills it with
 * ActualizarInfoDetalladaPersonaje. Context entry points then attach at most one select listener
 * that hands the fighter to the matching room view. Every read and coroutine goes through the
 * ControladorInfoPersonaje built in Start, so nothing here works before Start has run. The panel
 * also swaps to the shared scroll view to pick items or moves, rewiring its back button and
 * restoring it on return, and sells fighters after checking the throne squad and busy state.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaInfoPersonaje : MonoBehaviour
{
    //GameObjects
    public GameObject HUDPrincipal;
    /// <summary>
    /// Root of the detail panel; hidden whenever the scroll view, a room selection or a completed
    /// sale takes over.
    /// </summary>
    public GameObject InfoDetalladaPersonaje;
    public GameObject HUDScrollView;
    public GameObject PopUpVenderLuchador;
    public GameObject PopUpInfo;

    //GAmeobjects de cada pantalla
    public GameObject InfoLuchador;
    public GameObject InfoMovimientos;
    public GameObject InfoLore;

    //info de pantallas
    public GameObject Siguiente;
    public GameObject BotonVenderLuchador;
    public Text SiguienteInfo;
    public GameObject Atras;
    public Text AtrasInfo;

    /// <summary>
    /// Shared select button; AbrirInfoDetalladaPersonaje hides it and removes its listeners on
    /// every opening, and the entry point that opened the panel adds at most one new listener.
    /// </summary>
    public Button Seleccionar;
    public ControlCamara controlCamara;
    public AudioSource CajaSonido;

    /// <summary>
    /// Tip panel whose text the Consejos methods set; the two face tip objects are switched on or
    /// off in AbrirInfoDetalladaPersonaje.
    /// </summary>
    public GameObject ConsejoSala;
    public GameObject ConsejoCaraEstadisticas;
    public GameObject ConsejoCaraMovimientos;

    //Vistas
    [Header("Vistas")]
    public VistaSalaEntrenamientoOcio VistaSalaEntrenamientoOcio;
    public VistaScrollView VistaScroll;
    public VistaSalaFusion VistaFusion;
    public VistaSalaTrono VistaTrono;
    public VistaSalaBar VistaBar;
    public VistaTutorial VistaTuto;

    //Campos generales
    [Header("Campos generales")]
    public Text Nombre;
    public Text Apodo;
    public GameObject FondoLibre;
    public GameObject FondoOcupado;
    public GameObject LuchadorSeleccionar;
    public GameObject LuchadorNoSeleccionar;


    //Campos de InfoLuchador
    [Header("Campos de InfoLuchador")]
    public Text Nivel;
    public Text VidaActual;
    public Text FuerzaActual;
    public Text AgilidadActual;
    public Text TecnicaActual;
    public Text DefensaActual;
    public Text FuerzaMaxima;
    public Text AgilidadMaxima;
    public Text TecnicaMaxima;
    public Text DefensaMaxima;
    public Text FuerzaBonificacion;
    public Text AgilidadBonificacion;
    public Text TecnicaBonificacion;
    public Text DefensaBonificacion;
    public Text ExperienciaActual;
    public Text ExperienciaMaxima;
    public Slider ExperienciaBarra;
    /// <summary>
    /// Parent whose children are named by the integer value of each Naturaleza;
    /// ActualizarNaturaleza shows only the matching child.
    /// </summary>
    public GameObject NaturalezaLuchador;
    public GameObject BonusLuchador;
    public Text Bonus;
    public Text NombreObjeto;
    public Image ImagenObjeto;
    public GameObject ObjetoNoEquipado;

    //Campos de InfoMovimientos
    [Header("Campos de InfoMovimientos")]
    public Text Movimiento1Nombre;
    public Text Movimiento1Poder;
    public Image Movimiento1Fondo;
    public Text Movimiento1Tipo;
    public Text Movimiento2Nombre;
    public Text Movimiento2Poder;
    public Image Movimiento2Fondo;
    public Text Movimiento2Tipo;
    public Text Movimiento3Nombre;
    public Text Movimiento3Poder;
    public Image Movimiento3Fondo;
    public Text Movimiento3Tipo;

    //Campos de InfoLore
    [Header("Campos de InfoLore")]
    public Text Lore;

    //Variables comunes
    static string PathMovimientoNaturaleza = "Movimientos/Naturaleza/";
    static string PathEquipamiento = "Equipamiento/";
    static string PathLuchadoresSprites = "FightersSprites/";
    /// <summary>
    /// Created in Start; every data read and every coroutine started here goes through it.
    /// </summary>
    private ControladorInfoPersonaje controlador;
    /// <summary>
    /// Index of the fighter on display; the select listeners read this field when clicked, not when
    /// added.
    /// </summary>
    private int personajeActual;
    /// <summary>
    /// Page shown: 0 stats, 1 moves, 2 lore.
    /// </summary>
    private int pantalla;
    /// <summary>
    /// Scroll view mode captured when the panel opened, used by VolverInfoPersonajes to rebuild the
    /// same list.
    /// </summary>
    private int modoScrollAbierto;
    /// <summary>
    /// Move slot passed to AbrirListaMovimientosDisponibles and read later by
    /// EquiparMovimientoDisponible.
    /// </summary>
    private int indiceMovimiento;
    /// <summary>
    /// True when opened from a room, which picks the select header; kept so the panel can be
    /// refreshed with the same header after the scroll view closes.
    /// </summary>
    private bool seleccionarLuchador;
    /// <summary>
    /// Set true only by the throne entry point; makes the header treat the fighter as free whatever
    /// its real state.
    /// </summary>
    private bool esTrono;
    /// <summary>
    /// Set true only by the fusion entry point for a fighter in the throne squad; makes the header
    /// show it busy in the throne room.
    /// </summary>
    private bool luchadorEnTrono;



    void Start()
    {
        // The controller receives this view for both constructor arguments; any method that uses
        // controlador needs this to have run.
        this.controlador = new ControladorInfoPersonaje(this, this);
    }

	#region InfoPersonajes
	public void SiguientePantalla()
    {
        // The next button is hidden on page 2, so through the UI the index never goes past 2.
        this.pantalla++;
        this.ActualizarPantalla();
    }


    public void AtrasPantalla()
    {
        // The back button is hidden on page 0, so through the UI the index never drops below 0.
        this.pantalla--;
        this.ActualizarPantalla();
    }

    private void ActualizarPantalla()
    {
        // Shows exactly one page panel and labels each button with its neighbouring page, e.g.
        // page 1 shows moves with next labelled Lore and back labelled Stats; an index outside 0
        // to 2 changes nothing.
        switch (this.pantalla)
        {
            case 0:
                this.InfoLuchador.SetActive(true);
                this.InfoMovimientos.SetActive(false);
                this.InfoLore.SetActive(false);
                this.Siguiente.SetActive(true);
                this.SiguienteInfo.text = "Movements";
                this.Atras.SetActive(false);
                this.AtrasInfo.text = string.Empty;
                break;
            case 1:
                this.InfoLuchador.SetActive(false);
                this.InfoMovimientos.SetActive(true);
                this.InfoLore.SetActive(false);
                this.Siguiente.SetActive(true);
                this.SiguienteInfo.text = "Lore";
                this.Atras.SetActive(true);
                this.AtrasInfo.text = "Stats";
                break;
            case 2:
                this.InfoLuchador.SetActive(false);
                this.InfoMovimientos.SetActive(false);
                this.InfoLore.SetActive(true);
                this.Siguiente.SetActive(false);
                this.SiguienteInfo.text = string.Empty;
                this.Atras.SetActive(true);
                this.AtrasInfo.text = "Movements";
                break;
        }
    }

    /// <summary>
    /// Entry from the plain fighter list: no select header, the select button stays hidden as
    /// AbrirInfoDetalladaPersonaje left it, and only this entry shows the sell button.
    /// </summary>
    public void InfoDetalladaPersonajePulsado(int personaje)
    {
        // In the tutorial the tutorial view is told a fighter was tapped before the panel opens.
        if(this.controlador.GetEsTutorial()==1)
        {
            this.VistaTuto.PulsadoUnLuchador();
		}
        this.personajeActual = personaje;
        this.pantalla = 0;
        // Saved so VolverInfoPersonajes can rebuild the list in the same mode.
        this.modoScrollAbierto = this.VistaScroll.GetModoActual();
        this.AbrirInfoDetalladaPersonaje();
        // Both flags are reset before the refresh below reads them, or values from an earlier
        // throne or fusion opening would carry over into the header.
        this.esTrono = false;
        this.luchadorEnTrono = false;
        this.ActualizarInfoDetalladaPersonaje(false);
        this.ActualizarPantalla();
        BotonVenderLuchador.SetActive(true);
    }

    /// <summary>
    /// Entry from a training or leisure room: select header, no sell button, and a select button
    /// only when the fighter is free.
    /// </summary>
    public void InfoDetalladaPersonajeSala(int personaje, int sala, Estado estado)
    {
        this.personajeActual = personaje;
        this.pantalla = 0;
        this.modoScrollAbierto = this.VistaScroll.GetModoActual();
        this.AbrirInfoDetalladaPersonaje();
        this.esTrono = false;
        this.luchadorEnTrono = false;
        this.ActualizarInfoDetalladaPersonaje(true);
        this.BotonVenderLuchador.SetActive(false);

        if (this.controlador.GetEstadoLuchador(this.personajeActual) == Estado.Libre)
        {
            this.Seleccionar.gameObject.SetActive(true);

            // Only the five room states attach a listener, which starts the training coroutine for
            // this sala and state; for any other estado the button is shown with no listener.
            switch (estado)
            {
                case Estado.Cardio:
                case Estado.Pesas:
                case Estado.Meditacion:
                case Estado.Resistencia:
                case Estado.Ocio:
                    this.Seleccionar.onClick.AddListener(() => SeleccionarLuchadorEntrenar(sala, this.personajeActual, estado));
                    break;
            }
        }
        else
        {
            this.Seleccionar.gameObject.SetActive(false);
        }
        this.ActualizarPantalla();
    }

    /// <summary>
    /// Entry from the fusion room; luchadorBase chooses whether selecting fills the base slot or
    /// the support slot.
    /// </summary>
    public void InfoDetalladaPersonajeFusion(int personaje, bool luchadorBase)
    {
        this.personajeActual = personaje;
        this.pantalla = 0;
        this.modoScrollAbierto = this.VistaScroll.GetModoActual();
        this.AbrirInfoDetalladaPersonaje();
        this.esTrono = false;
        this.BotonVenderLuchador.SetActive(false);

        int[] equipoTrono = JugadorManager.GetInstancia().GetEquipoTrono();
        // A fighter in any of the first three throne squad entries can't be picked and is shown
        // busy in the throne room; e.g. with a squad of 4, 9, 12, fighter 9 gets no select button.
        if(personaje!=equipoTrono[0] && personaje != equipoTrono[1] && personaje != equipoTrono[2])
        {
			this.luchadorEnTrono = false;
            if (this.controlador.GetEstadoLuchador(this.personajeActual) == Estado.Libre)
            {
                this.Seleccionar.gameObject.SetActive(true);

                if (luchadorBase)
                {
                    this.Seleccionar.onClick.AddListener(() => SeleccionarLuchadorFusionBase(this.personajeActual));
                }
                else
                {
                    this.Seleccionar.onClick.AddListener(() => SeleccionarLuchadorFusionSoporte(this.personajeActual));
                }
            }
            else
            {
                this.Seleccionar.gameObject.SetActive(false);
            }
        }
        else
		{
            this.Seleccionar.gameObject.SetActive(false);
            this.luchadorEnTrono = true;
        }
        // Refreshed after the squad check because the header reads luchadorEnTrono decided above.
        this.ActualizarInfoDetalladaPersonaje(true);
        this.ActualizarPantalla();
    }

    /// <summary>
    /// Entry from the throne room: the select button is always shown, since esTrono makes the
    /// fighter count as free, and selecting places it at posicionEquipoTrono.
    /// </summary>
    public void InfoDetalladaPersonajeTrono(int personaje, int posicionEquipoTrono)
    {
        this.personajeActual = personaje;
        this.pantalla = 0;
        this.modoScrollAbierto = this.VistaScroll.GetModoActual();
        this.AbrirInfoDetalladaPersonaje();
        this.esTrono = true;
        this.luchadorEnTrono = false;
        this.ActualizarInfoDetalladaPersonaje(true);
        this.Seleccionar.gameObject.SetActive(true);
        this.BotonVenderLuchador.SetActive(false);
        this.Seleccionar.onClick.AddListener(() => SeleccionarLuchadorTrono(this.personajeActual, posicionEquipoTrono));
        this.ActualizarPantalla();
    }

    /// <summary>
    /// Entry from the bar; like the room entry, but a free fighter is handed to VistaBar at
    /// posicionLuchadorBar.
    /// </summary>
    public void InfoDetalladaPersonajeBar(int personaje, int posicionLuchadorBar)
    {
        this.personajeActual = personaje;
        this.pantalla = 0;
        this.modoScrollAbierto = this.VistaScroll.GetModoActual();
        this.AbrirInfoDetalladaPersonaje();
        this.esTrono = false;
        this.luchadorEnTrono = false;
        this.ActualizarInfoDetalladaPersonaje(true);
        this.BotonVenderLuchador.SetActive(false);

        if (this.controlador.GetEstadoLuchador(this.personajeActual) == Estado.Libre)
        {
            this.Seleccionar.gameObject.SetActive(true);
            this.Seleccionar.onClick.AddListener(() => SeleccionarLuchadorBar(this.personajeActual, posicionLuchadorBar));
        }
        else
        {
            this.Seleccionar.gameObject.SetActive(false);
        }

        this.ActualizarPantalla();
    }

    /// <summary>
    /// Runs the controller's coroutine on this MonoBehaviour; this method itself doesn't close the
    /// panel.
    /// </summary>
    private void SeleccionarLuchadorEntrenar(int sala, int personaje, Estado estado)
    {
        StartCoroutine(this.controlador.AñadirLuchadorEntrenamiento(sala, personaje, estado));
    }

    /// <summary>
    /// Hides the panel and closes the training room's list of available fighters.
    /// </summary>
    public void LuchadorSeleccionado()
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaSalaEntrenamientoOcio.CerrarListaLuchadoresDisponibles();
    }

    /// <summary>
    /// Each room selection helper hides the panel, passes the fighter to its room view, then closes
    /// that room's list.
    /// </summary>
    private void SeleccionarLuchadorFusionBase(int personaje)
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaFusion.InfoLuchadorBaseSeleccionado(personaje);
        this.VistaFusion.CerrarListaLuchadoresFusion();
    }

    private void SeleccionarLuchadorFusionSoporte(int personaje)
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaFusion.InfoLuchadorSoporteSeleccionado(personaje);
        this.VistaFusion.CerrarListaLuchadoresFusion();
    }

    private void SeleccionarLuchadorTrono(int personaje, int posicionEquipoTrono)
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaTrono.LuchadorEquipoTronoSeleccionado(personaje, posicionEquipoTrono);
        this.VistaTrono.CerrarListaLuchadoresTrono();
    }

    private void SeleccionarLuchadorBar(int personaje, int posicionLuchadorBar)
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaBar.LuchadorBarSeleccionado(personaje, posicionLuchadorBar);
        this.VistaBar.CerrarListaLuchadoresBar();
    }

    /// <summary>
    /// Common opening step: clears the scroll items and swaps the scroll view for the panel. It
    /// also hides the select button and drops its listeners so listeners from earlier openings
    /// never pile up.
    /// </summary>
    private void AbrirInfoDetalladaPersonaje()
    {
        this.VistaScroll.EliminarObjetosScroll();
        this.HUDScrollView.SetActive(false);
        this.InfoDetalladaPersonaje.SetActive(true);
        this.Seleccionar.gameObject.SetActive(false);
        this.Seleccionar.onClick.RemoveAllListeners();

        // Tips are toggled only outside the tutorial and follow HayConsejosSalas; any other
        // GetEsTutorial value leaves them as they were.
        if (this.controlador.GetEsTutorial() == 0)
        {
            if (this.controlador.HayConsejosSalas())
            {
                this.ConsejoCaraEstadisticas.SetActive(true);
                this.ConsejoCaraMovimientos.SetActive(true);
            }
            else
            {
                this.ConsejoCaraEstadisticas.SetActive(false);
                this.ConsejoCaraMovimientos.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills every field for personajeActual: names, level, stats through the controller, nature,
    /// header, experience, bonus, item, moves and lore. seleccionar is stored first because
    /// ActualizarEstadoImagenYCalidad reads it.
    /// </summary>
    private void ActualizarInfoDetalladaPersonaje(bool seleccionar)
    {
        this.seleccionarLuchador = seleccionar;
        this.Nombre.text = this.controlador.GetNombreLuchador(this.personajeActual);
        this.Apodo.text = this.controlador.GetApodoLuchador(this.personajeActual);

        this.Nivel.text = this.controlador.GetNivelLuchador(this.personajeActual).ToString();
        this.controlador.MostrarEstadisticasActualesLuchador(this.personajeActual);
        this.controlador.MostrarEstadisticasMaximasLuchador(this.personajeActual);
        this.controlador.MostrarBonificacionesEstadisticasLuchador(this.personajeActual);

        this.ActualizarNaturaleza();
        this.ActualizarEstadoImagenYCalidad();
        this.ActualizarExperiencia();
        this.ActualizarBonus();

        this.NombreObjeto.text = this.controlador.GetNombreObjetoEquipado(this.personajeActual);
        int idObjetoEquipado = this.controlador.GetIdObjetoEquipado(this.personajeActual);

        // An id of -1 means no item; the image is then made transparent through its alpha rather
        // than disabled, and the empty-item marker is shown.
        if (idObjetoEquipado != -1)
        {
            this.ObjetoNoEquipado.SetActive(false);
            Color colorObjeto = this.ImagenObjeto.color;
            // Keeps the image's colour but restores full opacity, which an earlier fighter with no
            // item may have set to 0.
            this.ImagenObjeto.color = new Color(colorObjeto.r, colorObjeto.g, colorObjeto.b, 1);
            this.ImagenObjeto.sprite = Resources.Load<Sprite>(PathEquipamiento + idObjetoEquipado.ToString());
        }
        else
        {
            Color colorObjeto = this.ImagenObjeto.color;
            this.ImagenObjeto.color = new Color(colorObjeto.r, colorObjeto.g, colorObjeto.b, 0);
            this.ObjetoNoEquipado.SetActive(true);
        }

        this.ActualizarMovimientoLuchador();
        this.Lore.text = this.controlador.GetLoreLuchador(this.personajeActual);
    }

    public void SetEstadisticasActualesLuchador(int vida, int ataque, int agilidad, int tecnica, int defensa)
    {
        // Numbers use the #,##0 format and then turn commas into dots, so with comma grouping
        // 12345 shows as 12.345.
        this.VidaActual.text = vida.ToString("#,##0").Replace(',','.');
        this.FuerzaActual.text = ataque.ToString("#,##0").Replace(',', '.');
        this.AgilidadActual.text = agilidad.ToString("#,##0").Replace(',', '.');
        this.TecnicaActual.text = tecnica.ToString("#,##0").Replace(',', '.');
        this.DefensaActual.text = defensa.ToString("#,##0").Replace(',', '.');
    }

    public void SetEstadisticasMaximasLuchador(int ataque, int agilidad, int tecnica, int defensa)
    {
        this.FuerzaMaxima.text = ataque.ToString("#,##0").Replace(',', '.');
        this.AgilidadMaxima.text = agilidad.ToString("#,##0").Replace(',', '.');
        this.TecnicaMaxima.text = tecnica.ToString("#,##0").Replace(',', '.');
        this.DefensaMaxima.text = defensa.ToString("#,##0").Replace(',', '.');
    }

    /// <summary>
    /// A bonus of 0 clears its label; any other value gets a plus sign in front, e.g. 1500 shows
    /// +1.500.
    /// </summary>
    public void SetBonificacionesestadisticas(int bonAtaque, int bonAgilidad, int bonTecnica, int bonDefensa)
    {
        if (bonAtaque != 0)
        {
            this.FuerzaBonificacion.text = "+" + bonAtaque.ToString("#,##0").Replace(',', '.');
        }
        else
        {
            this.FuerzaBonificacion.text = string.Empty;
        }

        if (bonAgilidad != 0)
        {
            this.AgilidadBonificacion.text = "+" + bonAgilidad.ToString("#,##0").Replace(',', '.');
        }
        else
        {
            this.AgilidadBonificacion.text = string.Empty;
        }

        if (bonTecnica != 0)
        {
            this.TecnicaBonificacion.text = "+" + bonTecnica.ToString("#,##0").Replace(',', '.');
        }
        else
        {
            this.TecnicaBonificacion.text = string.Empty;
        }

        if (bonDefensa != 0)
        {
            this.DefensaBonificacion.text = "+" + bonDefensa.ToString("#,##0").Replace(',', '.');
        }
        else
        {
            this.DefensaBonificacion.text = string.Empty;
        }
    }

    /// <summary>
    /// Builds the header: resets both backgrounds and both headers, then uses the select header
    /// when seleccionarLuchador is true, else the plain one, and fills its photo, state texts and
    /// quality badge. Children are found by name, so each header needs Foto, the four Calidad
    /// children, EstadoInfo and EstadoLuchador.
    /// </summary>
    private void ActualizarEstadoImagenYCalidad()
    {
        this.FondoLibre.SetActive(false);
        this.FondoOcupado.SetActive(false);
        this.LuchadorSeleccionar.SetActive(false);
        this.LuchadorNoSeleccionar.SetActive(false);
        GameObject cabecera;

        if (this.seleccionarLuchador)
        {
            cabecera = this.LuchadorSeleccionar;
        }
        else
        {
            cabecera = this.LuchadorNoSeleccionar;
        }

        cabecera.SetActive(true);

        cabecera.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites+this.controlador.GetPathImagenLuchador(this.personajeActual));

        // Badges and state texts are cleared first so a previous fighter's values don't remain
        // when no case below sets them.
        cabecera.transform.Find("CalidadBronce").gameObject.SetActive(false);
        cabecera.transform.Find("CalidadPlata").gameObject.SetActive(false);
        cabecera.transform.Find("CalidadOro").gameObject.SetActive(false);
        cabecera.transform.Find("CalidadPlatino").gameObject.SetActive(false);
        cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = string.Empty;
        cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = string.Empty;

        Estado estado;

        // In the throne context the real state is ignored and the fighter counts as free, which
        // shows the free background.
        if (this.esTrono)
        {
            estado = Estado.Libre;
        }
        else
        {
            estado = this.controlador.GetEstadoLuchador(this.personajeActual);
        }

        // A fighter flagged as in the throne squad always gets the busy background and Throne
        // room, whatever its state.
        if (!this.luchadorEnTrono)
        {
            switch (estado)
            {
                case Estado.Libre:
                    this.FondoLibre.SetActive(true);
                    // Only the plain header gets the available text; the select header leaves it
                    // empty.
                    if (!this.seleccionarLuchador)
                    {
                        cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently available";
                    }
                    break;
                case Estado.Cardio:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Agility room";
                    break;
                case Estado.Pesas:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Gym room";
                    break;
                case Estado.Meditacion:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Meditation room";
                    break;
                case Estado.Resistencia:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Defense room";
                    break;
                case Estado.Ocio:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Leisure room";
                    break;
                case Estado.Fusion:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Fusion room";
                    break;
                case Estado.Enfermeria:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Nursery";
                    break;
                case Estado.Mision:
                    this.FondoOcupado.SetActive(true);
                    cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
                    cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Quest";
                    break;
            }
        }
        else
        {
            this.FondoOcupado.SetActive(true);
            cabecera.transform.Find("EstadoInfo").GetComponent<Text>().text = "Currently busy at:";
            cabecera.transform.Find("EstadoLuchador").GetComponent<Text>().text = "Throne room";
        }
        // Quality 0 to 3 maps to bronze, silver, gold and platinum; any other value leaves every
        // badge off.
        switch (this.controlador.GetCalidadLuchador(this.personajeActual))
        {
            case 0:
                cabecera.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;
            case 1:
                cabecera.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;
            case 2:
                cabecera.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;
            case 3:
                cabecera.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Hides every child, then shows the one named by the nature's integer value and sets its
    /// label; a child must exist for each value or Find returns null and the gameObject access
    /// throws.
    /// </summary>
    private void ActualizarNaturaleza()
    {
        foreach (Transform child in this.NaturalezaLuchador.transform)
        {
            child.gameObject.SetActive(false);
        }

        Naturaleza naturaleza = this.controlador.GetNaturalezaLuchador(this.personajeActual);

        GameObject hijoActivo = this.NaturalezaLuchador.transform.Find(((int)naturaleza).ToString()).gameObject;
        hijoActivo.SetActive(true);

        switch (naturaleza)
        {
            case Naturaleza.Gris:
                hijoActivo.GetComponent<Text>().text = "Martial master";
                break;
            case Naturaleza.Azul:
                hijoActivo.GetComponent<Text>().text = "Traditional fighter";
                break;
            case Naturaleza.Rojo:
                hijoActivo.GetComponent<Text>().text = "Gym fighter";
                break;
            case Naturaleza.Verde:
                hijoActivo.GetComponent<Text>().text = "Street fighter";
                break;
            case Naturaleza.Amarillo:
                hijoActivo.GetComponent<Text>().text = "Freestyle fighter";
                break;
        }
    }

    /// <summary>
    /// Both values are read as float so the bar ratio isn't truncated, e.g. 250 of 1000 gives 0.25.
    /// </summary>
    private void ActualizarExperiencia()
    {
        float experienciaActual = this.controlador.GetExperienciaActualLuchador(this.personajeActual);
        float experienciaMaxima = this.controlador.GetExperienciaMaximaLuchador(this.personajeActual);

        this.ExperienciaActual.text = experienciaActual.ToString("#,##0").Replace(',', '.');
        this.ExperienciaMaxima.text = experienciaMaxima.ToString("#,##0").Replace(',', '.');
        this.ExperienciaBarra.value = experienciaActual / experienciaMaxima;
    }

    /// <summary>
    /// Hidden first so a previous fighter's badge doesn't remain; a bonus of 0 keeps it hidden.
    /// </summary>
    private void ActualizarBonus()
    {
        this.BonusLuchador.SetActive(false);
        int bonus = this.controlador.GetBonusLuchador(this.personajeActual);

        if (bonus != 0)
        {
            this.BonusLuchador.SetActive(true);
            this.Bonus.text = bonus.ToString();
        }
    }

    /// <summary>
    /// Switches to the shared scroll view listing items, rewiring its back button to
    /// CerrarListaObjetosDisponibles, and passes whether the fighter already has an item along with
    /// its index.
    /// </summary>
    public void AbrirListaObjetosDisponibles()
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.HUDScrollView.SetActive(true);
        this.VistaScroll.GetBotonVolver().onClick.RemoveAllListeners();
        this.VistaScroll.GetBotonVolver().onClick.AddListener(CerrarListaObjetosDisponibles);
        this.VistaScroll.MostrarObjetosDisponiblesParaLuchador(this.controlador.TieneObjetoEquipado(this.personajeActual), this.personajeActual);
    }

    public void EquiparObjetoDisponible(int objeto)
    {
        // Runs on this MonoBehaviour against the fighter on display.
        StartCoroutine(this.controlador.EquiparObjetoDisponible(this.personajeActual, objeto));
    }

    public void DesequiparObjetoLuchador(int idLuchador)
    {
        // Unlike equipping, the fighter comes from the argument rather than from personajeActual.
        StartCoroutine(this.controlador.DesequiparObjetoLuchador(idLuchador));
    }

    /// <summary>
    /// Returns from the item list, refreshing with the stored header choice so a changed item
    /// shows, then restores CerrarScrollLuchadores as the back action and clears the list.
    /// </summary>
    public void CerrarListaObjetosDisponibles()
    {
        this.HUDScrollView.SetActive(false);
        this.InfoDetalladaPersonaje.SetActive(true);
        this.ActualizarInfoDetalladaPersonaje(this.seleccionarLuchador);
        this.VistaScroll.GetBotonVolver().onClick.RemoveAllListeners();
        this.VistaScroll.GetBotonVolver().onClick.AddListener(CerrarScrollLuchadores);
        this.VistaScroll.EliminarObjetosScroll();
    }
    #endregion

    #region MovimientosLuchadores
    /// <summary>
    /// Fills the three move slots with indices 0, 1 and 2; each background sprite is
    /// Movimientos/Naturaleza/ plus the string form of that move's nature.
    /// </summary>
    private void ActualizarMovimientoLuchador()
    {
        this.Movimiento1Nombre.text = this.controlador.GetNombreMovimiento(this.personajeActual, 0);
        this.Movimiento1Poder.text = this.controlador.GetPoderMovimiento(this.personajeActual, 0).ToString();
        this.Movimiento1Fondo.sprite = Resources.Load<Sprite>(PathMovimientoNaturaleza + this.controlador.GetNaturalezaMovimiento(this.personajeActual, 0).ToString());
        this.Movimiento1Tipo.text = this.controlador.GetTipoMovimiento(this.personajeActual, 0);

        this.Movimiento2Nombre.text = this.controlador.GetNombreMovimiento(this.personajeActual, 1);
        this.Movimiento2Poder.text = this.controlador.GetPoderMovimiento(this.personajeActual, 1).ToString();
        this.Movimiento2Fondo.sprite = Resources.Load<Sprite>(PathMovimientoNaturaleza + this.controlador.GetNaturalezaMovimiento(this.personajeActual, 1).ToString());
        this.Movimiento2Tipo.text = this.controlador.GetTipoMovimiento(this.personajeActual, 1);

        this.Movimiento3Nombre.text = this.controlador.GetNombreMovimiento(this.personajeActual, 2);
        this.Movimiento3Poder.text = this.controlador.GetPoderMovimiento(this.personajeActual, 2).ToString();
        this.Movimiento3Fondo.sprite = Resources.Load<Sprite>(PathMovimientoNaturaleza + this.controlador.GetNaturalezaMovimiento(this.personajeActual, 2).ToString());
        this.Movimiento3Tipo.text = this.controlador.GetTipoMovimiento(this.personajeActual, 2);
    }

    /// <summary>
    /// The slot is stored before switching views because EquiparMovimientoDisponible reads
    /// indiceMovimiento later; the fighter's nature is passed to the list.
    /// </summary>
    public void AbrirListaMovimientosDisponibles(int movimiento)
    {
        this.indiceMovimiento = movimiento;
        this.InfoDetalladaPersonaje.SetActive(false);
        this.HUDScrollView.SetActive(true);
        this.VistaScroll.GetBotonVolver().onClick.RemoveAllListeners();
        this.VistaScroll.GetBotonVolver().onClick.AddListener(CerrarListaMovimientosDisponibles);
        this.VistaScroll.MostrarMovimientosDisponiblesParaLuchador(this.personajeActual, this.controlador.GetNaturalezaLuchador(this.personajeActual));
    }

    public void EquiparMovimientoDisponible(Movimiento movimiento)
    {
        // Depends on indiceMovimiento set by the most recent AbrirListaMovimientosDisponibles.
        StartCoroutine(this.controlador.EquiparMovimientoDisponible(this.personajeActual, this.indiceMovimiento, movimiento));
    }

    /// <summary>
    /// Same return path as CerrarListaObjetosDisponibles, for the move list.
    /// </summary>
    public void CerrarListaMovimientosDisponibles()
    {
        this.HUDScrollView.SetActive(false);
        this.InfoDetalladaPersonaje.SetActive(true);
        this.ActualizarInfoDetalladaPersonaje(this.seleccionarLuchador);
        this.VistaScroll.GetBotonVolver().onClick.RemoveAllListeners();
        this.VistaScroll.GetBotonVolver().onClick.AddListener(CerrarScrollLuchadores);
        this.VistaScroll.EliminarObjetosScroll();
    }
    #endregion

    #region ScrollLuchadores
    /// <summary>
    /// Goes back from the panel to the fighter list, rebuilt in the mode saved when the panel
    /// opened.
    /// </summary>
    public void VolverInfoPersonajes()
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaScroll.Actualizar(this.modoScrollAbierto);
        this.HUDScrollView.SetActive(true);
    }

    /// <summary>
    /// Back action for the fighter list: clears it, shows the main HUD and re-enables camera
    /// control.
    /// </summary>
    private void CerrarScrollLuchadores()
    {
        this.VistaScroll.EliminarObjetosScroll();
        this.HUDScrollView.SetActive(false);
        this.HUDPrincipal.SetActive(true);
        this.controlCamara.enabled = true;
    }
    #endregion

    #region VenderLuchadores
    /// <summary>
    /// Fills the confirm popup with the fighter's name and sale price; the popup needs children
    /// named Mensaje and Dinero.
    /// </summary>
    public void AbrirPopUpVenderLuchador()
    {
        this.PopUpVenderLuchador.SetActive(true);
        this.PopUpVenderLuchador.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure you want to sell " + this.controlador.GetNombreLuchador(this.personajeActual) + "?";
        this.PopUpVenderLuchador.transform.Find("Dinero").GetComponent<Text>().text = this.controlador.GetPrecioVenderLuchador(this.personajeActual).ToString();
    }

    /// <summary>
    /// Selling is refused for throne squad fighters first, then for busy ones, each with an info
    /// message, so a busy squad fighter gets the squad message; only a free fighter outside the
    /// squad reaches the sale coroutine.
    /// </summary>
    public void VenderLuchador()
    {
        this.PopUpVenderLuchador.SetActive(false);

        if (this.controlador.LuchadorEstaEnEquipoTrono(this.personajeActual))
        {
            // Clears listeners left on the shared popup's Aceptar button by earlier uses.
            this.PopUpInfo.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            this.PopUpInfo.SetActive(true);
            this.PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You cannot sell this fighter because it is part of your competitive squad.";
        }
        else if (this.controlador.GetEstadoLuchador(this.personajeActual) != Estado.Libre)
        {
            this.PopUpInfo.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            this.PopUpInfo.SetActive(true);
            this.PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You cannot sell this fighter because it is currently busy.";
        }
        else
        {
            StartCoroutine(this.controlador.VenderLuchador(this.personajeActual));
        }
    }

    /// <summary>
    /// Closes the panel and list, returns to the main HUD with camera control on, and plays the
    /// sound.
    /// </summary>
    public void LuchadorVendido()
    {
        this.InfoDetalladaPersonaje.SetActive(false);
        this.VistaScroll.EliminarObjetosScroll();
        this.HUDScrollView.SetActive(false);
        this.HUDPrincipal.SetActive(true);
        this.controlCamara.enabled = true;
        this.CajaSonido.Play();
    }
    #endregion

    #region Consejos
    /// <summary>
    /// Both tip methods reuse one panel, activating it first and then writing into the first Text
    /// found among its children.
    /// </summary>
    public void AbrirPanelConsejoSalaEstadisticas()
    {
        this.ConsejoSala.SetActive(true);
        this.ConsejoSala.GetComponentInChildren<Text>().text = "Here you can see all the statistics of your fighter and equip an item.";
    }

    /// <summary>
    /// Same panel as the stats tip, with the text for the moves page.
    /// </summary>
    public void AbrirPanelConsejoSalaMovimientos()
    {
        this.ConsejoSala.SetActive(true);
        this.ConsejoSala.GetComponentInChildren<Text>().text = "You can change a movement of your fighter by touching it. Movements can be learned just one time.";
    }
    #endregion
}
