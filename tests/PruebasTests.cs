/*
 * End-to-end checks of the Prueba and PruebaRefugio scenes. Each test creates a player in its own
 * folder, opens a scene the way the start program does, drives it with Escena.Jugar commands and
 * searches the returned text. Reopening the scene between steps loads the player again from the
 * folder, so later assertions check what was stored rather than what the screen showed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test writes its player into
    /// its own empty temporary folder and no saved data carries over between tests.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "pruebas-" + Guid.NewGuid());

    /// <summary>The start program opening a scene by name on the folder's player, as its Main does.</summary>
    private void Abrir(string escena)
    {
        Escena.Abrir(carpeta, escena);
        Escena.NuevoArranque();
        Program.RegistrarEscenas();
        Program.EscenaInicial(escena);
    }

    [Fact]
    public void PruebaCreaSubeYEliminaUnLuchador()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Abrir("Prueba");
        // The bench shows the fighter just created (the newest id), wherever the sorted list puts it, with the new count.
        string salida = Escena.Jugar("Prueba.CrearLuchador", "show Prueba");
        LuchadoresManager manager = LuchadoresManager.GetInstancia();
        // Ids only grow, so Max picks the fighter that CrearLuchador just made; the three starting
        // fighters plus this one give the count of 4.
        Luchador creado = manager.GetLuchadorID(manager.GetLuchadoresID().Max());
        int fuerza = creado.GetValorActualFuerza();
        Assert.Contains("Luchadores actuales del usuario: 4", salida);
        Assert.Contains("Nombre: " + creado.GetNombre() + "\n", salida);
        // Writing 1 to puntosFuerza and calling AñadirPuntosEstadisticas 0 spends one point on
        // strength, so a value of 12, for example, shows as 13.
        salida = Escena.Jugar("write Prueba/puntosFuerza 1", "Prueba.AñadirPuntosEstadisticas 0", "show Prueba/infoPersonaje");
        Assert.Contains("Fuerza:\n   Valor actual: " + (fuerza + 1), salida);

        // Reopening reloads the player from the folder, so the raised strength read here proves it
        // was saved.
        Abrir("Prueba");
        manager = LuchadoresManager.GetInstancia();
        Assert.Equal(fuerza + 1, manager.GetLuchadorID(creado.GetId()).GetValorActualFuerza());
        // Browsing to it again and deleting it shows the new count.
        salida = Escena.Jugar(Enumerable.Repeat("Prueba.Siguiente", manager.GetLuchadoresID().IndexOf(creado.GetId()))
            .Concat(new[] { "Prueba.EliminarLuchador", "show Prueba/luchadoresActuales" }).ToArray());
        // The bench starts at the first id of GetLuchadoresID, so Siguiente is pressed as many
        // times as the new fighter's index: at index 3 that is three presses before
        // EliminarLuchador.
        Assert.Contains("Luchadores actuales del usuario: 3", salida);

        Abrir("Prueba");
        // After another reload the deleted id is gone and only the three other fighters remain.
        Assert.DoesNotContain(creado.GetId(), LuchadoresManager.GetInstancia().GetLuchadoresID());
        Assert.Equal(3, LuchadoresManager.GetInstancia().GetLuchadoresID().Count);
    }

    [Fact]
    public void PruebaRefugioConstruyeMejoraDestruyeYCambiaPersonas()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Abrir("PruebaRefugio");
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();
        // Type 4 and slot 4 build a Pesas in slot 4; slot 1, which holds the Trono, then gets an
        // upgrade and one person.
        string salida = Escena.Jugar("write PruebaRefugio/SliderTipoSala 4", "write PruebaRefugio/SliderCrearSala 4", "PruebaRefugio.CrearSala",
            "write PruebaRefugio/SliderMejorarSala 1", "PruebaRefugio.SubirNivelSala", "wait 1",
            "write PruebaRefugio/SliderAñadirEliminarPersona 1", "PruebaRefugio.AñadirPersonaSala");
        Assert.Contains("Sala: Pesas   Nivel de sala: 1", salida);
        Assert.Contains("Sala: Trono   Nivel de sala: 1   Numero personas en la sala: 1", salida);

        Abrir("PruebaRefugio");
        RefugioManager refugio = RefugioManager.GetInstancia();
        Assert.Equal(TipoSala.Pesas, refugio.GetTipoSala(4));
        // A value of 1 means the Trono upgrade is still under way after the reload; the one-second
        // wait does not finish it.
        Assert.Equal(1, refugio.GetEstaSiendoMejorada(1));
        Assert.Equal(1, refugio.GetNumeroPersonasSala(1));
        // Both charges, 1000 for building and 2000 for upgrading, are still taken after the
        // reload.
        Assert.Equal(dinero - 1000 - 2000, MonedaManager.GetInstancia().GetCantidadActualDinero());
        Escena.Jugar("write PruebaRefugio/SliderDestruirSala 4", "PruebaRefugio.DestruirSala",
            "write PruebaRefugio/SliderAñadirEliminarPersona 1", "PruebaRefugio.EliminarPersonaSala");

        Abrir("PruebaRefugio");
        // Destroying frees slot 4 and removing the person empties the Trono, and both changes
        // survive the reload.
        Assert.Equal(TipoSala.SinConstruir, RefugioManager.GetInstancia().GetTipoSala(4));
        Assert.Equal(0, RefugioManager.GetInstancia().GetNumeroPersonasSala(1));
    }
}
