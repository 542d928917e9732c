using UnityEngine;
using UnityEngine.UI;

/*
 * COMENTARIO: Clase que hace de controlador de la vista HUDCrearSala
 */
 [System.Serializable]
public class VistaCrearSala : MonoBehaviour {
    public GameObject HUDCrearSala;
    public Text Nombre;
    public Text DescripcionAvanzada;
    public Text TiempoConstruccion;
    public Image Cronometro;
    public Image PanelNegroTiempo;
    public Text NivelMinimo;
    public Image Foto;
    public Button CrearSala;
    public Text CosteCrearSala;
    public Image FotoDineroCrearSala;
    public GameObject Siguiente;
    public GameObject Atras;
    public GameObject PopUpAviso;
    public GameObject PopUpInfo;
    public GameObject PopUpAvisoPagar;
    public VistaSalaTienda vistaTienda;
    public int salaTienda;
    public ControlCamara controlCamara;
    public AudioSource ConstruirSonido;
    public VistaTutorial vistaTuto;
    public GameObject ConsejoCara;
    public GameObject ConsejoSala;

    /// <summary>
    /// Both folders must hold one sprite per room type, named by the type's ToString(); a missing
    /// file gives a null sprite and the photo shows blank.
    /// </summary>
    private static string PathSalasBlanco = "Salas/BordeBlanco/";
    private static string PathSalasRojo = "Salas/BordeRojo/";

    private ControladorCrearSala controlador;
    private int sala;
    /// <summary>
    /// Index into the list of buildable rooms, 0 being the leftmost. It only moves by one through
    /// the Next and Back buttons, whose visibility keeps it inside 0 to numeroSalasConstruibles -
    /// 1.
    /// </summary>
    private int posicionActual; //La posicion de la sala sobre la que estamos.
    private int numeroSalasConstruibles; //numero de salas que se podrán construir
    private Color textoNormal;
    private Color textoNoMinimoNivel;

    // Use this for initialization
    void Start () {
        // Created in Start, so AbrirVentanaCrearSala must not be reached before this object's
        // Start has run.
        controlador = new ControladorCrearSala(this,this);
        // The colors set in the editor are captured once here as the normal and the "level too
        // low" colors, so they must be set in the scene, not from code before Start.
        textoNormal = Nombre.color;
        textoNoMinimoNivel = NivelMinimo.color;
    }

    /* COMENTARIO: Al pulsar el botón de la HUDPrincipal (suceso del botón en el editor) se llama a este método el cual abre el
    * panel HUDCrearSala y comienza a mostrar la información de las salas que el jugador podrá construir. Tambien desactivamos el control de la Camara
    * por codigo para que el jugador mientras esté viendo las salas que podrá construir no pueda mover la cámara
    */
    public void AbrirVentanaCrearSala (int sala)
    {
        this.sala = sala;
        HUDCrearSala.SetActive(true);
        // Counted on every opening so the Next button reflects rooms unlocked since the last
        // visit; it is read before ComprobarBotonesAtrasSiguiente uses it.
        numeroSalasConstruibles = controlador.GetSalasConstruibles();
        ActualizarInfoSala();
        ComprobarBotonesAtrasSiguiente();
        controlCamara.enabled = false;
        // The advice face is only touched outside the tutorial; while in the tutorial it keeps
        // whatever state it already had.
        if (controlador.GetEsTutorial() == 0)
        {
            if (controlador.HayConsejosSalas())
            {
                ConsejoCara.SetActive(true);
            }
            else
            {
                ConsejoCara.SetActive(false);
            }
        }
        
    }
    /* COMENTARIO: Cerramos la ventana HUDCrearSala.
     */
    public void CerrarVentanaCrearSala()
    {
        // Resetting here means the next opening always starts at the first room.
        posicionActual = 0;
        HUDCrearSala.SetActive(false);
        controlCamara.enabled = true;
    }
    /* COMENTARIO: Al pulsar el boton siguiente (suceso del botón en el editor) se muestra la informacion de la sala de al lado del jugador.
    * 
    */
    public void SiguienteSala ()
    {
        posicionActual++;
        ActualizarInfoSala();
        ComprobarBotonesAtrasSiguiente();
    }
    /* COMENTARIO: Al pulsar el boton atras (suceso del botón en el editor) se muestra la informacion de la sala de al lado del jugador.
    */
    public void AtrasSala()
    {
        posicionActual--;
        ActualizarInfoSala();
        ComprobarBotonesAtrasSiguiente();
    }
    /* COMENTARIO: Al pulsar el boton CrearSala (suceso del botón en el editor) saltará un aviso por si el jugador quiere gastarse esa cantidad de dinero en construir
    * la sala o no. En caso de que el jugador no tenga suficiente dinero para construir la sala saldrá un mensaje de aviso indicando que el jugador
    * no tiene suficiente dinero para construir la sala.
    */
    public void AbrirPopUp()
    {
        // When the player can afford it, a confirmation is shown; otherwise the shop redirect is
        // offered.
        if (controlador.PuedeConstruirSala(posicionActual,sala))
        {
            // The popup is shared, so earlier listeners and coin images are cleared first; without
            // it one click on Accept would start several builds.
            ReiniciarPopUpAvisoPagar();
            PopUpAvisoPagar.SetActive(true);
            PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(true);
            PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Build";
            PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = controlador.GetNombreSala(posicionActual) + "?";
            // "#,##0" groups thousands with the current culture's separator, and any comma is then
            // turned into a dot: 1234567 becomes "1.234.567".
            PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = controlador.GetCosteConstruccion(posicionActual).ToString("#,##0").Replace(',', '.');
            // Added after the reset, so exactly one listener is attached per opening.
            PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(EmpezarConstruccionSala);
            
        }
        else
        {
            // Cleared before adding, for the same reason as the pay popup: repeated openings would
            // stack listeners.
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough money. Do you want to buy some money?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }
        
    }

