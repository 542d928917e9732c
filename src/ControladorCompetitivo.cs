/*
 * Supplies the competitive screen with the rival's data from ModosManager.GetMultiplayer and the
 * user's league, points and match slots from JugadorManager. EmpezarPartidaCompetitiva claims the
 * first unplayed match slot and starts the competitive mode. It then waits for the view's loading
 * overlay to clear, drops the ModosManager observers and activates the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ControladorCompetitivo  {

    private readonly VistaCompetitivo vista;

    private readonly ModosManager modeloModos;
    private readonly JugadorManager modeloJugador;
    private readonly GameSparksManager modeloGameSparks;

    private readonly UnityEngine.MonoBehaviour mono;

    public ControladorCompetitivo(VistaCompetitivo vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;

        modeloModos = ModosManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        this.mono = mono;
    }

    //Inicio InfoRival

    public string GetNombreRival()
    {
        return modeloModos.GetMultiplayer().Nombre;
    }

    public int GetAvatarRival()
    {
        return modeloModos.GetMultiplayer().Avatar;
    }

    public int GetNivelRival()
    {
        return modeloModos.GetMultiplayer().Nivel;
    }

    public int GetLigaRival()
    {
        return modeloModos.GetMultiplayer().Liga;
    }

    public string GetNombreLuchadorLiderRival()
    {
        return modeloModos.GetMultiplayer().GetNombreLider();
    }

    public int GetNiveluchadorLiderRival()
    {
        return modeloModos.GetMultiplayer().GetNivelLider();
    }

    public int GetCalidadLuchadorLiderRival()
    {
        return modeloModos.GetMultiplayer().GetCalidadLider();
    }

    public string GetPathImagenLuchadorLiderRival()
    {
        // Calls GetMultiplayer twice and joins the original nature and the JSON id with a slash.
        string path = modeloModos.GetMultiplayer().GetNaturalezaOriginal().ToString() + "/" + modeloModos.GetMultiplayer().GetIdJson().ToString();
        return path;
    }

    //Fin InfoRival

    public int GetPartidaUsuario(int posicion)
    {
        // Each value is a match state per slot; EmpezarPartidaCompetitiva compares these values
        // with TipoMensajeSpectator.
        return modeloJugador.GetPartidas()[posicion];
    }

    public int GetLigaUsuario()
    {
        return modeloJugador.GetLiga();
    }

    public int GetPuntosUsuario()
    {
        return modeloJugador.GetPuntos();
    }

    public bool PuedeAscenderLiga()
    {
        // Ascent is allowed from any league above 1 and descent from any league below 10. League 1
        // can only descend, league 10 can only ascend, and leagues 2 to 9 can do both.
        if (GetLigaUsuario() > 1)
        {
            return true;
        }
        return false;
    }

    public bool PuedeDescenderLiga()
    {
        if (GetLigaUsuario() < 10)
        {
            return true;
        }
        return false;
    }

    public int GetPuntosAscensoLiga()
    {
        return modeloJugador.GetPuntosAscensoLiga();
    }

    public int GetPuntosDescensoLiga()
    {
        return modeloJugador.GetPuntosDescensoLiga();
    }

    public IEnumerator EmpezarPartidaCompetitiva()
    {
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);
        int[] partidas = modeloJugador.GetPartidas();
        // Only the first slot still SinJugar is used: its index becomes the current multiplayer
        // match and it is saved as Desactivado. If no slot is unplayed, nothing is marked and the
        // match still starts.
        for (int i = 0; i < partidas.Length; i++)
        {
            if (partidas[i] == (int)TipoMensajeSpectator.SinJugar)
            {
                modeloModos.GetMultiplayer().PartidaActualMultiplayer = i;
                yield return mono.StartCoroutine(modeloJugador.SetPartida(i, (int)TipoMensajeSpectator.Desactivado, mono));
                break;
            }
        }
        AnaliticasManager.GetInstancia().JugarMultiplayer();

        yield return mono.StartCoroutine(modeloModos.StartCompetitive());
        // Polls once per frame until the view reports no loading overlay, then clears the
        // ModosManager observers before activating the scene.
        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }
        modeloModos.LimpiarObservadores();
        modeloModos.SetActivarEscena(true);
    }

    public bool HayConsejosSalas()
    {
        int siguientePantallaSalas = modeloJugador.GetConsejosSalas();
        if (siguientePantallaSalas == (int)SiguientePantallaSalas.Consejos)
            return true;
        return false;
    }
}
