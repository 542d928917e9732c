using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaSalaEntrenamientoOcio : MonoBehaviour, ITiempoObservador
{
    // UI Elements and game objects.
    public GameObject HUDSalaEntrenamientoOcio;
    public Text Nombre;
    public Text Descripcion;
    public Text Nivel;
    public Button MejorarSala;
    public GameObject TiempoMejora;
    public Text DineroMejorarSala;
    public GameObject DosLuchadores;
    public GameObject TresLuchadores;
    public GameObject CuatroLuchadores;
    public GameObject[] DosLuchadoresHijos;
    public GameObject[] TresLuchadoresHijos;
    public GameObject[] CuatroLuchadoresHijos;
    private static string PathLuchadoresSprites = "FightersSprites/";
    public GameObject HUDScrollView;
    public GameObject PopUpAviso;
    public VistaScrollView VistaScrollView;
    public VistaMejorarDestruirSala VistaMejDestrSala;
    public ControlCamara controlCamara;
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;

    // Controlador.
    private ControladorSalaEntrenamientoOcio controlador;

    // Variables.
    private int salaActual;
    private int capacidad;
    private int personas;



    // Use this for initialization
    void Start ()
    {
        // This view is passed twice to the controller, and is also added as a time observer so
        // that ActualizarTiempoObservador gets the timer ticks.
        this.controlador = new ControladorSalaEntrenamientoOcio(this, this);
        this.controlador.AñadirTiempoObservador(this);
    }

    /// <summary>
    /// Muestra la información de una sala.
    /// </summary>
    /// <param name="sala">Sala.</param>
    public void SalaEntrenamientoOcioPulsada(int sala)
    {
        this.salaActual = sala;
        // Número de personas máximo que se pueden colocar y personas actuales.
        this.controlador.MostrarCapacidadSala(salaActual);
        if (this.controlador.HayConsejosSalas()) { this.ConsejoCara.SetActive(true); } else { this.ConsejoCara.SetActive(false); }
    }

    /// <summary>
    /// Abre la ventana de la sala.
    /// </summary>
    public void AbrirVentanaSala()
    {
        this.HUDSalaEntrenamientoOcio.SetActive(true);
        // The camera is turned off while the window is open and turned back on in
        // CerrarVentanaSala, so the two must stay paired.
        this.controlCamara.enabled = false;
    }

    /// <summary>
    /// Muestra la información de la sala y de sus luchadores.
    /// </summary>
    /// <param name="numeroPersonas">Num. personas ahora mismo.</param>
    /// <param name="capacidadSala">Cap. actual.</param>
    public void MostrarSala(int numeroPersonas, int capacidadSala)
    {

        this.personas = numeroPersonas;
        this.capacidad = capacidadSala;

        // Información sala.
        Nombre.text = controlador.GetNombreSala(salaActual);
        Descripcion.text = controlador.GetDescripcionSala(salaActual);
        Nivel.text = "Lv " + controlador.GetNivelSala(salaActual);
        //El botón de mejorar cambia en función del estado de la sala.
        if (controlador.EstaSalaMaximoNivel(salaActual))
        {
            
            MejorarSala.gameObject.SetActive(false);
            TiempoMejora.SetActive(false);
        }
        else
        {
            MejorarSala.gameObject.SetActive(true);
            TiempoMejora.SetActive(true);
            // Formats with thousands grouping and then swaps commas for dots, so 1234567 becomes
            // "1.234.567"; this assumes the current culture uses a comma as the group separator.
            DineroMejorarSala.text = controlador.GetCosteMejorarSala(salaActual).ToString("#,##0").Replace(',', '.');
            TiempoMejora.GetComponentInChildren<Text>().text = controlador.GetTiempoMejora(salaActual);
        }
        // Only capacities 2, 3 and 4 have a layout; any other value shows no fighters and no empty
        // slots. Fighters fill slots 0 to personas-1 and empty slots fill the rest up to the
        // capacity, so personas above capacity, or above the child array length, would index past
        // the end of the array.
        switch (capacidadSala)
        {
            // Capacidad 2.
            case 2:
                this.DosLuchadores.SetActive(true);
                for (int i = 0; i < personas; i++)
                {
                    MostrarInfoLuchador(DosLuchadoresHijos[i], i);
                }
                // Every slot from personas up to capacity is reset to the empty look here, so a
                // fighter removed since the last refresh does not stay visible in its old slot.
                for (int i = personas; i < capacidad; i++)
                {
                    MostrarInfoHuecoSala(DosLuchadoresHijos[i]);
                }
                break;
            // Capacidad 3.
            case 3:
                this.TresLuchadores.SetActive(true);
                for (int i = 0; i < personas; i++)
                {
                    MostrarInfoLuchador(TresLuchadoresHijos[i], i);
                }
                for (int i = personas; i < capacidad; i++)
                {
                    MostrarInfoHuecoSala(TresLuchadoresHijos[i]);
                }
                break;
            // Capacidad 4.
            case 4:
                this.CuatroLuchadores.SetActive(true);
                for (int i = 0; i < personas; i++)
                {
                    MostrarInfoLuchador(CuatroLuchadoresHijos[i], i);
                }
                for (int i = personas; i < capacidad; i++)
                {
                    MostrarInfoHuecoSala(CuatroLuchadoresHijos[i]);
                }
                break;
        }
    }

    /// <summary>
    /// Actualiza la info de la sala.
    /// </summary>
    private void ActualizarInfoSala()
    {
        // Only the timers and stats of occupied slots are refreshed here; slot layout and empty
        // slots are set by MostrarSala, so capacity and personas must already hold the last values
        // it received.
        switch(capacidad)
        {
            // Capacidad 2.
            case 2:
                for (int i = 0; i < personas; i++)
                {
                    ActualizarInfoLuchador(DosLuchadoresHijos[i], i);
                }
                break;

            // Capacidad 3.
            case 3:
                for (int i = 0; i < personas; i++)
                {
                    ActualizarInfoLuchador(TresLuchadoresHijos[i], i);
                }
                break;

            // Capacidad 4.
            case 4:
                for (int i = 0; i < personas; i++)
                {
                    ActualizarInfoLuchador(CuatroLuchadoresHijos[i], i);
                }
                break;
        }
    }
 
    /// <summary>
    /// Muestra por primera vez la info del luchador.
    /// </summary>
    /// <param name="luchador">Luchador.</param>
    private void MostrarInfoLuchador(GameObject luchador, int idRecompensa)
    {
        luchador.transform.Find("Vacio").gameObject.SetActive(false);
        GameObject infoluchador = luchador.transform.Find("Luchador").gameObject;
        infoluchador.SetActive(true);
        // All four quality badges are hidden first so that a slot reused for a fighter of another
        // quality shows only one badge.
        infoluchador.transform.Find("CalidadBronce").gameObject.SetActive(false);
        infoluchador.transform.Find("CalidadPlata").gameObject.SetActive(false);
        infoluchador.transform.Find("CalidadOro").gameObject.SetActive(false);
        infoluchador.transform.Find("CalidadPlatino").gameObject.SetActive(false);

        // Muestra la estadística y el tiempo restante.
        ActualizarInfoLuchador(luchador, idRecompensa);

        // Muestra la calidad del luchador.
        switch (this.controlador.GetCalidadLuchador(salaActual, idRecompensa))
        {
            // Quality 0 to 3 maps to bronze, silver, gold and platinum; any other value leaves
            // every badge hidden.
            case 0:
                infoluchador.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;

            case 1:
                infoluchador.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;

            case 2:
                infoluchador.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;

            case 3:
                infoluchador.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }

        // Nombre.
        infoluchador.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(salaActual, idRecompensa);
        // Nivel.
        infoluchador.transform.Find("Nivel").GetComponentInChildren<Text>().text = this.controlador.GetNivelActualLuchador(salaActual, idRecompensa).ToString();
        // Foto.
        infoluchador.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(salaActual, idRecompensa));
        // TipoEstadística.
        infoluchador.transform.Find("TipoEstadistica").GetComponent<Text>().text = controlador.GetTipoEstadisticaLuchador(salaActual);
        // Quitar luchador.
        infoluchador.transform.Find("QuitarLuchador").GetComponent<Button>().onClick.RemoveAllListeners();
        infoluchador.transform.Find("QuitarLuchador").GetComponent<Button>().onClick.AddListener(() => { AbrirPopUpAvisoLuchador(idRecompensa); });
    }

    /// <summary>
    /// Actualiza la información de los luchadores de la sala.
    /// </summary>
    /// <param name="luchador">Luchador que queremos actualizar.</param>
    /// <param name="idRecompensa">Id de la recompensa.</param>
    private void ActualizarInfoLuchador(GameObject luchador, int idRecompensa)
    {
        // Si es sala de ocio:
        if(controlador.GetTipoSala(salaActual) == TipoSala.Ocio)
        {
            GameObject infoluchador = luchador.transform.Find("Luchador").gameObject;
            // Bonificaciones.
            int bonificaciones = controlador.GetBonificacionesPeleasLuchador(salaActual, idRecompensa);
            infoluchador.transform.Find("Estadistica").GetComponent<Text>().text = bonificaciones.ToString() + " / 10";
            // Miramos si está al máximo de bonificaciones. Si no lo está, miramos el tiempo restante.
            if (bonificaciones == 10)
            {
                infoluchador.transform.Find("Tiempo").GetComponent<Text>().text = "Max.";
            }
            else
            {
                // Tiempo restante ganar 1 bonificación.
                infoluchador.transform.Find("Tiempo").GetComponent<Text>().text = this.controlador.GetTiempoRestanteRecompensa(salaActual, idRecompensa);
            }
        }
        // Si es cualquier otra sala:
        else
        {
            GameObject infoluchador = luchador.transform.Find("Luchador").gameObject;
            // Estadistica.
            int estadistica = this.controlador.GetValorEstadisticaActualLuchador(salaActual, idRecompensa);
            int estadisticaMaxActual = this.controlador.GetValorMaximoEstadisticaNivelLuchador(salaActual, idRecompensa);
            infoluchador.transform.Find("Estadistica").GetComponent<Text>().text = estadistica.ToString() + " / " + estadisticaMaxActual.ToString();
            // Miramos si está al máximo de la estadística. Si no lo está, miramos el tiempo restante.
            if (estadistica == estadisticaMaxActual)
            {
                infoluchador.transform.Find("Tiempo").GetComponent<Text>().text = "Max.";
            }
            else
            {
                // Tiempo restante.
                infoluchador.transform.Find("Tiempo").GetComponent<Text>().text = this.controlador.GetTiempoRestanteRecompensa(salaActual, idRecompensa);
            }
        }
    }

    /// <summary>
    /// Muestra por primera vez la info de un hueco de sala.
    /// </summary>
    /// <param name="hueco">Hueco.</param>
    private void MostrarInfoHuecoSala(GameObject hueco)
    {
        hueco.transform.Find("Luchador").gameObject.SetActive(false);
        GameObject infohueco = hueco.transform.Find("Vacio").gameObject;
        infohueco.SetActive(true);
        infohueco.transform.Find("InfoVacio").GetComponent<Text>().text = "Empty";
        infohueco.transform.Find("AñadirLuchador").GetComponent<Button>().onClick.RemoveAllListeners();
        // Cleared before adding for the same reason as the fighter slots: the same slot object is
        // redrawn many times.
        infohueco.transform.Find("AñadirLuchador").GetComponent<Button>().onClick.AddListener(AñadirLuchadorEntrenamiento);
    }

    /// <summary>
    /// Función que muestra la lista de luchadores disponibles para añadir a un entrenamiento. (Botón).
    /// </summary>
    public void AñadirLuchadorEntrenamiento()
    {
        this.HUDSalaEntrenamientoOcio.SetActive(false);
        this.HUDScrollView.SetActive(true);
        // This listener is added every time the list opens and is taken off in
        // CerrarListaLuchadoresDisponibles; if the list closed some other way, the next open would
        // stack a second copy.
        this.VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaLuchadoresDisponibles);
        switch (controlador.GetTipoSala(salaActual))
        {
            // Sala cardio:
            case TipoSala.Cardio:
                this.VistaScrollView.MostrarLuchadoresSala(salaActual, Estado.Cardio);
                break;
            // Sala resistencia:
            case TipoSala.Resistencia:
                this.VistaScrollView.MostrarLuchadoresSala(salaActual, Estado.Resistencia);
                break;
            // Sala meditacion:
            case TipoSala.Meditacion:
                this.VistaScrollView.MostrarLuchadoresSala(salaActual, Estado.Meditacion);
                break;
            // Sala pesas:
            case TipoSala.Pesas:
                this.VistaScrollView.MostrarLuchadoresSala(salaActual, Estado.Pesas);
                break;
                // Sala ocio:
            case TipoSala.Ocio:
                this.VistaScrollView.MostrarLuchadoresSala(salaActual, Estado.Ocio);
                break;

        }
    }

    /// <summary>
    /// Elimina a un luchador de entrenamiento. (Botón).
    /// </summary>
    /// <param name="idRecompensa">Id recompensa.</param>
    private void EliminarLuchadorEntrenamiento(int idRecompensa)
    {
        // Removal runs as a coroutine on this MonoBehaviour and stops if the object is disabled or
        // destroyed before it finishes.
        StartCoroutine(this.controlador.EliminarLuchadorEntrenamiento(salaActual, idRecompensa));
    }

    /// <summary>
    /// Función. Luchador eliminado del entrenamiento. Desactiva el aviso y actualiza la sala.
    /// </summary>
    public void EliminadoLuchadorEntrenamiento()
    {
        // Desactiva pantalla aviso.
        this.PopUpAviso.SetActive(false);

        // Actualiza luchadores.
        controlador.MostrarCapacidadSala(salaActual);
    }

    /// <summary>
    /// Abre popup aviso que da la opción de cancelar acción de sacar luchador de entrenamiento.
    /// </summary>
    /// <param name="idRecompensa">Id recompensa.</param>
    public void AbrirPopUpAvisoLuchador(int idRecompensa)
    {
        // Old listeners are cleared first so that Accept removes only the fighter picked this time
        // and not fighters picked earlier.
        this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        this.PopUpAviso.SetActive(true);
        this.PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure you want to remove " + controlador.GetNombreLuchador(salaActual, idRecompensa) + " from the training room?";
        // The lambda captures this slot's idRecompensa, so Accept acts on the fighter whose remove
        // button opened the popup.
        this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => { EliminarLuchadorEntrenamiento(idRecompensa); });
    }

    /// <summary>
    /// Función, popup destruir sala.
    /// </summary>
    public void AbrirPopUpDestruirSala()
    {
        // The second argument, 0, is passed as it stands to the shared upgrade/destroy view.
        this.VistaMejDestrSala.AbrirPopUpDestruirSala(salaActual, 0);
    }

    /// <summary>
    /// Función, popup mejorar sala.
    /// </summary>
    public void AbrirPopUpMejorarSala()
    {
        this.VistaMejDestrSala.AbrirPopUpMejorarSala(salaActual, 0, controlador.GetCosteMejorarSala(salaActual));
    }

    /// <summary>
    /// Función. Cierra y resetea los valores de las cosas de la ventana.
    /// </summary>
    public void CerrarVentanaSala()
    {
        // Every layout is hidden on close because MostrarSala only turns on the layout for the
        // current capacity and never turns off the others.
        this.DosLuchadores.SetActive(false);
        this.TresLuchadores.SetActive(false);
        this.CuatroLuchadores.SetActive(false);
        this.HUDSalaEntrenamientoOcio.SetActive(false);
        this.controlCamara.enabled = true;
    }

    /// <summary>
    /// Cierra la lista de luchadores.
    /// </summary>
    public void CerrarListaLuchadoresDisponibles()
    {
        HUDScrollView.SetActive(false);
        this.VistaScrollView.EliminarObjetosScroll();
        this.VistaScrollView.GetBotonVolver().onClick.RemoveListener(CerrarListaLuchadoresDisponibles);

        // Actualiza luchadores.
        controlador.MostrarCapacidadSala(salaActual);

        HUDSalaEntrenamientoOcio.SetActive(true);

    }

    /// <summary>
    /// Actualiza la info de la sala si la ventana está abierta.
    /// </summary>
    public void ActualizarTiempoObservador()
    {
        // Called by the time observer on every tick; the stats and timers are only refreshed while
        // the room window is open, because capacidad and personas only describe the room last
        // shown.
        if (this.HUDSalaEntrenamientoOcio.gameObject.activeSelf)
        {
            ActualizarInfoSala();
        }
    }

    /// <summary>
    /// Shows the tip text for the type of the current room; any other room type keeps the text
    /// already on the panel.
    /// </summary>
    public void AbrirPanelConsejoSala()
    {
        this.ConsejoSala.SetActive(true);
        switch (controlador.GetTipoSala(salaActual))
        {
            case TipoSala.Pesas:
                ConsejoSala.GetComponentInChildren<Text>().text = "Fighters can be placed in this room to upgrade their strength.";
                break;
            case TipoSala.Cardio:
                ConsejoSala.GetComponentInChildren<Text>().text = "Fighters can be placed in this room to upgrade their agility.";
                break;
            case TipoSala.Meditacion:
                ConsejoSala.GetComponentInChildren<Text>().text = "Fighters can be placed in this room to upgrade their technique.";
                break;
            case TipoSala.Resistencia:
                ConsejoSala.GetComponentInChildren<Text>().text = "Fighters can be placed in this room to upgrade their defense.";
                break;
            case TipoSala.Ocio:
                ConsejoSala.GetComponentInChildren<Text>().text = "When fighters spend time in this room they get an experience bonus in their next fights.";
                break;
        }
    }
}
