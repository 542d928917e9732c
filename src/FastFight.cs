using Newtonsoft.Json;
using GameSparks.Core;
using System;

/// <summary>
/// Clase Modelo que maneja la funcionalidad del modo FastFight. Genera un rival a partir de las estadisticas
/// del luchador del usuario
/// </summary>
[Serializable]
public class FastFight
{
    #region Atributos
    private LuchadorCombate rival;

    private const int topePersonajesAzul = 9;
    private const int topePersonajesRojo = 8;
    private const int topePersonajesVerde = 9;
    private const int topePersonajesAmarillo = 9;
    #endregion

    /// <summary>
    /// Constructora de la clase modelo FastFight. El rival es nulo hasta que se le generen
    /// las estadisticas
    /// </summary>
    public FastFight()
    {
        rival = null;
    }

    /// <summary>
    /// Genera un rival nuevo con las estadisticas del luchador del usuario calculadas y sus movimientos generados en
    /// funcion de su nivel, su naturaleza y una probabilidad de quedarse sin naturaleza y ser gris
    /// </summary>
    public void GenerarRival()
    {
        // Needs ModosManager to already hold the player's fighter; the rival is scaled from it.
        LuchadorCombate leader = ModosManager.GetInstancia().GetLuchadorIndividual();
        // The body colour is a random value from 1 to 4; the upper bound of 5 is exclusive.
        int probabilidadNaturaleza = UnityEngine.Random.Range(1, 5);
        int topeBichos;
        switch (probabilidadNaturaleza)
        {
            case 1:
                topeBichos = topePersonajesAzul;
                break;
            case 2:
                topeBichos = topePersonajesRojo;
                break;
            case 3:
                topeBichos = topePersonajesVerde;
                break;
            case 4:
                topeBichos = topePersonajesAmarillo;
                break;
            default:
                topeBichos = 1;
                break;
        }

        // 1 chance in 10 (a roll of 0 out of 0..9) makes the rival grey, while it keeps the body
        // drawn for probabilidadNaturaleza.
        int probabilidad = UnityEngine.Random.Range(0, 10);
        int naturaleza;

        if (probabilidad < 1)
        {
            naturaleza = 0;
        }
        else
        {
            naturaleza = probabilidadNaturaleza;
        }

        // The minimum is clamped to 1 so that the lower bound of the range stays positive.
        int estadisticaMinimaAtaque = leader.Ataque - 5;
        int estadisticaMinimaDefensa = leader.Defensa - 5;
        int estadisticaMinimaTecnica = leader.Tecnica - 5;
        int estadisticaMinimaAgilidad = leader.Agilidad - 5;

        //Evitar que se quedara en negativos
        if (estadisticaMinimaAtaque < 1)
        {
            estadisticaMinimaAtaque = 1;
        }
        if (estadisticaMinimaDefensa < 1)
        {
            estadisticaMinimaDefensa = 1;
        }
        if (estadisticaMinimaTecnica < 1)
        {
            estadisticaMinimaTecnica = 1;
        }
        if (estadisticaMinimaAgilidad < 1)
        {
            estadisticaMinimaAgilidad = 1;
        }


        // Each combat stat is drawn from [player - 5, player + 1] and then has 1 added, giving
        // player - 4 .. player + 2. For example, an attack of 20 gives 16..22. Life is drawn from
        // Hp - 20 to Hp + 9 with no clamp.
        rival = new LuchadorCombate(UnityEngine.Random.Range(0, topeBichos),
            UnityEngine.Mathf.Abs(UnityEngine.Random.Range(estadisticaMinimaAtaque, leader.Ataque + 2) + 1),
            UnityEngine.Mathf.Abs(UnityEngine.Random.Range(estadisticaMinimaTecnica, leader.Tecnica + 2) + 1),
            UnityEngine.Mathf.Abs(UnityEngine.Random.Range(estadisticaMinimaAgilidad, leader.Agilidad + 2) + 1),
            UnityEngine.Mathf.Abs(UnityEngine.Random.Range(estadisticaMinimaDefensa, leader.Defensa + 2) + 1),
            UnityEngine.Random.Range(leader.Hp - 20, leader.Hp + 10), leader.Nivel, naturaleza, probabilidadNaturaleza, 0);

        int movimientoRandom;

        // Same move tier rule as in the club mode: level - 1, capped at 7.
        if (rival.Nivel <= 8)
        {
            movimientoRandom = rival.Nivel - 1;
        }
        else
        {
            movimientoRandom = 7;
        }

        switch (rival.Naturaleza)
        {
            case 0:
                rival.AddMovimiento(new Movimiento(0, movimientoRandom));
                rival.AddMovimiento(new Movimiento(0, movimientoRandom + 9));
                rival.AddMovimiento(new Movimiento(0, movimientoRandom + 17));
                break;

            case 1:
                rival.AddMovimiento(new Movimiento(1, movimientoRandom));
                rival.AddMovimiento(new Movimiento(1, movimientoRandom + 8));
                rival.AddMovimiento(new Movimiento(1, movimientoRandom + 16));
                break;

            case 2:
                rival.AddMovimiento(new Movimiento(2, movimientoRandom));
                rival.AddMovimiento(new Movimiento(2, movimientoRandom + 8));
                rival.AddMovimiento(new Movimiento(2, movimientoRandom + 16));
                break;

            case 3:
                rival.AddMovimiento(new Movimiento(3, movimientoRandom));
                rival.AddMovimiento(new Movimiento(3, movimientoRandom + 8));
                rival.AddMovimiento(new Movimiento(3, movimientoRandom + 16));
                break;

            case 4:
                rival.AddMovimiento(new Movimiento(4, movimientoRandom));
                rival.AddMovimiento(new Movimiento(4, movimientoRandom + 8));
                rival.AddMovimiento(new Movimiento(4, movimientoRandom + 16));
                break;
        }
    }

    /// <summary>
    /// Obtiene el rival modelo de la clase FastFight
    /// </summary>
    /// <returns></returns>
    public LuchadorCombate GetRival()
    {
        return rival;
    }

    /// <summary>
    /// Obtiene la recompensa final a dar en el combate dependiendo de su nivel
    /// </summary>
    /// <returns>int con la recompensa final del combate</returns>
    public int Recompensa()
    {
        // The reward is 400 per rival level, from 1 to 10; any other level gives 0. GenerarRival
        // must be called before this, or rival is null.
        switch (rival.Nivel)
        {
            case 1:
                return 400;
            case 2:
                return 800;
            case 3:
                return 1200;
            case 4:
                return 1600;
            case 5:
                return 2000;
            case 6:
                return 2400;
            case 7:
                return 2800;
            case 8:
                return 3200;
            case 9:
                return 3600;
            case 10:
                return 4000;
            default:
                return 0;
        }
    }
}
