using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Current value of a stat and the cap it can reach.
/// </summary>
[System.Serializable]
public class DatosEstadistica
{
    public int valorActual;
    public int valorMaximo;
}

/// <summary>
/// Saved state of one owned fighter; naturalezaOriginal keeps the starting nature alongside the
/// current one.
/// </summary>
[System.Serializable]
public class DatosGuardadoLuchador
{
    public int id;
    public int idJson;
    public int calidad;//calidad
    /// <summary>
    /// Per-fight training bonus that resets weekly.
    /// </summary>
    public int bonificacionesPeleas;//entrenamiento que se resetea cada semana
    public DatosEstadistica vida;
    public DatosEstadistica defensa;
    public DatosEstadistica fuerza;
    public DatosEstadistica tecnica;
    public DatosEstadistica agilidad;
    public DatosNivel nivel;
    public Naturaleza naturaleza;
    public Naturaleza naturalezaOriginal;
    public Estado estado;//estado actual del luchador(Fatigado, confianza)
    public int objeto; //model que llevas equipado
    public List<DatosMovimiento> movimientos;//id movimiento y id naturaleza de cada movimiento
}

[System.Serializable]
public class DatosMovimiento
{
    public int naturaleza;
    public int id;
}

[System.Serializable]
public class DatosNivel
{
    public int nivelActual;
    public int experienciaActual;
    public int experienciaMaxima;
}
