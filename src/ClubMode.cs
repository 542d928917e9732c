using Newtonsoft.Json;
using GameSparks.Core;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// The campaign JSON is deserialized into these public fields, so their names must match the keys
/// in the files.
/// </summary>
[Serializable]
public class CombateClub
{
    public int recompensa;
    public List<RivalClub> rivales;
}

[Serializable]
public class Level
{
    public RecompensaJson recompensa;
    public List<CombateClub> combates;
}

[Serializable]
public class RecompensaJson
{
    public int dinero;
    public int objeto;
    public int movimiento;
    public int dientes;

}

[Serializable]
public class RivalClub
{
    public int fuerza;
    public int tecnica;
    public int agilidad;
    public int defensa;
    public int vida;
    public int nivel;
    public int naturaleza;
    /// <summary>
    /// pe is passed as the last argument to LuchadorCombate.
    /// </summary>
    public int pe;
}

/// <summary>
/// Clase Modelo que representa el modo club.
/// </summary>
[Serializable]
public class ClubMode
{
    #region Atributos
    private int nivel;
    private int batallaActual;
    private int recompensa;
    private int experiencia;
    private List<LuchadorCombate> rivales;

    [JsonIgnore]
    private readonly Level levelActual;

    private static string PathOne = "JSON/Campaign/Level1";
    private static string PathTwo = "JSON/Campaign/Level2";
    private static string PathThree = "JSON/Campaign/Level3";
    private static string PathFour = "JSON/Campaign/Level4";
    private static string PathFive = "JSON/Campaign/Level5";
    private static string PathSix = "JSON/Campaign/Level6";
    private static string PathSeven = "JSON/Campaign/Level7";
    private static string PathEight = "JSON/Campaign/Level8";
    private static string PathNine = "JSON/Campaign/Level9";
    private static string PathTen = "JSON/Campaign/Level10";
    private static string PathEleven = "JSON/Campaign/Level11";
    private static string PathTwelve = "JSON/Campaign/Level12";
    private static string PathThirteen = "JSON/Campaign/Level13";
    private static string PathFourteen = "JSON/Campaign/Level14";
    private static string PathFifteen = "JSON/Campaign/Level15";

    /// <summary>
    /// These are the number of fighter bodies for each colour; they are used as the exclusive upper
    /// bound of a random index. FastFight has its own copy of the same values.
    /// </summary>
    private const int topePersonajesAzul = 9;
    private const int topePersonajesRojo = 8;
    private const int topePersonajesVerde = 9;
    private const int topePersonajesAmarillo = 9;
    #endregion

    /// <summary>
    /// Constructora del objeto ClubMode, obtiene por parametros el nivel seleccionado, se inicia la recompensa
    /// y la batalla actual a 1, la experiencia a 0 y carga el archivo json del nivel del club dependiendo de su nivel
    /// </summary>
    /// <param name="level"></param>
    public ClubMode(int level)
    {
        // batallaActual is 1-based, and the methods below index the combat list with batallaActual
        // - 1.
        batallaActual = 1;
        recompensa = 0;
        experiencia = 0;
        nivel = level;
        rivales = new List<LuchadorCombate>();

        TextAsset archivoJSON;
        // Levels outside 1..15 fall back to the Level 1 file without any error.
        switch (nivel)
        {
            case 1:
                archivoJSON = Resources.Load<TextAsset>(PathOne);
                break;
            case 2:
                archivoJSON = Resources.Load<TextAsset>(PathTwo);
                break;
            case 3:
                archivoJSON = Resources.Load<TextAsset>(PathThree);
                break;
            case 4:
                archivoJSON = Resources.Load<TextAsset>(PathFour);
                break;
            case 5:
                archivoJSON = Resources.Load<TextAsset>(PathFive);
                break;
            case 6:
                archivoJSON = Resources.Load<TextAsset>(PathSix);
                break;
            case 7:
                archivoJSON = Resources.Load<TextAsset>(PathSeven);
                break;
            case 8:
                archivoJSON = Resources.Load<TextAsset>(PathEight);
                break;
            case 9:
                archivoJSON = Resources.Load<TextAsset>(PathNine);
                break;
            case 10:
                archivoJSON = Resources.Load<TextAsset>(PathTen);
                break;
            case 11:
                archivoJSON = Resources.Load<TextAsset>(PathEleven);
                break;
            case 12:
                archivoJSON = Resources.Load<TextAsset>(PathTwelve);
                break;
            case 13:
                archivoJSON = Resources.Load<TextAsset>(PathThirteen);
                break;
            case 14:
                archivoJSON = Resources.Load<TextAsset>(PathFourteen);
                break;
            case 15:
                archivoJSON = Resources.Load<TextAsset>(PathFifteen);
                break;
            default:
                archivoJSON = Resources.Load<TextAsset>(PathOne);
                break;
        }
        levelActual = JsonConvert.DeserializeObject<Level>(archivoJSON.ToString());
    }

