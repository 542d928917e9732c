using System;
using UnityEngine;
using UnityEngine.UI;

// Clase responsable de la Vista de la Sala del Trono
[System.Serializable]
public class VistaSalaTrono : MonoBehaviour, ITiempoObservador, IRefugioObservador
{
    public GameObject HUDTrono, HUDScrollView;
    public Text Nivel;                                                                                  // Variable del nivel de la sala
    public GameObject[] EquipoTrono;                                                                    // Variable del equipo del trono
    public GameObject EmpezarMejora, MejorandoSala;                                                     // Variables del botón para iniciar la mejora de la secret base y el objeto con texto que avisa de que se está mejorando.
    public Text TiempoMejora, DineroMejorarSala, Tiempo, Dientes;                                       // Variables del tiempo de mejora y el precio de mejora de la secret base, la cantidad de dientes que se obtendrán y el tiempo para completar la mejora.   
    public GameObject PopUpAviso, PopUpAvisoPagar;                                                      // Variable del POP-UP para no poder construir o mejorar una sala.
    public VistaMejorarDestruirSala VistaMejDestrSala;                                                  // Variable de la clase VistaMejorarDestruirSala.
    public VistaTiempoConstruirMejorarSala VistaTiempoConstrMejSala;                                    // Variable de la clase VistaTiempoConstruirMejorarSala.
    public VistaScrollView VistaScrollView;                                                                // Variable de la clase VistaScrollView.
    public VistaCompetitivo VistaCompetitiv;                                                            // Variable de la clase VistaCompetitivo.
    public VistaAvatar VistaAvatr;                                                                      // Variable de la clase VistaAvatar.
    public ControlCamara controlCamara;                                                                 // Variable de la clase Control de cámara.
    private ControladorSalaTrono controlador;
    private int salaActual;                                                                             // Variable donde se almacena en que sala nos encontramos.   
    private int dientes;                                                                                // Variable de los dientes que se obtendrán mediante el tiempo que queda o mediante el precio de mejora.
    public GameObject ConsejoSala, ConsejoCara;

    private static string PathLuchadoresSprites = "FightersSprites/";                                  // Variable del path de los sprites de los luchadores.

    // Use this for initialization
    private void Start()
    {
        // The controller receives this view twice, and this view also registers itself as the time
        // and hideout observer. These updates only reach the screen after Start has run.
        controlador = new ControladorSalaTrono(this,this);
        controlador.AñadirTiempoObservador(this);
        controlador.AñadirObservadorRefugio(this);
    }

    // Método que se comunica con la Vista de la Secret Base para pasar el nivel de la sala.
    public void SalaTronoPulsada(int sala)
    {
        salaActual = sala;                                                                              // Almacenamos la sala en la que se ha pulsado.
        HUDTrono.SetActive(true);
        ActualizarInfoSala();
        // Camera control is switched off while the throne HUD is open so drags on the HUD do not
        // move the camera. CerrarHUDTrono switches it back on.
        controlCamara.enabled = false;
        if(controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        }else
        {
            ConsejoCara.SetActive(false);
        }
    }
    // Método que se encarga de actualizar la información de todos los campos de la Sala seleccionada, tanto los luchadores(información, foto, nombre, nivel...) como el botón de empezar una mejora (precio y tiempo)...
    public void ActualizarInfoSala()
    {
        this.Nivel.text = "Lv " + controlador.GetNivelSala(salaActual);                                 // Mostramos el nivel de la sala al usuario.
        ActualizarInfoLuchador(EquipoTrono[0], 0);
        ActualizarInfoLuchador(EquipoTrono[1], 1);
        ActualizarInfoLuchador(EquipoTrono[2], 2);
        // At maximum level both the upgrade button and the "upgrading" notice are hidden.
        // Otherwise exactly one of the two is shown, depending on whether an upgrade is running.
        if (controlador.EstaSalaMaximoNivel(salaActual))                                                // Comprobamos si la sala está en su máximo nivel.
        {
            EmpezarMejora.SetActive(false);
            MejorandoSala.SetActive(false);
        }
        else                                                                                            // La sala no está en su máximo nivel.
        {
            if (!controlador.GetEstaSiendoMejorada(salaActual))                                         // Comprobamos si la sala se está mejorando
            {
                EmpezarMejora.SetActive(true);
                MejorandoSala.SetActive(false);
                // Cost and time text are only refreshed when the upgrade button is visible. While
                // an upgrade runs, the countdown and teeth values come from the timer observer.
                DineroMejorarSala.text = controlador.GetCosteMejorarSala(salaActual).ToString();        // Cargamos el coste de upgrade de la sala.
                TiempoMejora.text = controlador.GetTiempoMejora(salaActual);                            // Cargamos el tiempo de upgrade de la sala
            }
            else                                                                                        // La sala está siendo mejorada en estos momentos
            {
                EmpezarMejora.SetActive(false);
                MejorandoSala.SetActive(true);
            }
        }
    }
    // Método que se encargar del actualizar todos los luchadores en el equipo del trono.
    private void ActualizarInfoLuchador(GameObject obj, int posicion)
    {
        // All four quality badges are hidden first because this runs again on the same slot after
        // swaps. A quality outside 0 to 3 leaves every badge hidden.
        obj.transform.Find("CalidadBronce").gameObject.SetActive(false);
        obj.transform.Find("CalidadPlata").gameObject.SetActive(false);
        obj.transform.Find("CalidadOro").gameObject.SetActive(false);
        obj.transform.Find("CalidadPlatino").gameObject.SetActive(false);
        obj.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(posicion);
        // The sprite is loaded from a Resources folder by path, FightersSprites/ plus the
        // controller's image path. If no sprite is found, the photo gets a null sprite.
        obj.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(posicion));
        obj.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(posicion).ToString();
        // Quality values map 0 to bronze, 1 to silver, 2 to gold and 3 to platinum.
        switch (controlador.GetCalidadLuchador(posicion))
        {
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
    }

