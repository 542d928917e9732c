/*
 * Drives the leagues screen. It loads the player's league from GameSparks, then opens either the
 * join-or-create panel or the league panel, and it handles end-of-league rewards, sharing, ranking
 * rows, league matches and time left. The loaded LigaUsuario is kept in a field that most methods
 * read, so GetLigaUsuario, CrearLiga or UnirseLiga must have set it first. Ranking rows sort
 * participants by victories, highest first, and map each row back to its index in the league's
 * lists of ids, names and results. Server calls run as coroutines on the given MonoBehaviour
 * between Loading and Loaded notices.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class ControladorSalaLigas
{
    private VistaSalaLigas vista;

    private readonly JugadorManager modeloJugador;
    private readonly GameSparksManager modeloGameSparks;
    private readonly ModosManager modeloModos;
    private readonly RefugioManager modeloRefugio;
    private readonly MonedaManager modeloMoneda;

    private UnityEngine.MonoBehaviour mono;

    /// <summary>
    /// Built by CrearShare and used by CompartirCodigoLiga, so CrearShare has to run before
    /// sharing.
    /// </summary>
    NativeShare share;
    /// <summary>
    /// The player's league, or null when they have none; it is refreshed after each load, create or
    /// join.
    /// </summary>
    LigaUsuario ligaUsuario;

    public ControladorSalaLigas(VistaSalaLigas vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;
        modeloJugador = JugadorManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloModos = ModosManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        this.mono = mono;
    }

    public IEnumerator GetLigaUsuario()
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Yielding the enumerator runs the fetch as a nested coroutine, so the league is read only
        // after the fetch completes.
        yield return modeloJugador.GetLigaUsuarioGameSparks(mono);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        ligaUsuario = modeloJugador.GetLigaUsuario();

        if (ligaUsuario == null) // Usuario sin liga
        {
            vista.AbrirPanelUnirseCrearLiga();
        }
        else // Usuario con liga
        {
            vista.ComprobarHayRecompensa();
        }
    }

    public bool GetHayRecompensa()
    {
        // Any non-zero value counts as a pending reward.
        int hayRecompensa = ligaUsuario.GetHayRecompensa();
        if (hayRecompensa == 0)
        {
            return false;
        }
        return true;
    }

    public IEnumerator GetRecompensaLiga()
    {
        List<ParticipantesLiga> recompensas = new List<ParticipantesLiga>();
        // Participants and reward results are paired by index, and the loop runs over the length
        // of the results list.
        for (int i = 0; i < ligaUsuario.GetResultadosRecompensas().Count; i++)
        {
            recompensas.Add(new ParticipantesLiga(ligaUsuario.GetParticipantes()[i], ligaUsuario.GetResultadosRecompensas()[i]));
        }
        // The sort puts the most victories first. Ties have no fixed order because List.Sort is
        // not stable.
        recompensas.Sort(OrdenarParticipantesLiga);

        int posicion = 0;
        // posicion counts from 1 and stays 0 when the player's id is not in the list.
        for (int i = 0; i < recompensas.Count; i++)
        {
            if (recompensas[i].GetId() == ligaUsuario.GetMiID())
            {
                posicion = i + 1;
                break;
            }
        }

        // With fewer than three ranked entries there is no reward; after one frame the view shows
        // a popup with the player's place.
        if (recompensas.Count < 3)
        {
            yield return null;

            vista.AbrirPopUpInsuficientesUsuariosLiga(posicion);
        }
        else
        {
            yield return mono.StartCoroutine(GuardarRecompensaLiga(posicion));
        }
    }

    private IEnumerator GuardarRecompensaLiga(int posicion)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);

        int dinero = 0;
        int caja = 3;
        bool mostrarIcono = false;

        // Places 1 to 3 pay 5000, 3000 and 2000, and buy a gold, silver or bronze pack into the
        // first box slot holding -1. Any other place, 0 included, pays 1000 with no box. With
        // victories 5, 3 and 2 and the player on 3, posicion is 2, which pays 3000 and a silver
        // pack.
        switch (posicion)
        {
            case 1: // 1º
                yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(5000, mono));

                int[] cajas = modeloJugador.GetCajasActuales();

                for (int i = 0; i < cajas.Length; i++)
                {
                    if (cajas[i] == -1)
                    {
                        mostrarIcono = true;
                        yield return mono.StartCoroutine(modeloRefugio.ComprarCaja(i, (int)TiposPacks.OroPack, mono));
                        break;
                    }
                }

                // caja is set even when no slot held -1 and nothing was bought; mostrarIcono tells
                // the view whether a box was actually added.
                caja = (int)TiposPacks.OroPack;
                dinero = 5000;

                break;
            case 2: // 2º

                yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(3000, mono));

                int[] cajas2 = modeloJugador.GetCajasActuales();

                for (int i = 0; i < cajas2.Length; i++)
                {
                    if (cajas2[i] == -1)
                    {
                        mostrarIcono = true;
                        yield return mono.StartCoroutine(modeloRefugio.ComprarCaja(i, (int)TiposPacks.PlataPack, mono));
                        break;
                    }
                }

                caja = (int)TiposPacks.PlataPack;
                dinero = 3000;

                break;
            case 3: // 3º
                yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(2000, mono));

                int[] cajas3 = modeloJugador.GetCajasActuales();

                for (int i = 0; i < cajas3.Length; i++)
                {
                    if (cajas3[i] == -1)
                    {
                        mostrarIcono = true;
                        yield return mono.StartCoroutine(modeloRefugio.ComprarCaja(i, (int)TiposPacks.BronzePack, mono));
                        break;
                    }
                }
                caja = (int)TiposPacks.BronzePack;
                dinero = 2000;

                break;
            default: // Restantes
                // caja keeps its starting value here and mostrarIcono stays false.
                dinero = 1000;

                yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(1000, mono));
                break;
        }

        // The popup opens before Loaded is sent.
        vista.AbrirPopUpRecomensaLiga(posicion, dinero, caja, mostrarIcono);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
    }

    private static int OrdenarParticipantesLiga(ParticipantesLiga x, ParticipantesLiga y)
    {
        // Comparing y to x reverses the usual order, so more victories sort first.
        return y.GetVictorias().CompareTo(x.GetVictorias());
    }

    public IEnumerator CrearLiga(string nombreLiga)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return modeloJugador.CrearLigaGameSparks(nombreLiga, mono);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        // The league is read again after the server call, so later getters see the new league.
        ligaUsuario = modeloJugador.GetLigaUsuario();

        vista.AbrirPanelLiga();
    }

    public IEnumerator UnirseLiga(string idLiga)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return modeloJugador.UnirseLigaGameSparks(idLiga, mono);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        ligaUsuario = modeloJugador.GetLigaUsuario();

        // A null league after the join call is shown as a popup saying no league has that id.
        if (ligaUsuario == null)
        {
            vista.AbrirPopUpNoExisteLigaUnirse();
        }
        else
        {
            vista.AbrirPanelLiga();
        }
    }

    public IEnumerator SalirseLiga()
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return modeloJugador.SalirseLigaGameSparks(mono);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        vista.CerrarPanelLiga();
    }

    public string GetNombreLiga()
    {
        return ligaUsuario.GetNombre();
    }

    public void CrearShare(string sujeto, string mensaje, string titulo)
    {
        share = new NativeShare();

        share.SetSubject(sujeto);
        // The league's id goes straight after the message text, with no separator.
        share.SetText(mensaje + ligaUsuario.Get_Id());
        share.SetTitle(titulo);
    }

    public void CompartirCodigoLiga()
    {
        share.Share();
    }

    public void ScrollUsuariosLiga()
    {
        List<string> participantes = ligaUsuario.GetParticipantes();

        // The scroll gets only the participant count; each row then asks for its data by position.
        vista.MostrarScroll(participantes.Count);
    }

    public string GetNombreUsuarioLiga(int posicion)
    {
        List<ParticipantesLiga> ganadores = ligaUsuario.GetParticipantesOrdenados();
        List<string> participantes = ligaUsuario.GetParticipantes();
        // posicion indexes the sorted ranking. The id found there is looked up in the unsorted
        // participant list, and the name at that same index is read.
        int indice = participantes.IndexOf(ganadores[posicion].GetId());

        List<string> nombres = ligaUsuario.GetNombres();

        return nombres[indice];
    }

    public int GetVictoriasUsuarioLiga(int posicion)
    {
        List<ParticipantesLiga> ganadores = ligaUsuario.GetParticipantesOrdenados();
        return ganadores[posicion].GetVictorias();
    }

    public int UsuarioHaGanadoPerdido(int posicion)
    {
        List<ParticipantesLiga> ganadores = ligaUsuario.GetParticipantesOrdenados();

        List<string> participantes = ligaUsuario.GetParticipantes();
        int indice = participantes.IndexOf(ganadores[posicion].GetId());

        List<int> resultados = ligaUsuario.GetResultados();
        int resultado = resultados[indice];

        // The player's own row always returns 0, whatever result is stored for it; any other row
        // returns the stored result at its index.
        if (ganadores[posicion].GetId() == ligaUsuario.GetMiID())
        {
            return 0;
        }
        return resultado;
    }

    public string GetIdUsuarioLiga(int posicion)
    {
        List<ParticipantesLiga> ganadores = ligaUsuario.GetParticipantesOrdenados();
        return ganadores[posicion].GetId();
    }

    public IEnumerator EmpezarPartidaLiga(string idRival)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return mono.StartCoroutine(modeloModos.CargarPartidaLiga(idRival, mono));
        // After the match loads, it waits frame by frame until the view's loading value drops to
        // 0, then clears observers and activates the scene.
        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }

        modeloModos.LimpiarObservadores();
        modeloModos.SetActivarEscena(true);
    }

    public TimeSpan GetTiempoRestanteLiga()
    {
        long fecha = ligaUsuario.GetFecha();

        // fecha is milliseconds since the Unix epoch, and the league ends two days later. For
        // 86,400,000 ms, one day after the epoch, the end falls three days after it. The span is
        // negative once the current time passes the end.
        TimeSpan dotNetTimestamp = TimeSpan.FromMilliseconds(fecha);
        DateTime dateTime = new DateTime(1970, 1, 1) + dotNetTimestamp;

        DateTime fechaFinLiga = dateTime.AddDays(2);

        DateTime tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

        TimeSpan tiempoRestante = fechaFinLiga - tiempoActual;

        return tiempoRestante;
    }
}