    /// <summary>
    /// Aumenta la recompensa actual segun la recompensa de la batalla actual
    /// </summary>
    public void AumentarRecompensa()
    {
        // Call this before SiguienteBatalla, so that the reward of the combat just won is the one
        // added.
        recompensa += levelActual.combates[batallaActual - 1].recompensa;
    }

    /// <summary>
    /// Aumenta la batalla actual en una unidad
    /// </summary>
    public void SiguienteBatalla()
    {
        batallaActual++;
    }

    /// <summary>
    /// Genera una lista de 3 rivales con estamdisticas dadas en el archivo json del nivela jugar
    /// y le da movimientos al gris y/o a su naturaleza segun su nivel
    /// </summary>
    public void GenerarRivales()
    {
        List<LuchadorCombate> rivalesGenerados = new List<LuchadorCombate>();
        // Reads exactly three rivals; every combat in the JSON needs at least three, or the index
        // throws ArgumentOutOfRangeException.
        for (int i = 0; i < 3; i++)
        {
            RivalClub rival = levelActual.combates[batallaActual - 1].rivales[i];
            int probabilidadNaturaleza;
            // A colour of 0 in the JSON means the rival gets a random body colour from 1 to 4. Its
            // real colour stays rival.naturaleza, so it stays grey and uses grey moves.
            if (rival.naturaleza == 0)
            {
                probabilidadNaturaleza = UnityEngine.Random.Range(1, 5);
            }
            else
            {
                probabilidadNaturaleza = rival.naturaleza;
            }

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

            rivalesGenerados.Add(new LuchadorCombate(UnityEngine.Random.Range(0, topeBichos),
             rival.fuerza, rival.tecnica, rival.agilidad, rival.defensa, rival.vida, rival.nivel, rival.naturaleza, probabilidadNaturaleza, rival.pe));

            int movimientoRandom;

            // Move tier is level - 1, capped at 7. For example, level 3 gives tier 2, and level 10
            // gives tier 7.
            if (rival.nivel <= 8)
            {
                movimientoRandom = rival.nivel - 1;
            }
            else
            {
                movimientoRandom = 7;
            }

            // The grey file steps by 9 and then 8 between its three move groups, while the colour
            // files step by 8 each time. For example, tier 2 gives grey ids 2, 11, 19 and coloured
            // ids 2, 10, 18. Any colour outside 0..4 adds no moves.
            switch (rivalesGenerados[i].Naturaleza)
            {
                case 0:
                    rivalesGenerados[i].AddMovimiento(new Movimiento(0, movimientoRandom));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(0, movimientoRandom + 9));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(0, movimientoRandom + 17));
                    break;

                case 1:
                    rivalesGenerados[i].AddMovimiento(new Movimiento(1, movimientoRandom));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(1, movimientoRandom + 8));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(1, movimientoRandom + 16));
                    break;

                case 2:
                    rivalesGenerados[i].AddMovimiento(new Movimiento(2, movimientoRandom));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(2, movimientoRandom + 8));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(2, movimientoRandom + 16));
                    break;

                case 3:
                    rivalesGenerados[i].AddMovimiento(new Movimiento(3, movimientoRandom));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(3, movimientoRandom + 8));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(3, movimientoRandom + 16));
                    break;

                case 4:
                    rivalesGenerados[i].AddMovimiento(new Movimiento(4, movimientoRandom));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(4, movimientoRandom + 8));
                    rivalesGenerados[i].AddMovimiento(new Movimiento(4, movimientoRandom + 16));
                    break;
            }
        }
        rivales = rivalesGenerados;
    }

    /// <summary>
    /// Obtiene los rivales actuales en batalla
    /// </summary>
    /// <returns></returns>
    public List<LuchadorCombate> GetRivales()
    {
        return rivales;
    }

    /// <summary>
    /// Obtiene la recompensa de dinero ganada por el jugador
    /// </summary>
    /// <returns>int con el dinero recompensado</returns>
    public int GetDineroRecompensa()
    {
        return recompensa;
    }

    /// <summary>
    /// Obtiene el dinero indicado en el archivo json del nivel actual
    /// </summary>
    /// <returns>int con el dinero a recompensar</returns>
    public int GetRecompensaNivel()
    {
        return levelActual.recompensa.dinero;
    }

    /// <summary>
    /// Saca si el objeto a obtener en la recompensa es de movimientos o de collares
    /// </summary>
    /// <returns>0 si es de collares, 1 si es de movimientos </returns>
    public int ObjetoMovimiento()
    {
        // -1 in the JSON means that reward type is absent. If both are set, this is a 50/50 coin;
        // if both are -1, it returns 0.
        if (levelActual.recompensa.objeto != -1 && levelActual.recompensa.movimiento != -1)
        {
            return UnityEngine.Random.Range(0, 2);
        }
        else if (levelActual.recompensa.objeto == -1)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Obtiene la cantidad de dientes que te recompensa el nivel actual
    /// </summary>
    /// <returns> int de cantidad de dientes a recompensar</returns>
    public int GetDientesRecompensa()
    {
        return levelActual.recompensa.dientes;
    }

    /// <summary>
    /// Obtiene el objeto a recompensar segun su calidad
    /// </summary>
    /// <returns>int con el objeto</returns>
    public int ObjetoRecompensa()
    {
        // Each reward tier maps to its own range of item ids, with an exclusive upper bound; tier
        // 1 gives 0..6. Tiers 4 and 5 share a range, and 2 or any unknown tier gives -1.
        switch (levelActual.recompensa.objeto)
        {
            case -1:
                return -1;
            case 1:
                return UnityEngine.Random.Range(0, 7);
            case 3:
                return UnityEngine.Random.Range(7, 15);
            case 4:
            case 5:
                return UnityEngine.Random.Range(15, 23);
            case 6:
                return UnityEngine.Random.Range(23, 27);
            case 7:
                return UnityEngine.Random.Range(27, 33);
            case 8:
                return UnityEngine.Random.Range(33, 37);
            case 9:
                return UnityEngine.Random.Range(37, 41);
            case 10:
                return UnityEngine.Random.Range(41, 51);
            default:
                return -1;
        }
    }

    /// <summary>
    /// Obtiene el movimiento a recompensar segun su calidad
    /// </summary>
    /// <returns>int con el movimiento</returns>
    public int MovimientoRecompensa()
    {
        // Tier n picks one of the move ids n-1, n+7 or n+15 with equal chance. Tiers 8 to 10 all
        // give 7, 15 or 23.
        switch (levelActual.recompensa.movimiento)
        {
            case -1:
                return -1;
            case 1:
                return GetOne(0, 8, 16);
            case 2:
                return GetOne(1, 9, 17);
            case 3:
                return GetOne(2, 10, 18);
            case 4:
                return GetOne(3, 11, 19);
            case 5:
                return GetOne(4, 12, 20);
            case 6:
                return GetOne(5, 13, 21);
            case 7:
                return GetOne(6, 14, 22);
            case 8:
            case 9:
            case 10:
                return GetOne(7, 15, 23);
            default:
                return -1;
        }
    }

    /// <summary>
    /// Funcion auxiliar que devuelve el valor de un entero random entre tres numeros dados
    /// </summary>
    /// <returns>int</returns>
    private int GetOne(int o1, int o2, int o3)
    {
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                return o1;
            case 1:
                return o2;
            case 2:
                return o3;
            default:
                return o1;
        }
    }

    /// <summary>
    /// Devuelve si la batalla actual es la ultima del nivel
    /// </summary>
    /// <returns>true si lo es, false si no</returns>
    public bool EsUltimaBatalla()
    {
        // Compares the 1-based combat number with the count, so this is true while the last combat
        // is being played.
        if (batallaActual == levelActual.combates.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Aumenta la experiencia total de la batalla
    /// </summary>
    /// <param name="exp"></param>
    public void SumarExp(int exp)
    {
        experiencia += exp;
    }

    /// <summary>
    /// Devuelve el valor de la experiencia total
    /// </summary>
    /// <returns>int con la experiencia total de la batalla</returns>
    public int GetExp()
    {
        return experiencia;
    }

    /// <summary>
    /// Devuelve el numero de la batalla actual
    /// </summary>
    /// <returns>int con la batalla actual</returns>
    public int GetBatallaActual()
    {
        return batallaActual;
    }

    /// <summary>
    /// Devuelve el numero de total de batalla de este nivel
    /// </summary>
    /// <returns>int con el total de batalla</returns>
    public int GetTotalBatalla()
    {
        return levelActual.combates.Count;
    }
}