    /* COMENTARIO: Deja el popup de pagar en su estado inicial: sin listeners en el botón de aceptar, sin imágenes de moneda y con el mensaje del coste visible
   */
    private void ReiniciarPopUpAvisoPagar()
    {
        PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(false);
        PopUpAvisoPagar.transform.Find("ImagenDiente").gameObject.SetActive(false);
        PopUpAvisoPagar.transform.Find("Mensaje3").gameObject.SetActive(true);
    }

    /* COMENTARIO: Al pulsar el botón de aceptar del aviso de no tener dinero, el jugador será llevado a la tienda directamente y se le abrirá el botin con todas las compras de dinero posibles.
    */
    private void LlevarATienda ()
    {
        PopUpAviso.SetActive(false);
        // The build window is closed first so the camera is re-enabled and the position reset
        // before the shop opens.
        CerrarVentanaCrearSala();
        vistaTienda.SalaTiendaPulsada(salaTienda);
        vistaTienda.BotinAbrirPanel(true);
    }
    /* COMENTARIO: Al pulsar el botón de aceptar del popup de pagar comenzará la construcción de la sala sobre la que estamos
    */
    private void EmpezarConstruccionSala()
    {
        // Hiding the popup first prevents a second click while the coroutine runs; the popup is
        // reset and its listener replaced on the next opening anyway.
        PopUpAvisoPagar.SetActive(false);
        // Runs as a coroutine on this MonoBehaviour, so disabling or destroying this object stops
        // the build request mid-way.
        StartCoroutine(controlador.EmpezarConstruccionSala(posicionActual, sala));
    }
    /* COMENTARIO: Cuando ha empezado la construccion de la sala sobre la que estabamos se ejecuta este metodo que cierra la ventana para volver
   * a la HUD Principal para ver lo que sucede.
   */
    public void EmpezadaConstruccion()
    {
        CerrarVentanaCrearSala();
        ConstruirSonido.Play();
        // Tutorial state 1 is the one where building a room advances the tutorial step.
        if (controlador.GetEsTutorial() == 1)
        {
            vistaTuto.ConstruccionRealizada();
        }
    }
    /* COMENTARIO: Para actualizar la Info de las salas se obtienen de la clase ControladorCrearSala todos los campos necesarios para mostrar
    * la informacion de la sala sobre la que estamos.
    * En el caso de que el jugador no tenga el nivel necesario para construir la sala ponemos en rojo los campos apropiados, cambiamos la imagen correspondiente
    * y se avisa al jugador mediante un mensaje del nivel de base minimo necesitará para construir la sala.
    */
    private void ActualizarInfoSala()
    {
        Nombre.text = controlador.GetNombreSala(posicionActual);
        DescripcionAvanzada.text = controlador.GetDescripcionAvanzadaSala(posicionActual);
        TiempoConstruccion.text = controlador.GetTiempoConstruccion(posicionActual);
        // The button label is refreshed even for locked rooms, so the cost stays visible while the
        // button is disabled.
        CrearSala.GetComponentInChildren<Text>().text = "Build: " + controlador.GetCosteConstruccion(posicionActual).ToString("#,##0").Replace(',', '.'); 
        if (controlador.TieneNivelNecesarioConstruirSala(posicionActual))
        {
            // The white-border sprite marks an unlocked room and the red-border one a locked room;
            // both folders are looked up under Resources.
            Foto.sprite = Resources.Load<Sprite>(PathSalasBlanco + controlador.GetTipoSala(posicionActual).ToString());
            NivelMinimo.gameObject.SetActive(false);
            Nombre.color = textoNormal;
            DescripcionAvanzada.color = textoNormal;
            HabilitarBotonCrearSala();
        }
        else
        {
            Foto.sprite = Resources.Load<Sprite>(PathSalasRojo + controlador.GetTipoSala(posicionActual).ToString());
            NivelMinimo.gameObject.SetActive(true);
            Nombre.color = textoNoMinimoNivel;
            DescripcionAvanzada.color = textoNoMinimoNivel;
            NivelMinimo.text = "Unlock at base level " + controlador.GetNivelMinimoConstruccion(posicionActual);
            DeshabilitarBotonCrearSala();
        }
        
        
    }
    /* COMENTARIO: Habilitamos el boton de CrearSala y ponemos el boton completamente visible junto con todos los datos de la sala junto al boton
    */
    private void HabilitarBotonCrearSala()
    {
        CrearSala.interactable = true;
        Color textoBotonCrearSala = CrearSala.GetComponent<Image>().color;
        // Only alpha changes; the editor's RGB is kept. Alpha 1 undoes the 0.3 that
        // DeshabilitarBotonCrearSala may have set for a previous room.
        CrearSala.GetComponent<Image>().color = new Color(textoBotonCrearSala.r, textoBotonCrearSala.g, textoBotonCrearSala.b, 1f);
        Color textoSalaCosteCrearSala = CosteCrearSala.color;
        CosteCrearSala.color = new Color(textoSalaCosteCrearSala.r, textoSalaCosteCrearSala.g, textoSalaCosteCrearSala.b, 1f);
        Color textoSalaFotoCrearSala = FotoDineroCrearSala.color;
        FotoDineroCrearSala.color = new Color(textoSalaFotoCrearSala.r, textoSalaFotoCrearSala.g, textoSalaFotoCrearSala.b, 1f);
        Color textoSalaTiempoConstruccion = TiempoConstruccion.color;
        TiempoConstruccion.color = new Color(textoSalaTiempoConstruccion.r, textoSalaTiempoConstruccion.g, textoSalaTiempoConstruccion.b, 1f);
        Color textoPanelNegroTiempo = PanelNegroTiempo.color;
        PanelNegroTiempo.color = new Color(textoPanelNegroTiempo.r, textoPanelNegroTiempo.g, textoPanelNegroTiempo.b, 1f);
        Color textoCronometro = Cronometro.color;
        Cronometro.color = new Color(textoCronometro.r, textoCronometro.g, textoCronometro.b, 1f);
    }
    /* COMENTARIO: Deshabilitamos el boton de CrearSala y ponemos el boton semi transparente junto con todos los datos de la sala junto al boton
    */
    private void DeshabilitarBotonCrearSala()
    {
        CrearSala.interactable = false;
        Color textoBotonCrearSala = CrearSala.GetComponent<Image>().color;
        // Alpha 0.3 dims the button and every cost and time element beside it; Habilitar must
        // restore the same set of elements.
        CrearSala.GetComponent<Image>().color = new Color(textoBotonCrearSala.r, textoBotonCrearSala.g, textoBotonCrearSala.b, 0.3f);
        Color textoSalaCosteCrearSala = CosteCrearSala.color;
        CosteCrearSala.color = new Color(textoSalaCosteCrearSala.r, textoSalaCosteCrearSala.g, textoSalaCosteCrearSala.b, 0.3f);
        Color textoSalaFotoCrearSala = FotoDineroCrearSala.color;
        FotoDineroCrearSala.color = new Color(textoSalaFotoCrearSala.r, textoSalaFotoCrearSala.g, textoSalaFotoCrearSala.b, 0.3f);
        Color textoSalaTiempoConstruccion = TiempoConstruccion.color;
        TiempoConstruccion.color = new Color(textoSalaTiempoConstruccion.r, textoSalaTiempoConstruccion.g, textoSalaTiempoConstruccion.b, 0.3f);
        Color textoPanelNegroTiempo = PanelNegroTiempo.color;
        PanelNegroTiempo.color = new Color(textoPanelNegroTiempo.r, textoPanelNegroTiempo.g, textoPanelNegroTiempo.b, 0.3f);
        Color textoCronometro = Cronometro.color;
        Cronometro.color = new Color(textoCronometro.r, textoCronometro.g, textoCronometro.b, 0.3f);
    }
    /* COMENTARIO: El boton de siguiente se oculta cuando estamos en la ultima sala construible y el de atras cuando estamos en la primera
    * (siendo el extremo izquierdo el 0).
    */
    private void ComprobarBotonesAtrasSiguiente()
    {
        // With no buildable rooms or on the last one, Next is hidden: for 3 rooms, index 2 gives 2
        // + 1 >= 3.
        if (posicionActual + 1 >= numeroSalasConstruibles)
        {
            Siguiente.SetActive(false);
        }
        else
        {
            Siguiente.SetActive(true);
        }
        // The check uses <= 0 rather than == 0, so any index below zero also hides Back.
        if (posicionActual <= 0)
        {
            Atras.SetActive(false);
        }
        else
        {
            Atras.SetActive(true);
        }
    }

    /* COMENTARIO: Este método muestra una explicacion con un consejo sobre la construccion de salas.
     * Se ejecuta en el OnClick de la cara del consejo del tutorial que le indicará al jugador que debe construir una sala.
     */
    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "Here you can pick the type of room that you want to build. Every room is diferrent so build carefully.";
    }
}
