using System;

/// <summary>
/// Clase que representa a un objeto del juego que los luchadores pueden llevar equipado
/// </summary>
[Serializable]
public class Objeto
{
    #region Atributos
    /// <summary>
    /// All fields are readonly, so an equipped item is changed by replacing the whole Objeto.
    /// </summary>
    private readonly int idJson;
    private readonly string nombre;
    private readonly int nivel;
    private readonly int bonificacionVida;
    private readonly int bonificacionDefensa;
    private readonly int bonificacionFuerza;
    private readonly int bonificacionTecnica;
    private readonly int bonificacionAgilidad;
    #endregion

    /// <summary>
    /// The order of the parameters is life, defence, strength, technique, agility. Callers must
    /// keep this order, since the values are all ints and a swap compiles without error.
    /// </summary>
    public Objeto(int idJson, string nombre, int nivel, int bonificacionVida, int bonificacionDefensa, int bonificacionFuerza,
        int bonificacionTecnica, int bonificacionAgilidad)
    {
        this.idJson = idJson;
        this.nombre = nombre;
        this.nivel = nivel;
        this.bonificacionVida = bonificacionVida;
        this.bonificacionDefensa = bonificacionDefensa;
        this.bonificacionFuerza = bonificacionFuerza;
        this.bonificacionTecnica = bonificacionTecnica;
        this.bonificacionAgilidad = bonificacionAgilidad;
    }

    /// <summary>
    /// Obtiene el id del objeto en el fichero json
    /// </summary>
    /// <returns>int con el id del objeto en el fichero json</returns>
    public int GetIdJson()
    {
        return idJson;
    }

    /// <summary>
    /// Obtiene el nombre del objeto
    /// </summary>
    /// <returns>string con el nombre del objeto</returns>
    public string GetNombre()
    {
        return nombre;
    }

    /// <summary>
    /// Obtiene el nivel del objeto
    /// </summary>
    /// <returns>int con el nivel del objeto</returns>
    public int GetNivel()
    {
        return nivel;
    }

    /// <summary>
    /// Obtiene la bonificación de vida que aplica el objeto
    /// </summary>
    /// <returns>int con la bonificación de vida</returns>
    public int GetBonificacionVida()
    {
        return bonificacionVida;
    }

    /// <summary>
    /// Obtiene la bonificación de defensa que aplica el objeto
    /// </summary>
    /// <returns>int con la bonificación de defensa</returns>
    public int GetBonificacionDefensa()
    {
        return bonificacionDefensa;
    }

    /// <summary>
    /// Obtiene la bonificación de fuerza que aplica el objeto
    /// </summary>
    /// <returns>int con la bonificación de fuerza</returns>
    public int GetBonificacionFuerza()
    {
        return bonificacionFuerza;
    }

    /// <summary>
    /// Obtiene la bonificación de técnica que aplica el objeto
    /// </summary>
    /// <returns>int con la bonificación de técnica</returns>
    public int GetBonificacionTecnica()
    {
        return bonificacionTecnica;
    }

    /// <summary>
    /// Obtiene la bonificación de agilidad que aplica el objeto
    /// </summary>
    /// <returns>int con la bonificación de agilidad</returns>
    public int GetBonificacionAgilidad()
    {
        return bonificacionAgilidad;
    }
}
