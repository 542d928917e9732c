using System;
/// <summary>
/// Controller for the operations room: reads level, type, bonus, upgrade cost and upgrade time from
/// the shelter manager for the view.
/// </summary>
[Serializable]
public class ControladorSalaOperaciones {

    //Vistas
    private readonly VistaSalaOperaciones vista;

    //Managers
    private readonly RefugioManager modelo;
    private readonly JugadorManager modeloJugador;

    //--------------------------------------CONSTRUCTORA--------------------------------------
    public ControladorSalaOperaciones(VistaSalaOperaciones vista) {
        this.vista = vista;
        modelo = RefugioManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
    }
    //----------------------------------------------------------------------------------------
    //OPERACIONES
    //----------------------------------------------------------------------------
    //Devuelve el nombre de la sala pasada
    public string GetNombreSala(int sala) {
        return modelo.GetNombreSala(GetTipoSala(sala));
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel de la sala pasada
    public int GetNivelSala(int sala) {
        return modelo.GetNivelSala(sala);
    }
    //----------------------------------------------------------------------------
    //Devuelve el tipo de la sala pasada
    public TipoSala GetTipoSala(int sala) {
        return modelo.GetTipoSala(sala);
    }
    //----------------------------------------------------------------------------
    //Devuelve la bonificacion de recursos que da la sala pasada
    public int GetBonificacionRecursosSala(int sala) {
        // The bonus depends only on the room's level, so the index is turned into a level first.
        return modelo.GetBonificacionSalaOperaciones(modelo.GetNivelSala(sala));
    }
    //----------------------------------------------------------------------------
    //Comprueba si la sala esta en su maximo nivel
    public bool EstaSalaMaximoNivel(int sala) {
        // Level 3 is the cap for this room; the throne room uses 15 instead, so the two checks
        // must not be shared.
        if(GetNivelSala(sala) == 3) { return true; }
        return false;
    }//----------------------------------------------------------------------------
    //Devuelve el coste de mejorar la sala pasada
    public int GetCosteMejorarSala(int sala) {
        return modelo.GetCosteMejoraSala(sala);
    }
    //----------------------------------------------------------------------------
    //Devuelve el tiempo de mejora de la sala pasada con todas las bonificaciones
    public string GetTiempoMejora(int sala) {
        Obrero obreros = modelo.GetObreros();
        // The bonus reduction from the workers is applied before formatting, so the shown time is
        // the reduced one, not the base time from the manager.
        TimeSpan tiempoTotalMejora = obreros.GetTiempoReducidoBonificacion(modelo.GetTiempoMejoraSala(sala));
        string tiempo = String.Empty;
        // Zero parts are left out and seconds are dropped, so 1 day 0 hours 5 minutes reads "1d
        // 5m"; a span under one minute gives an empty string.
        if (tiempoTotalMejora.Days != 0) { tiempo += tiempoTotalMejora.Days.ToString() + "d "; }
        if (tiempoTotalMejora.Hours != 0) { tiempo += tiempoTotalMejora.Hours.ToString() + "h "; }
        if (tiempoTotalMejora.Minutes != 0) { tiempo += tiempoTotalMejora.Minutes.ToString() + "m"; }
        return tiempo;
    }
    //----------------------------------------------------------------------------
    //Comprueba si los jugadores han activado los consejos de las salas
    public bool HayConsejosSalas() {
        // The manager stores the setting as an int, and only the value 1 counts as on; any other
        // value means no tips.
        int hayConsejos = modeloJugador.GetConsejosSalas();
        if (hayConsejos == (int)SiguientePantallaSalas.Consejos) { return true; }
        return false;
    }
    //----------------------------------------------------------------------------
}
