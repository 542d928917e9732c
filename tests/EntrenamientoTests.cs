/*
 * Checks the shelter rooms that hold fighters: training, operations, fusion and the infirmary.
 * Each test starts one player in its own folder, builds rooms by running RefugioManager coroutines
 * directly and playing out their build time, then drives the room windows with typed commands and
 * reads the show output. Reopening SplashScreen at the end proves what was saved: fighter states
 * and stats, room contents and currencies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EntrenamientoTests
{
    /// <summary>
    /// xUnit makes one instance per test, so each test saves into its own new folder.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "entrenamiento-" + Guid.NewGuid());

    /// <summary>A room of the type in the slot, built as the build window starts it, and its build time played.</summary>
    private static void Construir(int sala, TipoSala tipo)
    {
        // RunCoroutine starts the build without the build window; the build time is taken as
        // hours, so a value of 2 becomes wait 7200.
        StandInPlayer.RunCoroutine(RefugioManager.GetInstancia().EmpezarConstruccionSala(sala, tipo, StandInPlayer.Host));
        Escena.Jugar("wait " + RefugioManager.GetInstancia().GetTiempoConstruccionSala(tipo) * 3600);
    }

    /// <summary>
    /// The fighter id at a room position is the Luchador entry of the reward data the room keeps
    /// for that position.
    /// </summary>
    private static int IdLuchadorEnSala(int sala, int posicion) =>
        TiempoManager.GetInstancia().GetDatosRecompensa(RefugioManager.GetInstancia().GetRecompensasSala(sala)[posicion])["Luchador"];

    /// <summary>Row i of the fighter list ("FilaLuchador" rows of VistaScrollView), its sheet and Select.</summary>
    private static string[] Elegir(int fila) =>
        new[] { "wait 1", "tap VistaScrollView/Content/FilaLuchador(Clone)#" + fila + "/Luchador0", "tap VistaInfoPersonaje/Seleccionar", "wait 1" };

    [Fact]
    public void LuchadorEntrenaSubeFuerzaYSaleDeLaSala()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Construir(4, TipoSala.Pesas);
        // Opens room 4, taps Add on the first of the two fighter slots, picks row 0 of the list
        // and prints the room.
        string salida = Escena.Jugar(new[] { "Sala4.SalaPulsada", "tap VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]/Vacio/AñadirLuchador" }
            .Concat(Elegir(0)).Concat(new[] { "show VistaSalaEntrenamientoOcio" }).ToArray());
        int id = IdLuchadorEnSala(4, 0);
        Luchador luchador = LuchadoresManager.GetInstancia().GetLuchadorID(id);
        int fuerza = luchador.GetValorActualFuerza();
        Assert.Equal(Estado.Pesas, luchador.GetEstado());
        Assert.Contains("Nombre: \"" + luchador.GetNombre() + "\"", salida);
        Assert.Contains("Estadistica: \"" + fuerza + " / " + luchador.GetValorMaximoNivelFuerza() + "\"", salida);
        // The countdown starts just under five minutes, so it reads 4m plus some seconds.
        Assert.Matches("Tiempo: \"4m \\d+s\"", salida);
        Assert.Contains("InfoVacio: \"Empty\"", salida);

        // 300 seconds covers the whole countdown, and one session must raise strength by exactly
        // one.
        salida = Escena.Jugar("wait 300", "show VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]");
        Assert.Contains("Estadistica: \"" + (fuerza + 1) + " / ", salida);

        // Removing asks first: the popup text is shown, then Accept frees the slot, which shows
        // its Add button again.
        salida = Escena.Jugar("tap VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]/Luchador/QuitarLuchador",
            "show VistaSalaEntrenamientoOcio/PopUpAviso", "tap VistaSalaEntrenamientoOcio/PopUpAviso/Aceptar", "wait 1",
            "show VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]");
        Assert.Contains("remove " + luchador.GetNombre() + " from the training room?", salida);
        Assert.Contains("AñadirLuchador: button", salida);

        // Reopening the app checks the saved state: the extra strength kept, the fighter free and
        // room 4 empty.
        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        luchador = LuchadoresManager.GetInstancia().GetLuchadorID(id);
        Assert.Equal(fuerza + 1, luchador.GetValorActualFuerza());
        Assert.Equal(Estado.Libre, luchador.GetEstado());
        Assert.Equal(0, RefugioManager.GetInstancia().GetNumeroPersonasSala(4));
    }

    [Fact]
    public void SalaOperacionesMuestraSuBonificacion()
    {
        Escena.NuevoJugador(carpeta, "Bea");
        // A new operations room is at level 1 with a 5% bonus and a 20000 upgrade cost.
        Construir(4, TipoSala.Operaciones);
        string salida = Escena.Jugar("Sala4.SalaPulsada", "show VistaSalaOperaciones");
        Assert.Contains("Nivel: \"Lv 1\"", salida);
        Assert.Contains("BonificacionRecursos: \"5%\"", salida);
        Assert.Contains("DineroMejorarSala: \"20000\"", salida);
    }

    /// <summary>Hires green fighters as the shop does until two free ones are the same fighter of the same quality.</summary>
    private static (int, int) DosLuchadoresIguales()
    {
        LuchadoresManager modelo = LuchadoresManager.GetInstancia();
        // At most 200 hires; ids above 2 are taken as the hired fighters, so the player's first
        // fighters are never paired.
        for (int i = 0; i < 200; i++)
        {
            StandInPlayer.RunCoroutine(modelo.CrearLuchador(Naturaleza.Verde, StandInPlayer.Host));
            List<Luchador> nuevos = modelo.GetLuchadoresID().Where(x => x > 2).Select(modelo.GetLuchadorID).ToList();
            // Groups by the pair (GetIdJson, GetCalidad); the first group of two or more gives its
            // first and last fighter as base and support.
            var iguales = nuevos.GroupBy(l => (l.GetIdJson(), l.GetCalidad())).FirstOrDefault(g => g.Count() > 1);
            if (iguales != null)
            {
                return (iguales.First().GetId(), iguales.Last().GetId());
            }
            // When no more can be hired, the oldest hired fighter is deleted to make room, so the
            // loop can keep trying.
            if (!modelo.PuedeCrearLuchador())
            {
                StandInPlayer.RunCoroutine(modelo.EliminarLuchador(nuevos[0], StandInPlayer.Host));
            }
        }
        throw new Exception("no two equal fighters");
    }

    [Fact]
    public void FusionEligeBaseYSoporteCuentaAtrasYAcabaConDientes()
    {
        Escena.NuevoJugador(carpeta, "Cris");
        Construir(5, TipoSala.Fusion);
        (int idBase, int idSoporte) = DosLuchadoresIguales();
        LuchadoresManager modelo = LuchadoresManager.GetInstancia();
        int calidad = modelo.GetLuchadorID(idBase).GetCalidad();
        // The base row is the fighter's index among all fighters of quality below 3, the rows the
        // base list is expected to show.
        int filaBase = modelo.GetLuchadoresID().FindAll(x => modelo.GetLuchadorID(x).GetCalidad() < 3).IndexOf(idBase);
        // The support row counts only fighters that could join the base: same quality, same
        // GetIdJson, originally green, and not the base itself.
        int filaSoporte = modelo.GetLuchadoresID().FindAll(x => x != idBase && modelo.GetLuchadorID(x).GetCalidad() == calidad
            && modelo.GetLuchadorID(x).GetIdJson() == modelo.GetLuchadorID(idBase).GetIdJson()
            && modelo.GetLuchadorID(x).GetNaturalezaOriginal() == Naturaleza.Verde).IndexOf(idSoporte);

        // Tapping the support's Select before a base is chosen must fail; then come base, support,
        // start and accept, and AcabarFusion right away must meet a lack of teeth.
        string salida = Escena.Jugar(new[] { "Sala5.SalaPulsada", "tap VistaSalaFusion/SoporteSeleccionar/Seleccionar",
            "tap VistaSalaFusion/BaseSeleccionar/Seleccionar" }.Concat(Elegir(filaBase))
            .Concat(new[] { "tap VistaSalaFusion/SoporteSeleccionar/Seleccionar" }).Concat(Elegir(filaSoporte))
            .Concat(new[] { "tap VistaSalaFusion/EmpezarFusion", "tap VistaSalaFusion/PopUpAviso/Aceptar", "wait 2",
                "show VistaSalaFusion", "tap VistaSalaFusion/AcabarFusion", "show VistaSalaFusion/PopUpAviso" }).ToArray());
        Assert.Contains("Seleccionar is not interactable", salida);
        // A fusion lasts a day, so with about a second gone the countdown reads 23h 59m.
        Assert.Matches("Tiempo: \"23h 59m \\d+s\"", salida);
        Assert.Contains("Dientes: \"288\"", salida);
        Assert.Contains("You haven't got enough teeth", salida);
        Assert.Equal(Estado.Fusion, modelo.GetLuchadorID(idSoporte).GetEstado());

        int dientes = MonedaManager.GetInstancia().GetCantidadActualDientes();
        // 72000 seconds is 20 hours, which leaves about four of the 24 and a finishing price of 48
        // teeth, against 288 at the start; both prices fit 12 teeth for each started hour.
        salida = Escena.Jugar("wait 72000", "tap VistaSalaFusion/AcabarFusion", "tap VistaSalaFusion/PopUpAviso/Aceptar", "wait 2",
            "show VistaSalaFusion/PanelFusionTerminada");
        Assert.Contains("Fusion complete!", salida);
        // Names by quality from 0: a fighter of quality 0 becomes quality 1 and the panel must say
        // Silver.
        Assert.Contains(new[] { "Bronze", "Silver", "Gold", "Platinum" }[calidad + 1], salida);
        Assert.Equal(dientes - 48, MonedaManager.GetInstancia().GetCantidadActualDientes());

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        modelo = LuchadoresManager.GetInstancia();
        Assert.Equal(calidad + 1, modelo.GetLuchadorID(idBase).GetCalidad());
        Assert.Equal(Estado.Libre, modelo.GetLuchadorID(idBase).GetEstado());
        // The support is used up: its id is gone after the reload and room 5 holds no fighters.
        Assert.DoesNotContain(idSoporte, modelo.GetLuchadoresID());
        Assert.Empty(RefugioManager.GetInstancia().GetRecompensasSala(5));
    }

    [Fact]
    public void EnfermeriaCuraConDientesYConAnuncio()
    {
        Escena.NuevoJugador(carpeta, "Dani");
        foreach (int id in new[] { 0, 1 })
        {
            // Fighters 0 and 1 go straight into infirmary room 3 through the manager, without the
            // window.
            StandInPlayer.RunCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, id, StandInPlayer.Host));
        }
        LuchadoresManager modelo = LuchadoresManager.GetInstancia();
        int dientes = MonedaManager.GetInstancia().GetCantidadActualDientes();
        string salida = Escena.Jugar("Sala3.SalaPulsada", "wait 1", "show VistaSalaEnfermeria",
            "tap VistaSalaEnfermeria/Content/FilaEnfermeria(Clone)/Luchador0/Curar", "show VistaSalaEnfermeria/PanelAcabarTiempoEnfermeria",
            "tap VistaSalaEnfermeria/PanelAcabarTiempoEnfermeria/PagarDientes", "wait 2");
        Assert.Contains("Nombre: \"" + modelo.GetLuchadorID(0).GetNombre() + "\"", salida);
        Assert.Contains("Nombre: \"" + modelo.GetLuchadorID(1).GetNombre() + "\"", salida);
        // The heal offer shows a countdown of 2m plus seconds and a finishing price of one tooth;
        // paying it frees fighter 0 at once.
        Assert.Matches("Heal now:\n2m \\d+s", salida);
        Assert.Contains("Finish now: 1", salida);
        Assert.Equal(dientes - 1, MonedaManager.GetInstancia().GetCantidadActualDientes());
        Assert.Equal(Estado.Libre, modelo.GetLuchadorID(0).GetEstado());

        // The second fighter is healed by watching an ad: the teeth stay at the earlier value, and
        // the heal-now line is gone because no sick fighter is left.
        salida = Escena.Jugar("tap VistaSalaEnfermeria/Content/FilaEnfermeria(Clone)/Luchador0/Curar",
            "tap VistaSalaEnfermeria/PanelAcabarTiempoEnfermeria/VerAnuncio", "wait 3", "show VistaSalaEnfermeria");
        Assert.DoesNotContain("Heal now", salida);
        Assert.Equal(dientes - 1, MonedaManager.GetInstancia().GetCantidadActualDientes());
        Assert.Equal(Estado.Libre, modelo.GetLuchadorID(1).GetEstado());
        Assert.Empty(RefugioManager.GetInstancia().GetRecompensasSala(3));

        // Three fighters take two rows: the list grows in height, not in width.
        foreach (int id in new[] { 0, 1, 2 })
        {
            StandInPlayer.RunCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, id, StandInPlayer.Host));
        }
        // Width 300 and height 0 are set before the room opens again, so only the rebuild of the
        // rows can change them.
        RectTransform filas = UnityEngine.Object.FindObjectOfType<VistaSalaEnfermeria>().Content;
        filas.sizeDelta = new Vector2(300, 0);
        Escena.Jugar("Sala3.SalaPulsada", "wait 1");
        Assert.Equal(300, filas.sizeDelta.x);
    }
}
