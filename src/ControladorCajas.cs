/// <summary>
/// Drives the reward-box screen. It reads the player's box slots from JugadorManager, gets each
/// box's state and remaining time from TiempoManager, and runs the coroutines that start, speed up,
/// finish and open boxes. State-changing coroutines send a start message to the GameSparks
/// observers before their saves and a finished message after them. Each waits for one model
/// coroutine at a time on the host MonoBehaviour, and most then ask the view to redraw the boxes.
/// Opening a box draws three prizes, saves each through the matching model and shows it in reward
/// slot 0, 1 or 2. The rest are lookups of fighters, items and moves for the view, plus
/// registration of time observers.
/// </summary>
[System.Serializable]
public class ControladorCajas 
{
    /// <summary>
    /// View this controller calls back into after a change, to redraw the boxes, show drawn prizes
    /// or report whether the ad video is loaded.
    /// </summary>
    private readonly VistaCajas vista;

    private readonly JugadorManager modeloJugador;
    private readonly GameSparksManager modeloGameSparks;
    private readonly TiempoManager modeloTiempo;
    private readonly RefugioManager modeloRefugio;
    private readonly MonedaManager modeloMoneda;
    private readonly UnityAdsManager modeloUnityAds;
    private readonly LuchadoresManager modeloLuchadores;

    /// <summary>
    /// Host for every coroutine started here; it is also passed to the model coroutines so they can
    /// start their own. Unity stops these coroutines if this object is destroyed or deactivated,
    /// which would cut a save sequence short.
    /// </summary>
    private UnityEngine.MonoBehaviour mono;
 

    /// <summary>
    /// Minutes taken off a box's remaining time each time ActualizarReducirTiempoFinalCaja runs; it
    /// is turned into a 30-minute TimeSpan there.
    /// </summary>
    private const int MinutosReducirCajaRecompensa = 30;

    public ControladorCajas(VistaCajas vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;
        this.mono = mono;
        // All models are fetched once through GetInstancia, so this controller works on the same
        // shared instances as the other controllers.
        modeloJugador = JugadorManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloUnityAds = UnityAdsManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
    }

    public int GetCajaNuevaAviso()
    {
        return modeloJugador.GetCajaNuevaAviso();
    }

