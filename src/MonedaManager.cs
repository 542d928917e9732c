using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;

/// <summary>
/// Coins (dinero) and teeth (dientes, the premium currency) of the player, and every price the
/// shop and the timers ask for. Each change is saved through GameSparksManager and then told to
/// the IMonedaObservador observers.
/// </summary>
[System.Serializable]
public class MonedaManager
{
    private static MonedaManager instancia;

    // One tooth for each started block of this many minutes when a timer is finished at once.
    private const double MinutosPorDiente = 5;

    // Coin packs bought with teeth: cost in teeth and coins given, by shop position.
    private static readonly int[] CosteDinero = { 50, 240, 900 };
    private static readonly int[] ValorDinero = { 5000, 25000, 100000 };

    // Teeth packs bought with real money: price in dollars and teeth given, by shop position.
    private static readonly float[] CosteDientes = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };
    private static readonly int[] ValorDientes = { 80, 500, 1200, 2500, 6500, 14000 };

    // Boxes by quality: simple, strong, golden.
    private static readonly int[] CosteCaja = { 2000, 8000, 20000 };

    // Selling price of a fighter by quality 0 to 3.
    private static readonly int[] PrecioVenderLuchador = { 500, 1500, 4000, 10000 };

    private const int CosteLuchador = 5000;
    private const int CosteObreroPorObrero = 10000;
    private const int CosteObjetoPorNivel = 1000;
    private const int CosteMovimientoPorNivel = 800;

    private readonly List<IMonedaObservador> observadores;

    private int dinero;
    private int dientes;

    private MonedaManager()
    {
        observadores = new List<IMonedaObservador>();
    }

    public static MonedaManager GetInstancia()
    {
        if (instancia == null)
        {
            instancia = new MonedaManager();
        }
        return instancia;
    }

    /// <summary>
    /// Reads the "monedas" part of the player's document; a missing part or key leaves 0.
    /// </summary>
    public void CargarDatos(GSData data)
    {
        dinero = 0;
        dientes = 0;
        if (data != null)
        {
            dinero = data.GetInt("dinero") ?? 0;
            dientes = data.GetInt("dientes") ?? 0;
        }
    }

    public int GetCantidadActualDinero()
    {
        return dinero;
    }

    public int GetCantidadActualDientes()
    {
        return dientes;
    }

    public IEnumerator AñadirCantidadDinero(int cantidad, MonoBehaviour mono)
    {
        dinero += cantidad;
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarDinero(dinero, mono));
        ActualizarObservadores();
    }

    /// <summary>
    /// Callers check PuedeComprarObjetoConDinero first; the amount is not checked here.
    /// </summary>
    public IEnumerator EliminarCantidadDinero(int cantidad, MonoBehaviour mono)
    {
        dinero -= cantidad;
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarDinero(dinero, mono));
        ActualizarObservadores();
    }

    public IEnumerator AñadirCantidadDientes(int cantidad, MonoBehaviour mono)
    {
        dientes += cantidad;
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarDientes(dientes, mono));
        ActualizarObservadores();
    }

    /// <summary>
    /// Callers check PuedeComprarObjetoConDientes first; the amount is not checked here.
    /// </summary>
    public IEnumerator EliminarCantidadDientes(int cantidad, MonoBehaviour mono)
    {
        dientes -= cantidad;
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarDientes(dientes, mono));
        ActualizarObservadores();
    }

    public bool PuedeComprarObjetoConDinero(int dinero)
    {
        return this.dinero >= dinero;
    }

    public bool PuedeComprarObjetoConDientes(int dientes)
    {
        return this.dientes >= dientes;
    }

    /// <summary>
    /// Teeth to finish a timer now: one for each started block of five minutes left, none once
    /// the timer has ended.
    /// </summary>
    public int GetCantidadDientesTiempo(double minutos)
    {
        if (minutos <= 0)
        {
            return 0;
        }
        return (int)Math.Ceiling(minutos / MinutosPorDiente);
    }

    public int GetCosteCaja(int calidad)
    {
        return CosteCaja[calidad];
    }

    public int GetCosteDinero(int posicion)
    {
        return CosteDinero[posicion];
    }

    public int GetValorDinero(int posicion)
    {
        return ValorDinero[posicion];
    }

    public float GetCosteDientes(int posicion)
    {
        return CosteDientes[posicion];
    }

    public int GetValorDientes(int posicion)
    {
        return ValorDientes[posicion];
    }

    public int GetCosteDineroLuchador()
    {
        return CosteLuchador;
    }

    /// <summary>
    /// Each worker costs more than the last: the price grows with the workers already hired.
    /// </summary>
    public int GetCosteDineroObrero(int obrerosActuales)
    {
        return CosteObreroPorObrero * obrerosActuales;
    }

    public int GetCosteDineroObjeto(int nivel)
    {
        return CosteObjetoPorNivel * nivel;
    }

    public int GetCosteDineroMovimiento(int nivel)
    {
        return CosteMovimientoPorNivel * nivel;
    }

    public int GetPrecioVenderLuchador(int calidad)
    {
        return PrecioVenderLuchador[calidad];
    }

    public void AñadirObservador(IMonedaObservador observador)
    {
        if (observador != null)
            observadores.Add(observador);
    }

    public void EliminarObservador(IMonedaObservador observador)
    {
        observadores.Remove(observador);
    }

    public void ActualizarObservadores()
    {
        foreach (IMonedaObservador observador in observadores)
        {
            observador.ActualizarMonedaObservador();
        }
    }

    public void LimpiarObservadores()
    {
        observadores.Clear();
    }
}
