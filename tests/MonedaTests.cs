/*
 * Checks a teeth purchase made from the store room. The first attempt is rejected by StandInStore
 * and must leave both balances untouched; PagarSiguienteCompra then lets the 500-teeth buy go
 * through. Reopening SplashScreen on the same folder proves the new total was saved and not only
 * shown on screen.
 */
using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

public class MonedaTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "moneda-" + Guid.NewGuid());

    private static int Dientes() => MonedaManager.GetInstancia().GetCantidadActualDientes();

    [Fact]
    public void CompraDeDientesRechazadaPorLaTiendaNoCambiaElSaldoYLaPagadaGuardaLosDientesDelPaquete()
    {
        Escena.NuevoJugador(carpeta, "Tendero");
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero(), dientes = Dientes();
        string salida = Escena.Jugar("Sala2.SalaPulsada", "VistaSalaTienda.Comprar80Dientes", "wait 1", "show VistaSalaTienda/PopUpCompraOnline");
        Assert.Contains("Mensaje: \"There was a problem with your purchase. Try again.\"", salida);
        Assert.Equal(dientes, Dientes());
        Assert.Equal(dinero, MonedaManager.GetInstancia().GetCantidadActualDinero());

        // The flag is set just before the 500-teeth buy, so this purchase is paid and the 80-teeth
        // one above stays rejected.
        StandInStore.PagarSiguienteCompra = true;
        salida = Escena.Jugar("VistaSalaTienda.Comprar500Dientes", "wait 1", "show VistaSalaTienda/PopUpCompraOnline");
        Assert.Contains("Mensaje: \"Your purchase was completed successfully.\"", salida);

        // What the next sign-in loads is what was saved.
        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(dientes + 500, Dientes());
    }
}
