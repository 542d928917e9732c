using System;
using System.Collections;
using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class GameSparksTests : IGameSparksObservador
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "gs-" + Guid.NewGuid());
    private int ultimoEstado = -1;

    public GameSparksTests()
    {
        Directory.CreateDirectory(carpeta);
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", Path.Combine(carpeta, "GameSparks.json"));
    }

    void IGameSparksObservador.ActualizarGameSparksObservador(int estado) => ultimoEstado = estado;

    private static void Correr(IEnumerator rutina) => Assert.True(StandInPlayer.RunCoroutine(rutina));

    // Plays as the device whose PlayerPrefs file is named after the player, signed in, with its
    // document loaded into the managers. Returns the player's id.
    private string Jugador(string nombre)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(carpeta, nombre + ".json"));
        Escena.NuevoArranque();
        new GameObject("TiempoManager").AddComponent<TiempoManager>();
        string id = null;
        new DeviceAuthenticationRequest().SetDisplayName(nombre).Send(r => id = r.UserId);
        Assert.True(StandInPlayer.RunUntil(() => id != null, 5));
        Cargar();
        return id;
    }

    private static void Cargar()
    {
        GameSparksManager gs = GameSparksManager.GetInstancia();
        Correr(gs.CargarDatosJugador(StandInPlayer.Host));
        ControladorAutentificacion.CargarManagers();
    }

    // What the sign-up gives a new player: the starting shelter and three new fighters on the throne,
    // with the team's power saved.
    private static void DatosIniciales()
    {
        MonoBehaviour mono = StandInPlayer.Host;
        RefugioManager refugio = RefugioManager.GetInstancia();
        refugio.CargarDatos(new GSData(new JObject { ["salas"] = new JArray() }));
        bool guardado = false;
        new LogEventRequest().SetEventKey("GUARDAR_REFUGIO").SetEventAttribute("REFUGIO", refugio.CrearRefugio()).Send(r => guardado = !r.HasErrors);
        Assert.True(StandInPlayer.RunUntil(() => guardado, 5));

        JugadorManager jugador = JugadorManager.GetInstancia();
        LuchadoresManager luchadores = LuchadoresManager.GetInstancia();
        for (int i = 0; i < 3; i++)
        {
            Correr(luchadores.CrearLuchador(Naturaleza.Rojo, mono));
            Correr(jugador.CambiarLuchadorTrono(i, luchadores.GetLuchadoresID().Max(), mono));
        }
        Correr(jugador.SetPoderUsuario(mono));
    }

    [Fact]
    public void CadaParteDelJugadorGuardadaPorLosManagersVuelveAlCargar()
    {
        Jugador("Ana");
        MonoBehaviour mono = StandInPlayer.Host;
        JugadorManager jugador = JugadorManager.GetInstancia();
        LuchadoresManager luchadores = LuchadoresManager.GetInstancia();
        RefugioManager refugio = RefugioManager.GetInstancia();
        DatosIniciales();
        int idLuchador = jugador.GetEquipoTrono()[0];
        string nombreLuchador = luchadores.GetLuchadorID(idLuchador).GetNombre();
        Correr(luchadores.AñadirObjetoNuevoDisponible(luchadores.GetObjeto(0), mono));
        Correr(luchadores.AddMovimientoInventario(luchadores.GetMovimientosAzul()[0], mono));
        Correr(jugador.SetAvatar(7, mono));
        Correr(jugador.AgregarAvatar(9, mono));
        Correr(jugador.SetPuntos(42, mono));
        Correr(jugador.SetPartida(3, 1, mono));
        Correr(jugador.AscenderLiga(mono));
        Correr(refugio.EmpezarConstruccionSala(4, TipoSala.Pesas, mono));
        int idConstruccion = refugio.GetRecompensasSala(4)[0];
        Correr(refugio.ComprarCaja(0, 1, mono));
        int idCaja = jugador.GetCajasActuales()[0];
        Correr(MonedaManager.GetInstancia().AñadirCantidadDinero(250, mono));

        GameSparksManager gs = GameSparksManager.GetInstancia();
        Correr(gs.CargarDatosJugador(mono));
        Assert.All(new[] { "jugador", "luchadores", "refugio", "tiempos", "monedas" }, p => Assert.NotNull(gs.GetDatosJugador(p)));
        Cargar();

        Assert.Equal(7, jugador.GetAvatar());
        Assert.Contains(9, jugador.GetListaAvatares());
        Assert.Equal(42, jugador.GetPuntos());
        Assert.Equal(1, jugador.GetPartidas()[3]);
        Assert.Equal(9, jugador.GetLiga());
        Assert.Equal(idLuchador, jugador.GetEquipoTrono()[0]);
        Assert.Equal(idCaja, jugador.GetCajasActuales()[0]);
        Assert.Equal(1, jugador.GetCajaNuevaAviso());

        Assert.Equal(nombreLuchador, luchadores.GetLuchadorID(idLuchador).GetNombre());
        Assert.Equal(luchadores.GetObjeto(0).GetIdJson(), Assert.Single(luchadores.GetObjetosDisponibles()).GetIdJson());
        Assert.Equal(luchadores.GetMovimientosAzul()[0].GetId(), Assert.Single(luchadores.GetInventarioMovimientos()).GetId());

        Assert.Equal(TipoSala.Trono, refugio.GetTipoSala(1));
        Assert.Equal(TipoSala.Pesas, refugio.GetTipoSala(4));
        Assert.Equal(1, refugio.GetEstaSiendoConstruida(4));
        Assert.Equal(new[] { idConstruccion }, refugio.GetRecompensasSala(4));

        Assert.NotNull(TiempoManager.GetInstancia().GetDatosRecompensa(idConstruccion));
        Assert.NotNull(TiempoManager.GetInstancia().GetDatosRecompensa(idCaja));
        Assert.Equal(250, MonedaManager.GetInstancia().GetCantidadActualDinero());
    }

    [Fact]
    public void BuscarRivalEncuentraAOtroJugadorDelMismoPoderYANadieEstandoSolo()
    {
        Jugador("Ana");
        DatosIniciales();
        int poder = JugadorManager.GetInstancia().GetPoderUsuario();

        Multiplayer solo = new Multiplayer();
        Correr(solo.BuscarRival(poder, StandInPlayer.Host));
        Assert.True(solo.RivalesRandom());

        Jugador("Beto");
        Multiplayer rival = new Multiplayer();
        Correr(rival.BuscarRival(poder, StandInPlayer.Host));
        Assert.False(rival.RivalesRandom());
        Assert.Equal("Ana", rival.Nombre);
        Assert.Equal(3, rival.Luchadores.Count);
    }

    [Fact]
    public void DosJugadoresCompartenUnaLigaYVenLaVictoriaDesdeCadaLado()
    {
        string ana = Jugador("Ana");
        JugadorManager jugador = JugadorManager.GetInstancia();
        Correr(jugador.CrearLigaGameSparks("Amigos", StandInPlayer.Host));
        string codigo = jugador.GetLigaUsuario().Get_Id();

        Jugador("Beto");
        jugador = JugadorManager.GetInstancia();
        Correr(jugador.UnirseLigaGameSparks("NOEXISTE", StandInPlayer.Host));
        Assert.Null(jugador.GetLigaUsuario());
        Correr(jugador.UnirseLigaGameSparks(codigo, StandInPlayer.Host));
        Assert.Equal(new[] { "Ana", "Beto" }, jugador.GetLigaUsuario().GetNombres());
        Assert.Equal(1, jugador.GetLigaUsuario().GetResultados()[0]);
        Correr(GameSparksManager.GetInstancia().VictoriaPeleaLiga(ana, StandInPlayer.Host));
        Correr(jugador.GetLigaUsuarioGameSparks(StandInPlayer.Host));
        Assert.Equal(new[] { 2, 0 }, jugador.GetLigaUsuario().GetResultados());
        Assert.Equal(new[] { 0, 1 }, jugador.GetLigaUsuario().GetVictorias());

        Jugador("Ana");
        jugador = JugadorManager.GetInstancia();
        Correr(jugador.GetLigaUsuarioGameSparks(StandInPlayer.Host));
        Assert.Equal(new[] { 0, 3 }, jugador.GetLigaUsuario().GetResultados());
        Correr(jugador.SalirseLigaGameSparks(StandInPlayer.Host));
        Correr(jugador.GetLigaUsuarioGameSparks(StandInPlayer.Host));
        Assert.Null(jugador.GetLigaUsuario());
    }

    [Fact]
    public void GuardarSinCuentaEnElDispositivoAvisaDelErrorALosObservadores()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(carpeta, "sin-cuenta.json"));
        Escena.NuevoArranque();
        GameSparksManager gs = GameSparksManager.GetInstancia();
        gs.AñadirGameSparksObservador(this);
        try
        {
            Correr(gs.ActualizarDinero(100, StandInPlayer.Host));
            Assert.Equal(2, ultimoEstado);
        }
        finally
        {
            gs.LimpiarObservadores();
        }
    }
}
