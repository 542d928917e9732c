using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class LuchadorTests : IGameSparksObservador
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "luch-" + Guid.NewGuid());
    private int recompensasTerminadas;

    public LuchadorTests()
    {
        Directory.CreateDirectory(carpeta);
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", Path.Combine(carpeta, "GameSparks.json"));
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(carpeta, "PlayerPrefs.json"));
    }

    // Rewards tell the GameSparks observers 4 when they finish.
    void IGameSparksObservador.ActualizarGameSparksObservador(int estado)
    {
        if (estado == 4) recompensasTerminadas++;
    }

    private static void Correr(IEnumerator rutina) => Assert.True(StandInPlayer.RunCoroutine(rutina));

    private static TiempoManager Tiempo => TiempoManager.GetInstancia();

    // A new signed-in player with its shelter saved, loaded as the sign-in loads it.
    private static void Jugador()
    {
        Escena.NuevoArranque();
        // RefugioManager keeps the TiempoManager that exists when it is first created.
        if (TiempoManager.GetInstancia() == null)
            new GameObject("TiempoManager").AddComponent<TiempoManager>();
        if (UnityAdsManager.GetInstancia() == null)
            new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
        bool dentro = false;
        new DeviceAuthenticationRequest().SetDisplayName("Luchador").Send(r => dentro = !r.HasErrors);
        Assert.True(StandInPlayer.RunUntil(() => dentro, 5));
        RefugioManager.GetInstancia().CargarDatos(new GSData(new JObject { ["salas"] = new JArray() }));
        bool guardado = false;
        new LogEventRequest().SetEventKey("GUARDAR_REFUGIO").SetEventAttribute("REFUGIO", RefugioManager.GetInstancia().CrearRefugio()).Send(r => guardado = !r.HasErrors);
        Assert.True(StandInPlayer.RunUntil(() => guardado, 5));
        Cargar();
    }

    private static GSData Cargar()
    {
        GameSparksManager gs = GameSparksManager.GetInstancia();
        Correr(gs.CargarDatosJugador(StandInPlayer.Host));
        ControladorAutentificacion.CargarManagers();
        return gs.GetDatosJugador("tiempos");
    }

    // A saved level-1 red fighter as LuchadoresManager loads it: every stat has ceiling 100 at level 10.
    private static Luchador Cargado(int experiencia, int fuerza, Objeto objeto)
    {
        DatosEstadistica Stat(int actual) => new DatosEstadistica { valorActual = actual, valorMaximo = 100 };
        var datos = new DatosGuardadoLuchador
        {
            idJson = 0, naturaleza = Naturaleza.Rojo, naturalezaOriginal = Naturaleza.Rojo, estado = Estado.Libre,
            nivel = new DatosNivel { nivelActual = 1, experienciaActual = experiencia, experienciaMaxima = 30 },
            vida = Stat(5), fuerza = Stat(fuerza), defensa = Stat(5), tecnica = Stat(5), agilidad = Stat(5),
            movimientos = new[] { 0, 8, 16 }.Select(i => new DatosMovimiento { naturaleza = 2, id = i }).ToList()
        };
        return new LuchadorGenerico(datos, objeto);
    }

    private static Objeto SinObjeto => new Objeto(-1, string.Empty, 0, 0, 0, 0, 0, 0);

    [Fact]
    public void EntrenarEnPesasSubeLaFuerzaYQuedaGuardada()
    {
        Jugador();
        MonoBehaviour mono = StandInPlayer.Host;
        RefugioManager refugio = RefugioManager.GetInstancia();
        LuchadoresManager luchadores = LuchadoresManager.GetInstancia();
        Correr(luchadores.CrearLuchador(Naturaleza.Rojo, mono));
        int id = luchadores.GetLuchadoresID().Max();
        Correr(refugio.EmpezarConstruccionSala(4, TipoSala.Pesas, mono));
        int construccion = refugio.GetRecompensasSala(4)[0];
        Cargar();

        // Finishing the build now runs its reward: the room is built.
        Correr(Tiempo.EjecutarRecompensa(construccion));
        Assert.Equal(0, refugio.GetEstaSiendoConstruida(4));
        Correr(refugio.EmpezarEntrenamiento(4, id, Estado.Pesas, mono));
        Correr(luchadores.GetLuchadorID(id).CambiarEstado(Estado.Pesas, mono));
        Cargar();
        int fuerza = luchadores.GetLuchadorID(id).GetValorActualFuerza();

        Tiempo.EmpezarTemporizadores();
        StandInPlayer.RunSeconds(5 * 60 + 2);
        Tiempo.PararTemporizadores();

        Cargar();
        Luchador luchador = luchadores.GetLuchadorID(id);
        Assert.Equal(fuerza + 1, luchador.GetValorActualFuerza());
        Assert.Equal(Estado.Pesas, luchador.GetEstado());
        Assert.Equal(0, refugio.GetEstaSiendoConstruida(4));
    }

    [Fact]
    public void LaExperienciaSubeElNivelYConElElTopeDeLasEstadisticas()
    {
        Luchador luchador = Cargado(0, 10, SinObjeto);
        Assert.Equal(10, luchador.GetValorMaximoNivelFuerza());
        Assert.Equal(100, luchador.GetValorMaximoEstadisticaFuerza());
        // At its level's ceiling a stat cannot be trained.
        Assert.False(luchador.ComprobarSubirFuerza());

        Assert.False(luchador.SumarExp(29));
        Assert.True(luchador.SumarExp(1));
        Assert.Equal(2, luchador.GetNivelActual());
        Assert.Equal(20, luchador.GetValorMaximoNivelFuerza());
        Assert.True(luchador.ComprobarSubirFuerza());

        Assert.True(luchador.SumarExp(100000));
        Assert.Equal(100, luchador.GetValorMaximoNivelFuerza());
        Assert.False(luchador.ComprobarSubirNivel());
        Assert.False(luchador.SumarExp(1));
    }

    [Fact]
    public void ElObjetoEquipadoSumaSusBonificacionesYLasPeleasBonificadasLleganADiez()
    {
        Luchador sinObjeto = Cargado(0, 5, SinObjeto);
        Luchador conObjeto = Cargado(0, 5, new Objeto(3, "Guantes", 1, 1, 2, 3, 4, 5));
        Assert.False(sinObjeto.TieneObjetoEquipado());
        Assert.True(conObjeto.TieneObjetoEquipado());
        Assert.Equal(5, sinObjeto.GetValorActualFuerzaBonoObjeto());
        Assert.Equal(new[] { 8, 7, 9, 10 }, new[] { conObjeto.GetValorActualFuerzaBonoObjeto(), conObjeto.GetValorActualDefensaBonoObjeto(),
            conObjeto.GetValorActualTecnicaBonoObjeto(), conObjeto.GetValorActualAgilidadBonoObjeto() });
        Assert.Equal(sinObjeto.GetPoderLuchador() + 15, conObjeto.GetPoderLuchador());

        Jugador();
        Assert.False(sinObjeto.PuedeEliminarBonificacionPeleas());
        Correr(sinObjeto.SumarBonificacionPeleas(7, StandInPlayer.Host));
        Correr(sinObjeto.SumarBonificacionPeleas(7, StandInPlayer.Host));
        Assert.Equal(10, sinObjeto.GetBonificacionesPeleas());
        Assert.False(sinObjeto.PuedeSumarBonificacionPeleas());
        sinObjeto.EliminarBonificacionesPeleas(1);
        Assert.True(sinObjeto.PuedeSumarBonificacionPeleas());
        Assert.True(sinObjeto.PuedeEliminarBonificacionPeleas());
    }

    [Fact]
    public void UnaConstruccionQueAcabaSeEjecutaUnaSolaVezYNoVuelveAlCargar()
    {
        Jugador();
        RefugioManager refugio = RefugioManager.GetInstancia();
        Correr(refugio.EmpezarConstruccionSala(4, TipoSala.Pesas, StandInPlayer.Host));
        int id = refugio.GetRecompensasSala(4)[0];

        // The saved build, as if it had been started with two seconds to go.
        GSData tiempos = Cargar();
        JObject documento = JObject.Parse(tiempos.JSON);
        documento["tiemposConstruccion"][id.ToString()]["tiempoFinalRecompensa"] = StandInPlayer.Now.AddSeconds(2).Ticks;
        documento["tiemposConstruccion"][id.ToString()]["tiempoRecompensa"] = "00:00:02";
        Tiempo.CargarDatos(new GSData(documento));

        GameSparksManager.GetInstancia().AñadirGameSparksObservador(this);
        try
        {
            Tiempo.EmpezarTemporizadores();
            StandInPlayer.RunSeconds(6);
            Tiempo.PararTemporizadores();
        }
        finally
        {
            GameSparksManager.GetInstancia().LimpiarObservadores();
        }

        Assert.Equal(1, recompensasTerminadas);
        Assert.Equal(0, refugio.GetEstaSiendoConstruida(4));
        GSData recargado = Cargar();
        Assert.False(recargado?.GetGSData("tiemposConstruccion")?.BaseData.ContainsKey(id.ToString()) ?? false);
        Assert.Equal(0, refugio.GetEstaSiendoConstruida(4));
        Assert.Empty(refugio.GetRecompensasSala(4));
    }

    [Fact]
    public void UnaCajaSoloCuentaMientrasSeAbreYTerminadaSigueAsiAlCargar()
    {
        Jugador();
        MonoBehaviour mono = StandInPlayer.Host;
        Correr(RefugioManager.GetInstancia().ComprarCaja(0, 0, mono));
        int id = JugadorManager.GetInstancia().GetCajasActuales()[0];
        Cargar();
        Tiempo.EmpezarTemporizadores();

        StandInPlayer.RunSeconds(3);
        Assert.Equal(TimeSpan.FromHours(2), Tiempo.GetTiempoRestanteRecompensa(id));
        Correr(Tiempo.CambiarAbriendoCaja(id, 1, mono));
        StandInPlayer.RunSeconds(3);
        Assert.InRange(Tiempo.GetTiempoRestanteRecompensa(id), TimeSpan.FromHours(2) - TimeSpan.FromSeconds(4), TimeSpan.FromHours(2) - TimeSpan.FromSeconds(2));
        Assert.Equal(0, Tiempo.GetDatosRecompensa(id)["CajaTerminada"]);

        // An ad's cut that covers the rest finishes the box.
        Correr(Tiempo.ActualizarReducirTiempoFinalCaja(id, TimeSpan.FromHours(2), mono));
        Tiempo.PararTemporizadores();
        Assert.Equal(1, Tiempo.GetDatosRecompensa(id)["CajaTerminada"]);

        Cargar();
        Assert.Equal(new Dictionary<string, int> { ["AbriendoCaja"] = 1, ["CalidadCaja"] = 0, ["CajaTerminada"] = 1 }, Tiempo.GetDatosRecompensa(id));
        Assert.Equal(TimeSpan.Zero, Tiempo.GetTiempoRestanteRecompensa(id));
    }
}