    public System.Collections.IEnumerator SetCajaNuevaAviso()
    {
        // The two notifications bracket the save, so observers can tell when the reset of the
        // new-box notice has finished.
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.CajaNuevaAviso);
        // Writes 0 to the player's new-box notice; the finished notification is sent only after
        // that coroutine completes, because yield return on StartCoroutine waits for it.
        yield return mono.StartCoroutine(modeloJugador.SetCajaNuevaAviso(0, mono));
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.CajaNuevaAvisoTerminado);
    }

    public int GetIDCaja(int posicion)
    {
        // Returns the box id stored in the given slot, not the slot itself; GetIDCajaAbriendose
        // treats -1 as a slot to skip. An index past the array throws IndexOutOfRangeException.
        return modeloJugador.GetCajasActuales()[posicion];
    }

    public int GetAbriendoCaja(int posicionCajas)
    {
        // This getter and the two below re-read the slot array and fetch the reward data
        // dictionary for that box id on every call; a missing key makes the indexer throw
        // KeyNotFoundException.
        int[] idCajas = modeloJugador.GetCajasActuales();
        System.Collections.Generic.Dictionary<string, int> infoRecompensa = modeloTiempo.GetDatosRecompensa(
            idCajas[posicionCajas]);
        // GetIDCajaAbriendose compares this value with 1 to find the box being opened.
        return infoRecompensa["AbriendoCaja"];
    }

    public int GetCalidadCaja(int posicionCajas)
    {
        int[] idCajas = modeloJugador.GetCajasActuales();
        System.Collections.Generic.Dictionary<string, int> infoRecompensa = modeloTiempo.GetDatosRecompensa(
            idCajas[posicionCajas]);
        return infoRecompensa["CalidadCaja"];
    }

    public int GetCajaTerminada(int posicionCajas)
    {
        int[] idCajas = modeloJugador.GetCajasActuales();
        System.Collections.Generic.Dictionary<string, int> infoRecompensa = modeloTiempo.GetDatosRecompensa(
            idCajas[posicionCajas]);
        return infoRecompensa["CajaTerminada"];
    }

    public int GetAbriendoAlgunaCaja()
    {
        // Player-wide opening flag, set to 1 by EmpezarAbrirCaja and back to 0 by AbrirCaja.
        return modeloJugador.GetAbriendoCaja();
    }

    public string GetTiempoCaja(int posicionCajas)
    {
        // Builds a compact label from the remaining time and skips every zero component. For
        // example, 1 day, 2 hours, 0 minutes and 30 seconds gives "1d 2h 30s". Exactly 3 minutes
        // gives "3m " with a trailing space, and a zero span gives an empty string.
        System.TimeSpan tiempoRestante = GetTiempoRecompensa(posicionCajas);
        string tiempo = string.Empty;
        if (tiempoRestante.Days != 0)
        {
            tiempo += tiempoRestante.Days.ToString() + "d ";
        }
        if (tiempoRestante.Hours != 0)
        {
            tiempo += tiempoRestante.Hours.ToString() + "h ";
        }
        if (tiempoRestante.Minutes != 0)
        {
            tiempo += tiempoRestante.Minutes.ToString() + "m ";
        }
        if (tiempoRestante.Seconds != 0)
        {
            tiempo += tiempoRestante.Seconds.ToString() + "s";
        }
        return tiempo;
    }

    private System.TimeSpan GetTiempoRecompensa(int posicionCajas)
    {
        int[] idCajas = modeloJugador.GetCajasActuales();
        // Remaining time is looked up by box id, not by slot, so the slot is resolved through the
        // current slot array first.
        System.TimeSpan tiempoRestante = modeloTiempo.GetTiempoRestanteRecompensa(idCajas[posicionCajas]);
        return tiempoRestante;
    }

    public System.Collections.IEnumerator EmpezarAbrirCaja(int posicionCajas)
    {
        int[] cajas = modeloJugador.GetCajasActuales();
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);
        // Marks the box itself as opening (1) in the time model first, then sets the player-wide
        // flag that GetAbriendoAlgunaCaja reads; each step finishes before the next starts.
        yield return mono.StartCoroutine(modeloTiempo.CambiarAbriendoCaja(cajas[posicionCajas], 1, mono));
        yield return mono.StartCoroutine(modeloJugador.SetAbriendoCaja(1, mono));
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaTerminada);
        // The redraw happens only after both saves and the finished notification.
        vista.MostrarCajasCorrespondientes();
    }

    public System.Collections.IEnumerator TerminarTiempoCaja(int posicionCajas, int dientes)
    {
        int[] cajas = modeloJugador.GetCajasActuales();
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);
        // Finishing early removes the box's pending notification, marks the box finished (1), then
        // takes the teeth, strictly one step after another.
        yield return mono.StartCoroutine(modeloGameSparks.BorrarNotificacion(cajas[posicionCajas], mono));
        yield return mono.StartCoroutine(modeloTiempo.CambiarCajaTerminada(cajas[posicionCajas], 1, mono));
        // The amount charged is the dientes argument as given. This method does not check the
        // balance itself; PuedeAcabarTiempoCaja is the query for that.
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDientes(dientes, mono));

        AnaliticasManager.GetInstancia().PagoGemas(3); //Analytics
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaTerminada);
        vista.MostrarCajasCorrespondientes();
    }

    public int GetDientesPorTiempo(int posicionCajas)
    {
        int[] cajas = modeloJugador.GetCajasActuales();
        System.TimeSpan tiempoRestante = modeloTiempo.GetTiempoRestanteRecompensa(cajas[posicionCajas]);
        // Passes TotalMinutes, which keeps the fractional part, so 90 seconds left is 1.5 minutes.
        // The price in teeth comes from MonedaManager.GetCantidadDientesTiempo.
        return modeloMoneda.GetCantidadDientesTiempo(tiempoRestante.TotalMinutes);
    }

    public bool PuedeAcabarTiempoCaja(int dientes)
    {
        // Only queries the money model; nothing is spent here.
        return modeloMoneda.PuedeComprarObjetoConDientes(dientes);
    }

    public System.Collections.IEnumerator EsperarTerminarCargarVideo()
    {
        // Waits one frame before asking whether the ad video has loaded, then passes that answer
        // to the view.
        yield return null;
        vista.VerAnuncioReducirTiempo(modeloUnityAds.VideoCargado()); //Lo mandamos a la vista porque necesita saber si ha cargado el vídeo ya o no
    }

    //******** ÍCONOS VER VÍDEOS YA DISPONIBLES ********/

    public int GetIDCajaAbriendose()
    {
        // Scans every slot and returns the id of a box whose AbriendoCaja value is 1, or -1 if
        // there is none. The result is a box id, not a slot position.
        int[] cajas = modeloJugador.GetCajasActuales();
        int posicionCaja = -1;
        for (int i = 0; i < cajas.Length; i++)
        {
            // The -1 test comes first, so short-circuit && keeps empty slots from reaching
            // GetAbriendoCaja and its dictionary lookup.
            if (GetIDCaja(i) != -1 && GetAbriendoCaja(i)==1)
            {
                // Later slots overwrite earlier matches, so with several opening boxes the last
                // one wins. For example, ids {4, -1, 9} with boxes 4 and 9 both opening return 9.
                posicionCaja = GetIDCaja(i);
            }
        }
        return posicionCaja;
    }

    public void EmpezarVerVideoRecompensa(int idRecompensa, bool videoCargado)
    {
        // The reduce-time flag and the box id are stored on the ads model before any ad is shown.
        modeloUnityAds.SetReducirTiempoRecompensa(true);
        modeloUnityAds.SetIdRecompensa(idRecompensa);
        // A loaded video shows the rewarded ad; otherwise an interstitial is shown instead.
        if (videoCargado)
        {
            modeloUnityAds.MostrarRecompensa();
        }
        else
        {
            modeloUnityAds.MostrarInterstitial();
        }
    }

    public bool GetVideoVistoRecompensa()
    {
        return modeloUnityAds.GetVideoVisto();
    }

    public bool GetVideoCerradoRecompensa()
    {
        return modeloUnityAds.GetVideoCerrado();
    }

    // A partir de aquí lo nuevo de los temporizadores

    public System.Collections.IEnumerator ActualizarReducirTiempoFinalCaja(int posicionCajas)
    {
        int[] cajas = modeloJugador.GetCajasActuales();
        // Builds 0 hours, 30 minutes and 0 seconds from the constant.
        System.TimeSpan tiempoReducir = new System.TimeSpan(0, MinutosReducirCajaRecompensa, 0);
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);

        // The time model applies the reduction to this box id, and analytics and the finished
        // notification follow only once it completes. Unlike the other box actions, no redraw is
        // requested here.
        yield return mono.StartCoroutine(
            modeloTiempo.ActualizarReducirTiempoFinalCaja(cajas[posicionCajas], tiempoReducir, mono));

        AnaliticasManager.GetInstancia().VideoVisto(); //Analytics
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaTerminada);
    }

    public System.Collections.IEnumerator AbrirCaja(int posicionCaja)
    {
        // Quality is read once, before EliminarCaja removes the box from its slot, and is reused
        // for all three prizes and the final animation.
        int calidadCaja = GetCalidadCaja(posicionCaja); 
        // Each of the three draws is repeated while it gives Luchador, but only when
        // LuchadoresManager reports that no new fighter can be created; otherwise a Luchador prize
        // is kept.
        PremioCaja premioUno = modeloJugador.GetPremioCaja();
        if (premioUno == PremioCaja.Luchador && !modeloLuchadores.PuedeCrearLuchador())
        {
            while (premioUno == PremioCaja.Luchador) //Si da un luchador y no se ha podido crear nos quedamos con otro premio
            {
                premioUno = modeloJugador.GetPremioCaja();
            }
        }
        PremioCaja premioDos = modeloJugador.GetPremioCaja();
        if (premioDos == PremioCaja.Luchador && !modeloLuchadores.PuedeCrearLuchador())
        {
            while (premioDos == PremioCaja.Luchador) //Si da un luchador y no se ha podido crear nos quedamos con otro premio
            {
                premioDos = modeloJugador.GetPremioCaja();
            }
        }
        PremioCaja premioTres = modeloJugador.GetPremioCaja();
        if (premioTres == PremioCaja.Luchador && !modeloLuchadores.PuedeCrearLuchador())
        {
            while (premioTres == PremioCaja.Luchador) //Si da un luchador y no se ha podido crear nos quedamos con otro premio
            {
                premioTres = modeloJugador.GetPremioCaja();
            }
        }

        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);
        // Prizes are saved and shown in reward slots 0, 1 and 2 in order, each waiting for the
        // previous one to finish.
        yield return mono.StartCoroutine(GuardarMostrarRecompensaCaja(premioUno, calidadCaja, 0));
        yield return mono.StartCoroutine(GuardarMostrarRecompensaCaja(premioDos, calidadCaja, 1));
        yield return mono.StartCoroutine(GuardarMostrarRecompensaCaja(premioTres, calidadCaja, 2));
        // Only after all three prizes are stored is the opening flag cleared to 0 and the box
        // removed from its slot.
        yield return mono.StartCoroutine(modeloJugador.SetAbriendoCaja(0, mono));
        yield return mono.StartCoroutine(modeloJugador.EliminarCaja(posicionCaja, mono));
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaTerminada);
        vista.MostrarCajasCorrespondientes();
        // The opening animation is chosen by the quality captured at the start.
        vista.ReproducirAnimCaja(calidadCaja);
    }

    private System.Collections.IEnumerator GuardarMostrarRecompensaCaja(PremioCaja premio, int calidadCaja, int posicionRecompensa)
    {
        // Each case draws the concrete prize for the box quality from JugadorManager, waits for
        // the matching model to save it, then shows it in reward slot posicionRecompensa.
        switch (premio)
        {
            case PremioCaja.Luchador:
                Luchador luchador = modeloJugador.GetPremioLuchador(calidadCaja);
                yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(luchador, mono));
                vista.MostrarRecompensaCajaLuchador(luchador.GetId(), posicionRecompensa);
                break;
            case PremioCaja.Objeto:
                Objeto objeto = modeloJugador.GetPremioObjeto(calidadCaja);
                yield return mono.StartCoroutine(modeloLuchadores.AñadirObjetoNuevoDisponible(objeto, mono));
                vista.MostrarRecompensaCajaObjeto(objeto.GetIdJson(), posicionRecompensa);
                break;
            case PremioCaja.Movimiento:
                Movimiento movimiento = modeloJugador.GetMovimientoPremio(calidadCaja);
                yield return mono.StartCoroutine(modeloLuchadores.AddMovimientoInventario(movimiento, mono));
                vista.MostrarRecompensaCajaMovimiento(movimiento.GetNaturaleza(), movimiento.GetId(), posicionRecompensa);
                break;
            case PremioCaja.Dinero:
                int cantidadDinero = modeloJugador.GetDineroPremio(calidadCaja);
                yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(cantidadDinero, mono));
                vista.MostrarRecompensaCajaDinero(cantidadDinero, posicionRecompensa);
                break;
            case PremioCaja.Avatar:
                int avatar = modeloJugador.GetAvatarPremio(calidadCaja);
                // An avatar the user already owns is replaced by a money prize drawn for the same
                // quality and shown as money. An avatar the user lacks is added to the user and
                // shown as an avatar.
                if (modeloJugador.TieneUsuarioAvatar(avatar))
                {
                    int cantidadDineroPorAvatar = modeloJugador.GetDineroPremio(calidadCaja);
                    yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(cantidadDineroPorAvatar, mono));
                    vista.MostrarRecompensaCajaDinero(cantidadDineroPorAvatar, posicionRecompensa);
                }
                else
                {
                    yield return mono.StartCoroutine(modeloJugador.AgregarAvatar(avatar, mono));
                    vista.MostrarRecompensaCajaAvatar(avatar, posicionRecompensa);
                }
                break;
            // Any other prize value saves and shows nothing, and the view is not called for that
            // reward slot.
            default:
                break;
        }
        
    }

    /////// LUCHADOR

    public string GetNombreLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);

        return infoLuchador.GetNombre();
    }

    public string GetApodoLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);

        return infoLuchador.GetApodo();
    }

    public int GetNivelLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);

        return infoLuchador.GetNivelActual();
    }

    public string GetPathImagenLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);
        // The image path is the numeric value of the original nature, a slash, and the JSON id;
        // original nature 2 with JSON id 15 gives "2/15".
        return ((int)infoLuchador.GetNaturalezaOriginal()).ToString() + "/" + infoLuchador.GetIdJson().ToString();
    }

    public Naturaleza GetNaturalezaLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);

        return infoLuchador.GetNaturaleza();
    }

    public int GetCalidadLuchador(int idLuchador)
    {
        Luchador infoLuchador = GetLuchador(idLuchador);

        return infoLuchador.GetCalidad();
    }

    private Luchador GetLuchador(int idLuchador)
    {
        // Every fighter getter above resolves the fighter again through this lookup by id.
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador;
    }

    ////////// OBJETO

    public string GetNombreObjeto(int idObjeto)
    {
        Objeto infoObjeto = GetObjeto(idObjeto);

        return infoObjeto.GetNombre();
    }

    public string GetInfoObjeto(int idObjeto)
    {
        // Lists each non-zero bonus on its own line in the fixed order Hp, Str, Agi, Tec, Def; an
        // item with no bonuses gives an empty string.
        Objeto infoObjeto = GetObjeto(idObjeto);

        string infoObjetoString = string.Empty;

        if (infoObjeto.GetBonificacionVida() != 0)
        {
            // Numbers use the #,##0 format and then have commas turned into dots, so with a comma
            // group separator 1500 becomes 1.500. For example, vida 1500 and defensa 20 give "Hp.
            // +1.500" and "Def. +20" on two lines.
            infoObjetoString += DevolverInfoObjetoConSaltoLinea(infoObjetoString) + "Hp. +" + infoObjeto.GetBonificacionVida().ToString("#,##0").Replace(',', '.');
        }

        if (infoObjeto.GetBonificacionFuerza() != 0)
        {
            infoObjetoString += DevolverInfoObjetoConSaltoLinea(infoObjetoString) + "Str. +" + infoObjeto.GetBonificacionFuerza().ToString("#,##0").Replace(',', '.');
        }

        if (infoObjeto.GetBonificacionAgilidad() != 0)
        {
            infoObjetoString += DevolverInfoObjetoConSaltoLinea(infoObjetoString) + "Agi. +" + infoObjeto.GetBonificacionAgilidad().ToString("#,##0").Replace(',', '.');
        }
        
        if (infoObjeto.GetBonificacionTecnica() != 0)
        {
            infoObjetoString += DevolverInfoObjetoConSaltoLinea(infoObjetoString) + "Tec. +" + infoObjeto.GetBonificacionTecnica().ToString("#,##0").Replace(',', '.');
        }

        if (infoObjeto.GetBonificacionDefensa() != 0)
        {
            infoObjetoString += DevolverInfoObjetoConSaltoLinea(infoObjetoString) + "Def. +" + infoObjeto.GetBonificacionDefensa().ToString("#,##0").Replace(',', '.');
        }

        return infoObjetoString;
    }

    private string DevolverInfoObjetoConSaltoLinea(string infoObjeto)
    {
        // A newline is added only when text already exists, so the first entry has no leading
        // break and the last has no trailing one.
        if (infoObjeto != string.Empty)
        {
            return "\n";
        }
        return string.Empty;
    }

    public int GetNivelObjeto(int idObjeto)
    {
        Objeto infoObjeto = GetObjeto(idObjeto);

        return infoObjeto.GetNivel();
    }

    private Objeto GetObjeto(int idObjeto)
    {
        // Looks the item up by idObjeto directly in the collection returned by GetObjetos.
        Objeto objeto = modeloLuchadores.GetObjetos()[idObjeto];
        return objeto;
    }

    ////// MOVIMIENTO

    public string GetNombreMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        Movimiento infoMovimiento = GetMovimiento(naturalezaMovimiento, idMovimiento);

        return infoMovimiento.GetNombre();
    }
    
    public int GetNivelMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        Movimiento infoMovimiento = GetMovimiento(naturalezaMovimiento, idMovimiento);

        return infoMovimiento.GetNivel();
    }
    
    public string GetTipoMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        Movimiento infoMovimiento = GetMovimiento(naturalezaMovimiento, idMovimiento);
        int infoTipoMovimiento = infoMovimiento.GetTipo();
        string tipoMovimiento = string.Empty;

        // Maps the numeric move type to an English label; a value matching none of the three cases
        // returns an empty string.
        switch (infoTipoMovimiento)
        {
            case (int)TipoMovimiento.Fisico:
                tipoMovimiento = "Physical";
                break;
            case (int)TipoMovimiento.Tecnica:
                tipoMovimiento = "Technique";
                break;
            case (int)TipoMovimiento.Mixto:
                tipoMovimiento = "Mixed";
                break;
        }
        return tipoMovimiento;
    }
    
    public int GetPoderMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        Movimiento infoMovimiento = GetMovimiento(naturalezaMovimiento, idMovimiento);

        return infoMovimiento.GetPoder();
    }

    public string GetNaturalezaMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        Movimiento infoMovimiento = GetMovimiento(naturalezaMovimiento, idMovimiento);
        int infoNaturalezaMovimiento = infoMovimiento.GetNaturaleza();
        string naturalezaMovimientoString = string.Empty;

        // Maps the nature to its Spanish colour name; an unmatched value returns an empty string.
        switch (infoNaturalezaMovimiento)
        {
            case (int)Naturaleza.Gris:
                naturalezaMovimientoString = "Gris";
                break;
            case (int)Naturaleza.Azul:
                naturalezaMovimientoString = "Azul";
                break;
            case (int)Naturaleza.Rojo:
                naturalezaMovimientoString = "Rojo";
                break;
            case (int)Naturaleza.Verde:
                naturalezaMovimientoString = "Verde";
                break;
            case (int)Naturaleza.Amarillo:
                naturalezaMovimientoString = "Amarillo";
                break;
        }
        return naturalezaMovimientoString;
    }

    private Movimiento GetMovimiento(int naturalezaMovimiento, int idMovimiento)
    {
        System.Collections.Generic.List<Movimiento> movimientos = new System.Collections.Generic.List<Movimiento>();
        // The nature chooses which per-colour move list to index into; idMovimiento is a position
        // in that list.
        switch (naturalezaMovimiento)
        {
            case (int)Naturaleza.Gris:
                movimientos = modeloLuchadores.GetMovimientosGris();
                break;
            case (int)Naturaleza.Azul:
                movimientos = modeloLuchadores.GetMovimientosAzul();
                break;
            case (int)Naturaleza.Rojo:
                movimientos = modeloLuchadores.GetMovimientosRojo();
                break;
            case (int)Naturaleza.Verde:
                movimientos = modeloLuchadores.GetMovimientosVerde();
                break;
            case (int)Naturaleza.Amarillo:
                movimientos = modeloLuchadores.GetMovimientosAmarillo();
                break;
        }
        // With an unmatched nature the list stays the empty one created above, so this indexer
        // throws ArgumentOutOfRangeException.
        return movimientos[idMovimiento];
    }

    public bool HayConsejosSalas()
    {
        int siguientePantallaSalas = modeloJugador.GetConsejosSalas();
        // True only when the stored next-rooms-screen value equals
        // SiguientePantallaSalas.Consejos.
        if (siguientePantallaSalas == (int)SiguientePantallaSalas.Consejos)
            return true;
        return false;
    }

    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        // Registration goes to the shared TiempoManager, not to this controller; pair it with
        // EliminarTiempoObservador.
        modeloTiempo.AñadirObservador(observador);
    }

    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        modeloTiempo.EliminarObservador(observador);
    }
}
