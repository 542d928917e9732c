using System;

/// <summary>
/// Clase que representa el nivel de un luchador
/// </summary>
[Serializable]
public class Nivel
{
    /// <summary>
    /// The values are the experience needed to leave each level; each enum member is used for the
    /// level of the same ordinal.
    /// </summary>
    private enum ExperienciaMaximaNiveles
    {
        PrimerNivel = 30,
        SegundoNivel = 180,
        TercerNivel = 630,
        CuartoNivel = 1680,
        QuintoNivel = 3000,
        SextoNivel = 5220,
        SeptimoNivel = 8400,
        OctavoNivel = 12720,
        NovenoNivel = 18630
    }

    private int nivelActual;
    private int experienciaActual;
    private int experienciaMaxima;

    private const int NivelMaximo = 10;

    /// <summary>
    /// Constructor de la clase para generar niveles con valores iniciales.
    /// </summary>
    public Nivel()
    {
        nivelActual = 1;
        experienciaActual = 0;
        experienciaMaxima = (int)ExperienciaMaximaNiveles.PrimerNivel;
    }

    /// <summary>
    /// Constructor de la clase que se usa para cargar un luchador guardado.
    /// </summary>
    /// <param name="nivelActual"></param>
    /// <param name="experienciaActual"></param>
    /// <param name="experienciaMaxima"></param>
    public Nivel(int nivelActual, int experienciaActual, int experienciaMaxima)
    {
        // The values are taken as stored, with no check against the level table.
        this.nivelActual = nivelActual;
        this.experienciaActual = experienciaActual;
        this.experienciaMaxima = experienciaMaxima;
    }

    /// <summary>
    /// Método que te comprueba si el luchador puede subir de nivel si ha llegado a su experiencia máxima.
    /// </summary>
    /// <returns>La función devuelve un booleano indicando si sí que puede (true) o no (false).</returns>
    public bool ComprobarSubirNivel()
    {
        // Level 10 is the cap. Despite the method name, it only checks the cap and not the
        // experience.
        if (nivelActual < NivelMaximo)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Método que suma la experiencia que te indican por parámetros y comprueba si se ha llegado a la experiencia máxima del nivel para subir de nivel. 
    /// Si aún así tiene más experiencia de la que suma en el parámetro, después de que se suba de nivel, vuelve a comprobar si realmente ha subido de nivel
    /// sumándole la experiencia extra.
    /// </summary>
    /// <param name="exp">El parámetro es la cantidad de experiencia que se va a sumar al nivel del luchador.</param>
    public void SumarExp(int exp)
    {
        // Experience is added one point at a time, so a large gain can cross several thresholds in
        // one call. Anything left over once level 10 is reached is dropped.
        int resto = exp;

        while (resto > 0)
        {
            if (!ComprobarSubirNivel())
            {
                break;
            }

            experienciaActual++;
            resto--;

            // The experience counter is not reset on level up, so the thresholds are cumulative
            // totals. For example, 30 points take a fighter from level 1 to 2, and it then needs
            // 180 in total to reach level 3.
            if (experienciaActual >= experienciaMaxima)
            {
                SubirNivel();
            } 
        }
    }

    /// <summary>
    /// Función que sube la experiencia del nivel de un luchador cuando se ha llegado a la experiencia máxima.
    /// </summary>
    private void SubirNivel()
    {
        // When the level reaches 10, the default branch keeps the maximum at 18630. After that,
        // ComprobarSubirNivel stops any more experience from being added.
        nivelActual++;

        switch (nivelActual)
        {
            case 2:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.SegundoNivel;
                break;

            case 3:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.TercerNivel;
                break;

            case 4:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.CuartoNivel;
                break;

            case 5:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.QuintoNivel;
                break;

            case 6:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.SextoNivel;
                break;

            case 7:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.SeptimoNivel;
                break;

            case 8:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.OctavoNivel;
                break;

            case 9:
                experienciaMaxima = (int)ExperienciaMaximaNiveles.NovenoNivel;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Devuelve el nivel del objeto luchador
    /// </summary>
    /// <returns>int con el nivel actual del luchador</returns>
    public int GetNivelActual()
    {
        return nivelActual;
    }

    /// <summary>
    /// Devuelve la experiencia actual del luchador
    /// </summary>
    /// <returns>int con la experiencia actual del luchador</returns>
    public int GetExperienciaActual()
    {
        return experienciaActual;
    }

    /// <summary>
    /// Devuelve la experiencia máxima del luchador
    /// </summary>
    /// <returns>int con la experiencia máxima del luchador</returns>
    public int GetExperienciaMaxima()
    {
        return experienciaMaxima;
    }
}
