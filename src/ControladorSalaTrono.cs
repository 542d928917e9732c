/*
 * Controller for the throne room screen. It keeps a local, editable copy of the three-fighter
 * throne team and reads fighter details through the fighters manager. CambiarEquipoTronoGameSparks
 * writes only the changed slots to the server. The class also reports room level, upgrade cost and
 * time, formats the remaining reward time and the teeth earned, and loads competitive mode, which
 * resets matches and may relegate the league once no match slot is -1. Server coroutines are
 * wrapped in Loading and Loaded notifications to GameSparks observers, and the view is told to
 * close or open a HUD only afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class ControladorSalaTrono {

    //Vistas
    private readonly VistaSalaTrono vista;

    //Managers
    private readonly RefugioManager modeloRefugio;
    private readonly MonedaManager modeloMoneda;
    private readonly TiempoManager modeloTiempo;
    private readonly JugadorManager modeloJugador;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly GameSparksManager modeloGameSparks;
    private readonly ModosManager modeloModos;

    private readonly MonoBehaviour mono;

    /// <summary>
    /// Working copy of the throne team's three fighter IDs. Edits stay here until
    /// CambiarEquipoTronoGameSparks compares it with the player's stored team.
    /// </summary>
    private int[] equipoTronoACambiar;

    public ControladorSalaTrono(VistaSalaTrono vista, MonoBehaviour mono) {
        this.vista = vista;
        modeloRefugio = RefugioManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloModos = ModosManager.GetInstancia();
        this.mono = mono;
        // The values are copied into a new array so this copy is separate from whatever
        // GetEquipoTrono returns. That array must have at least three entries.
        equipoTronoACambiar = new int[3];
        for(int i = 0; i < 3; i++) {
            equipoTronoACambiar[i] = modeloJugador.GetEquipoTrono()[i];
        }
    }
    //Metodos relacionados con el equipo del trono---------------------------
    //----------------------------------------------------------------------------
    //Devuelve el nombre del luchador del equipo en esa posicion
    public string GetNombreLuchador(int posicion) {
        // posicion must be 0 to 2. The fighter is looked up by the ID in that slot of the working
        // copy, so unsaved edits are already shown.
        Luchador luchador = modeloLuchadores.GetLuchadorID(equipoTronoACambiar[posicion]);
        return luchador.GetNombre();
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel del luchador del equipo en esa posicion
    public int GetNivelLuchador(int posicion) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(equipoTronoACambiar[posicion]);
        return luchador.GetNivelActual();
    }
    //----------------------------------------------------------------------------
    //Devuelve la calidad del luchador del equipo en esa posicion
    public int GetCalidadLuchador(int posicion) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(equipoTronoACambiar[posicion]);
        return luchador.GetCalidad();
    }
    //----------------------------------------------------------------------------
    //Devuelve la ruta de la imagen del luchador del equipo en esa posicion
    public string GetPathImagenLuchador(int posicion) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(equipoTronoACambiar[posicion]);
        // The path is the original nature's integer value, a slash, then the JSON id. For example,
        // nature 2 and id 15 give "2/15".
        string url = ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
        return url;
    }
    //----------------------------------------------------------------------------
    //Devuelve el id del luchador del equipo en esa posicion
    public int GetIDLuchadorTrono(int posicion) {
        return equipoTronoACambiar[posicion];
    }
    //----------------------------------------------------------------------------
    //Cambia el id del luchador en esa posicion del equipo por el pasado por parametro
    public void CambiarLuchadorEquipoTrono(int idLuchador, int posicionEquipoTrono) {
        // Only the local copy changes. Nothing is saved until CambiarEquipoTronoGameSparks runs.
        equipoTronoACambiar[posicionEquipoTrono] = idLuchador;
    }
    //----------------------------------------------------------------------------
    //Devuelve el array de IDs que simboliza el nuevo equipo
    public int[] GetEquipoTronoACambiar() {
        // Returns the working array itself, so a caller that changes it also changes the team that
        // will be saved.
        return equipoTronoACambiar;
    }
    //----------------------------------------------------------------------------
    //Cambia el equipo del trono en el GameSparks
    public IEnumerator CambiarEquipoTronoGameSparks(bool cerrarHUDTrono) {
        int[] equipoTrono = modeloJugador.GetEquipoTrono();
        bool equipoCambiado = false;
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Slots are compared one by one, and only differing slots are sent. Each change is its own
        // server coroutine, run in slot order.
        for (int i = 0; i < 3; i++) {
            if (equipoTronoACambiar[i] != equipoTrono[i]) {
                yield return mono.StartCoroutine(modeloJugador.CambiarLuchadorTrono(i, equipoTronoACambiar[i], mono));
                equipoCambiado = true;
            }
        }
        // The player observer is notified only if at least one slot was actually sent.
        if (equipoCambiado) { modeloJugador.ActualizarObservador(); }
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // CargarCompetitivo passes false so the throne HUD stays open while the competitive HUD
        // loads.
        if (cerrarHUDTrono) { vista.CerrarHUDTrono(); }
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel de la sala del trono
    public int GetNivelSala(int sala) {
        return modeloRefugio.GetNivelSala(sala);
    }
    //----------------------------------------------------------------------------
    //Comprueba si la sala esta en su maximo nivel
    public bool EstaSalaMaximoNivel(int sala) {
        // The maximum level for this room is 15.
        if (GetNivelSala(sala) == 15) { return true; }
        return false;
    }    
    //----------------------------------------------------------------------------
    //Devuelve el coste de mejorar la sala pasada
    public int GetCosteMejorarSala(int sala) {
        return modeloRefugio.GetCosteMejoraSala(sala);
    }
    //----------------------------------------------------------------------------
    //Devuelve el tiempo de mejora de la sala pasada con todas las bonificaciones
    public string GetTiempoMejora(int sala) {
        Obrero obreros = modeloRefugio.GetObreros();
        TimeSpan tiempoTotalMejora = obreros.GetTiempoReducidoBonificacion(modeloRefugio.GetTiempoMejoraSala(sala));
        string tiempo = String.Empty;
        // Zero parts are skipped and seconds are dropped. For example, 1 day 2 hours 0 minutes
        // gives "1d 2h ", and anything under a minute gives an empty string.
        if (tiempoTotalMejora.Days != 0) { tiempo += tiempoTotalMejora.Days.ToString() + "d "; }
        if (tiempoTotalMejora.Hours != 0) { tiempo += tiempoTotalMejora.Hours.ToString() + "h "; }
        if (tiempoTotalMejora.Minutes != 0) { tiempo += tiempoTotalMejora.Minutes.ToString() + "m"; }
        return tiempo;
    }
    //----------------------------------------------------------------------------
    //Comprueba si la sala pasada esta siendo mejorada
    public bool GetEstaSiendoMejorada(int sala) {
        // The manager returns an int flag, and only the value EstaSiendoMejorada.Verdadero counts
        // as upgrading.
        if (modeloRefugio.GetEstaSiendoMejorada(sala) == (int)EstaSiendoMejorada.Verdadero) { return true; }
        return false;
    }
    //----------------------------------------------------------------------------
    //Devuelve el tiempo de la recompensa actual
    public string GetTiempoActualMejoraSala(int sala) {
        TimeSpan tiempoRecompensa = GetTiempoRecompensa(sala);
        string tiempo = String.Empty;
        if (tiempoRecompensa.Days != 0) { tiempo += tiempoRecompensa.Days.ToString() + "d "; }
        if (tiempoRecompensa.Hours != 0) { tiempo += tiempoRecompensa.Hours.ToString() + "h "; }
        if (tiempoRecompensa.Minutes != 0) { tiempo += tiempoRecompensa.Minutes.ToString() + "m "; }
        // Unlike GetTiempoMejora, this includes seconds. For example, 5 minutes 3 seconds gives
        // "5m 3s".
        if (tiempoRecompensa.Seconds != 0) { tiempo += tiempoRecompensa.Seconds.ToString() + "s"; }
        return tiempo;
    }
    //----------------------------------------------------------------------------
    //Devuelve los dientes que te han sido dados en el periodo de tiempo actual
    public int GetDientesPorTiempo(int sala) {
        TimeSpan tiempoRecompensa = GetTiempoRecompensa(sala);
        // TotalMinutes is fractional, so 90 seconds remaining passes 1.5.
        return modeloMoneda.GetCantidadDientesTiempo(tiempoRecompensa.TotalMinutes);
    }
    //----------------------------------------------------------------------------
    private TimeSpan GetTiempoRecompensa(int sala) {
        // Only the first reward entry of the room is used, so the list must not be empty.
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);
        TimeSpan tiempoRecompensa = modeloTiempo.GetTiempoRestanteRecompensa(recompensasSala[0]);
        return tiempoRecompensa;
    }
    //--------------------------------GESTION DE LIGAS Y CARGA DE COMPETITIVO------------------
    //----------------------------------------------------------------------------
    public IEnumerator CargarCompetitivo() {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        int poder = modeloJugador.GetPoderUsuario();
        // Yielding the enumerator directly runs it nested inside this coroutine before the team is
        // saved.
        yield return modeloModos.CargarCompetitive(poder, mono);
        // The team save sends its own Loading and Loaded inside this outer pair. Passing false
        // keeps the throne HUD open.
        yield return CambiarEquipoTronoGameSparks(false);
        int[] partidas = modeloJugador.GetPartidas();
        bool todasPartidasHechas = true;
        // All matches count as played when no entry is -1. An empty array also counts as all
        // played.
        for(int i = 0; i < partidas.Length; i++) {
            if(partidas[i] == -1) { todasPartidasHechas = false;  break; }
        }
        if (todasPartidasHechas) {
            // If the descent check against the current points succeeds, matches are reset and then
            // the league is lowered. Otherwise only the matches are reset.
            if (modeloModos.GetMultiplayer().ComprobarDescenso(modeloJugador.GetPuntos())) {
                yield return mono.StartCoroutine(modeloJugador.ReiniciarPartidas(mono));
                yield return mono.StartCoroutine(modeloJugador.DescenderLiga(mono));
            }
            else { yield return mono.StartCoroutine(modeloJugador.ReiniciarPartidas(mono)); }
        }
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // The competitive HUD opens only after the final Loaded notification.
        vista.AbrirHUDCompetitivo();
    }
    //----------------------------------------------------------------------------

    //----------------------------------------------------------------------------
    //Comprueba si los jugadores han activado los consejos de las salas
    public bool HayConsejosSalas() {
        int hayConsejos = modeloJugador.GetConsejosSalas();
        // Returns true only when the stored value equals SiguientePantallaSalas.Consejos.
        if (hayConsejos == (int)SiguientePantallaSalas.Consejos) { return true; }
        return false;
    }
    //----------------------------------------------------------------------------
    public void AñadirTiempoObservador(ITiempoObservador observador) {
        // Pass-through registration. The view should remove the same observer with
        // EliminarTiempoObservador.
        modeloTiempo.AñadirObservador(observador);
    }
    //----------------------------------------------------------------------------
    public void EliminarTiempoObservador(ITiempoObservador observador) {
        modeloTiempo.EliminarObservador(observador);
    }
    //----------------------------------------------------------------------------
    public void AñadirObservadorRefugio(IRefugioObservador observador) {
        // Pass-through registration with the refuge manager, paired with
        // EliminarObservadorRefugio.
        modeloRefugio.AñadirObservador(observador);
    }
    //----------------------------------------------------------------------------
    public void EliminarObservadorRefugio(IRefugioObservador observador) {
        modeloRefugio.EliminarObservador(observador);
    }
    //----------------------------------------------------------------------------
}
