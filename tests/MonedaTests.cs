using System;
using System.IO;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MonedaTests
{
    // A fresh player on fresh files, signed in, holding the given coins and teeth, in a shop.
    private static VistaSalaTienda TiendaConSaldo(int dinero, int dientes)
    {
        string carpeta = Path.Combine(Path.GetTempPath(), "moneda-" + Guid.NewGuid());
        Directory.CreateDirectory(carpeta);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(carpeta, "PlayerPrefs.json"));
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", Path.Combine(carpeta, "GameSparks.json"));
        Escena.NuevoArranque();
        bool dentro = false;
        new DeviceAuthenticationRequest().SetDisplayName("Tendero").Send(r => dentro = !r.HasErrors);
        Assert.True(StandInPlayer.RunUntil(() => dentro, 5));
        MonedaManager.GetInstancia().CargarDatos(new GSData(new JObject { ["dinero"] = dinero, ["dientes"] = dientes }));
        VistaSalaTienda vista = new GameObject("Tienda").AddComponent<VistaSalaTienda>();
        StandInPlayer.RunFrame();
        return vista;
    }

    private static string MensajeCompra(VistaSalaTienda vista) =>
        vista.PopUpCompraOnline.transform.Find("Mensaje").GetComponent<Text>().text;

    [Fact]
    public void CompraDeDientesRechazadaPorLaTiendaNoCambiaElSaldo()
    {
        VistaSalaTienda vista = TiendaConSaldo(1000, 30);

        vista.Comprar80Dientes();
        StandInPlayer.RunSeconds(0.5f);

        Assert.Equal("There was a problem with your purchase. Try again.", MensajeCompra(vista));
        Assert.Equal(30, MonedaManager.GetInstancia().GetCantidadActualDientes());
        Assert.Equal(1000, MonedaManager.GetInstancia().GetCantidadActualDinero());
    }

    [Fact]
    public void CompraPagadaGuardaLosDientesDelPaqueteEnElServidor()
    {
        VistaSalaTienda vista = TiendaConSaldo(1000, 30);

        StandInStore.PagarSiguienteCompra = true;
        vista.Comprar500Dientes();
        Assert.True(StandInPlayer.RunUntil(() => MensajeCompra(vista) != "", 5));

        Assert.Equal("Your purchase was completed successfully.", MensajeCompra(vista));
        Assert.Equal(530, MonedaManager.GetInstancia().GetCantidadActualDientes());
        // What the next sign-in loads is what was saved.
        GameSparksManager servidor = GameSparksManager.GetInstancia();
        Assert.True(StandInPlayer.RunCoroutine(servidor.CargarDatosJugador(StandInPlayer.Host)));
        MonedaManager.GetInstancia().CargarDatos(servidor.GetDatosJugador("monedas"));
        Assert.Equal(530, MonedaManager.GetInstancia().GetCantidadActualDientes());
    }

    [Fact]
    public void AcabarUnTiempoCuestaUnDientePorCadaCincoMinutosEmpezados()
    {
        MonedaManager moneda = MonedaManager.GetInstancia();
        moneda.CargarDatos(new GSData(new JObject { ["dinero"] = 0, ["dientes"] = 10 }));

        Assert.Equal(0, moneda.GetCantidadDientesTiempo(0));
        Assert.Equal(1, moneda.GetCantidadDientesTiempo(0.1));
        Assert.Equal(1, moneda.GetCantidadDientesTiempo(5));
        Assert.Equal(2, moneda.GetCantidadDientesTiempo(5.01));
        // Exactly enough teeth pays; one short does not.
        Assert.True(moneda.PuedeComprarObjetoConDientes(moneda.GetCantidadDientesTiempo(50)));
        Assert.False(moneda.PuedeComprarObjetoConDientes(moneda.GetCantidadDientesTiempo(50.5)));
    }
}
