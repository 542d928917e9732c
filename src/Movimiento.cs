using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase que representa a un movimiento
/// </summary>
[Serializable]
public class Movimiento
{
    #region Atributos
    private int id;
    private string nombre;
    private int nivel;
    private int tipo;
    private int poder;
    private int animacion;
    private int naturaleza;
    private int enfriamiento;

    /// <summary>
    /// These are Resources paths without extension; the files must live under a Resources folder.
    /// </summary>
    private static string PathGris = "JSON/MovimientosGris";
    private static string PathAzul = "JSON/MovimientosAzul";
    private static string PathRojo = "JSON/MovimientosRojo";
    private static string PathVerde = "JSON/MovimientosVerde";
    private static string PathAmarillo = "JSON/MovimientosAmarillo";

    [JsonIgnore]
    private readonly Dictionary<int, JSONInfoMovimientos> informacionMovimientos;
    #endregion

    /// <summary>
    /// Constructora que genera un movimiento, el cual se lee del archivo json con ellos dentro
    /// </summary>
    /// <param name="naturalezaMovimiento">Naturaleza del movimiento</param>
    /// <param name="id">Id del movimiento</param>
    public Movimiento(int naturalezaMovimiento, int id)
    {
        TextAsset archivoJSON;

        // Colour codes 0..4 map to grey, blue, red, green and yellow. Any other code loads the
        // grey file but stores naturaleza 5, so the stored colour no longer matches the file used.
        switch (naturalezaMovimiento)
        {
            case 0:
                archivoJSON = Resources.Load<TextAsset>(PathGris);
                naturaleza = 0;
                break;
            case 1:
                archivoJSON = Resources.Load<TextAsset>(PathAzul);
                naturaleza = 1;
                break;
            case 2:
                archivoJSON = Resources.Load<TextAsset>(PathRojo);
                naturaleza = 2;
                break;
            case 3:
                archivoJSON = Resources.Load<TextAsset>(PathVerde);
                naturaleza = 3;
                break;
            case 4:
                archivoJSON = Resources.Load<TextAsset>(PathAmarillo);
                naturaleza = 4;
                break;
            default:
                archivoJSON = Resources.Load<TextAsset>(PathGris);
                naturaleza = 5;
                break;
        }
        
        // Every move parses its whole colour file again on each construction, and the parsed
        // dictionary is kept in the instance.
        informacionMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(archivoJSON.ToString());

        this.id = id;

        // The id is a key in the JSON dictionary; a missing key throws KeyNotFoundException.
        nombre = informacionMovimientos[id].nombre;
        nivel = informacionMovimientos[id].nivel;

        // Cooldown comes from the move level: levels up to 3 give 0, 4 to 6 give 1, and 7 or more
        // give 2. For example, a level 5 move gets cooldown 1.
        if (nivel <= 3)
        {
            enfriamiento = 0;
        }
        else if (nivel <= 6)
        {
            enfriamiento = 1;
        }
        else
        {
            enfriamiento = 2;
        }

        tipo = informacionMovimientos[id].tipo;
        poder = informacionMovimientos[id].poder;
        animacion = informacionMovimientos[id].animacion;
    }

    /// <summary>
    /// Obtiene la id del movimiento
    /// </summary>
    /// <returns>int con la id</returns>
    public int GetId()
    {
        return id;
    }

    /// <summary>
    /// Obtiene el nombre del movimiento
    /// </summary>
    /// <returns>string con el nombre del movimiento</returns>
    public string GetNombre()
    {
        return nombre;
    }

    /// <summary>
    /// Obtiene el nivel del movimiento
    /// </summary>
    /// <returns>int con el nivel</returns>
    public int GetNivel()
    {
        return nivel;
    }

    /// <summary>
    /// Obtiene el tipo del movimiento
    /// </summary>
    /// <returns>int con el tipo</returns>
    public int GetTipo()
    {
        return tipo;
    }

    /// <summary>
    /// Obtiene la naturaleza del movimiento
    /// </summary>
    /// <returns>int con la naturaleza</returns>
    public int GetNaturaleza()
    {
        return naturaleza;
    }

    /// <summary>
    /// Obtiene el poder del movimiento
    /// </summary>
    /// <returns>int con el poder del movimiento</returns>
    public int GetPoder()
    {
        return poder;
    }

    /// <summary>
    /// Obtiene la animacion del movimiento
    /// </summary>
    /// <returns>int con el tipo de animacion</returns>
    public int GetAnimacion()
    {
        return animacion;
    }

    /// <summary>
    /// Obtiene el enfriamiento del movimiento
    /// </summary>
    /// <returns>int con el enfriamiento</returns>
    public int GetEnfriamiento()
    {
        return enfriamiento;
    }
}