    // Método que se llama desde el botón de un luchador del equipo de la sala del Trono seleccionado, para mostrar la lista de luchadores.
    public void SeleccionarLuchadorTrono(int posicion)
    {
        HUDTrono.SetActive(false);
        HUDScrollView.SetActive(true);
        // The close listener is added each time the list opens and removed in
        // CerrarListaLuchadoresTrono. Opening the list again without closing it stacks a second
        // copy of the same listener.
        VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaLuchadoresTrono);
        VistaScrollView.MostrarLuchadoresTrono(posicion, controlador.GetEquipoTronoACambiar());
    }

    // Método que se llama cuando se cierrar la lista de luchadores del Trono
    public void CerrarListaLuchadoresTrono()
    {
        HUDScrollView.SetActive(false);
        VistaScrollView.EliminarObjetosScroll();
        // The listener is removed so the back button does not keep calling this view once another
        // screen reuses the shared scroll view.
        VistaScrollView.GetBotonVolver().onClick.RemoveListener(CerrarListaLuchadoresTrono);
        HUDTrono.SetActive(true);
    }

    // Método que se comunica con la Vista de los bóxeos para actualizar el equipo del trono
    public void LuchadorEquipoTronoSeleccionado(int luchador, int posicion)
    {
        controlador.CambiarLuchadorEquipoTrono(luchador, posicion);
        // Only the changed slot is redrawn. The other slots keep whatever they showed before.
        ActualizarInfoLuchador(EquipoTrono[posicion], posicion);
    }

    // Método que se encarga de intercambiar los luchadores del trono mediante el botón que forman las flechas que se encuentran en el HUD del trono.
    public void IntercambiarLuchadoresFlecha(int flecha)
    {
        // Arrow 0 swaps the fighters in slots 0 and 1; any other value swaps slots 0 and 2. Slots
        // 1 and 2 are never swapped directly.
        int luchadorCambio1=0, luchadorCambio2=0;
        if (flecha == 0)
        {
            // Both IDs are read before either write. Reading after the first
            // CambiarLuchadorEquipoTrono call would return the new occupant and put the same
            // fighter in both slots.
            luchadorCambio1 = controlador.GetIDLuchadorTrono(0);
            luchadorCambio2 = controlador.GetIDLuchadorTrono(1);
            controlador.CambiarLuchadorEquipoTrono(luchadorCambio1, 1);
            controlador.CambiarLuchadorEquipoTrono(luchadorCambio2, 0);
            ActualizarInfoLuchador(EquipoTrono[0], 0);
            ActualizarInfoLuchador(EquipoTrono[1], 1);
        }
        else
        {
            luchadorCambio1 = controlador.GetIDLuchadorTrono(0);
            luchadorCambio2 = controlador.GetIDLuchadorTrono(2);
            controlador.CambiarLuchadorEquipoTrono(luchadorCambio1, 2);
            controlador.CambiarLuchadorEquipoTrono(luchadorCambio2, 0);
            ActualizarInfoLuchador(EquipoTrono[0], 0);
            ActualizarInfoLuchador(EquipoTrono[2], 2);
        }
    }

    // Método que se encarga de actualizar la información del tiempo de la mejora cada segundo
    private void ActualizarTiempoConstruccionMejoraSala()
    {
        Tiempo.text = controlador.GetTiempoActualMejoraSala(salaActual);                                                     // Actualizamos la variable del tiempo que queda de construcción.
        dientes = controlador.GetDientesPorTiempo(salaActual);
        // The "#,##0" format groups thousands with the current culture's separator, and every
        // comma is then replaced by a dot. Under a culture that groups with commas, 1234567 is
        // shown as "1.234.567".
        Dientes.text = dientes.ToString("#,##0").Replace(',', '.');                                                         // Mandamos a la Vista los dientes a ganar.
    }

    // Método que se llama desde el botón con el texto "Upgrade" cuando se quiere mejorar un secret base
    public void AbrirPopUpMejorarSala()
    {
        // The 3 passed here is a fixed argument of AbrirPopUpMejorarSala. The cost is read again
        // at the moment the popup opens.
        VistaMejDestrSala.AbrirPopUpMejorarSala(salaActual, 3, controlador.GetCosteMejorarSala(salaActual));            // Llamamos al método "AbrirPopUpMejorarSala" de la clase "VistaMejorarDestruirSala"
    }

    // Método que se llama desde el botón del trono para cambiar el equipo del trono en GameSparks
    public void CambiarEquipoTronoGameSparks()
    {
        // The true argument is passed through to the controller's coroutine unchanged. The
        // coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(controlador.CambiarEquipoTronoGameSparks(true));                                                     // Llamamos a la corrutina del controlador para que se encargue de mandarlo a GameSparks
    }

    // Método que se llama desde el botón COMPETITIVE que se encuentra en el HUD del trono
    public void CargarCompetitivo()
    {
        StartCoroutine(controlador.CargarCompetitivo());                                                                    // Llamamos a la corrutina para cargar la competición
    }

    // Método que abre el HUD del competitivo
    public void AbrirHUDCompetitivo()
    {
        // The throne HUD is hidden before the competitive HUD opens, so only one of the two is
        // shown at a time.
        HUDTrono.SetActive(false);
        VistaCompetitiv.AbrirHUDCompetitivo();
    }

    // Método que se llama desde el botón de cierre del trono
    public void CerrarHUDTrono()
    {
        HUDTrono.SetActive(false);
        controlCamara.enabled = true;
    }

    /// <summary>
    /// LOS MÉTODOS QUE VIENEN A CONTINUACIÓN SON LOS IMPLEMENTADOS POR LA "INTERFAZ OBSERVADOR".
    /// </summary>

    /// <summary>
    /// ESTA INTERFAZ DE PATRÓN OBSERVADOR SE ENCARGA DE LA ACTUALIZACIÓN DEL CONTADOR
    /// </summary>
    // Método que se encarga de mostrar los cambios reflejados tanto en el controlador como en el modelo de la clase
    // Este método es el implementado por la interfaz ITiempoObservador      
    public void ActualizarTiempoObservador()
    {
        // Each tick is ignored unless the throne HUD is open and the selected room is being
        // upgraded. This avoids updating text that is hidden or stale.
        if (HUDTrono.activeSelf && controlador.GetEstaSiendoMejorada(salaActual))                                                // Actualizar tiempo de construcción
        {
            VistaTiempoConstrMejSala.ActualizarDientesTrono(salaActual);
            ActualizarTiempoConstruccionMejoraSala();
        }
    }
    /// <summary>
    /// ESTA INTERFAZ DE PATRÓN OBSERVADOR SE ENCARGA DE LA ACTUALIZACIÓN DE LA SECRET BASE
    /// </summary>
    // Método que se encarga de mostrar los cambios reflejados tanto en el controlador como en el modelo de la clase
    // Este método es el implementado por la interfaz IRefugioObservador  
    public void ActualizarRefugioObservador(int sala,bool actualizarCabezasLuchadores)
    {
        // Only updates for the room on screen are applied, and only when the update is not limited
        // to fighter heads. Updates for any other room leave this HUD untouched.
        if (HUDTrono.activeSelf && salaActual == sala && !actualizarCabezasLuchadores)                                           // Si la clase está activa y la sala que ha mandado la actualización es mi sala activa actualizo
        {
            // Any open warning popups are closed before the room info is redrawn, so they do not
            // linger after the room's state changes.
            if (PopUpAvisoPagar.activeSelf)                                                                 // Desactivamos el Pop-Up de mejora de sala.  
            {
                PopUpAvisoPagar.SetActive(false);
            }
            if (PopUpAviso.activeSelf)                                                                      // Desactivamos el Pop-Up de mejora de sala.  
            {
                PopUpAviso.SetActive(false);
            }        
            // The player level is refreshed because a finished room change can alter it.
            VistaAvatr.ActualizarNivelUsuario();                                                            // Actualizamos el nivel del jugador.
            ActualizarInfoSala();
        }
    }

    // Método que se llama desde botón I
    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        // The tip text is written every time the panel opens, which replaces whatever text the
        // child already had.
        ConsejoSala.GetComponentInChildren<Text>().text = "Here you can play the competitive mode and select the team that will represent you against other contenders. Here you can also upgrade your secret base level.";
    }
}
