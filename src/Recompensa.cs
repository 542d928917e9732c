using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Clase padre de todas las recompensas con tiempo (construcción, mejora, entrenamiento, enfermería, fusión, caja y vídeo).
/// TiempoManager las comprueba contra la hora del servidor y las hace avanzar cada segundo con Temporizador.
/// </summary>
[Serializable]
public abstract class Recompensa
{
    /// <summary>
    /// Identificador de la recompensa, el mismo con el que se guarda en GameSparks
    /// </summary>
    protected int id;

    /// <summary>
    /// Momento final de la recompensa en ticks
    /// </summary>
    protected long tiempoFinalRecompensa;

    protected TipoRecompensa tipoRecompensa;

    /// <summary>
    /// Duración total de la recompensa
    /// </summary>
    protected TimeSpan tiempoRecompensa;

    /// <summary>
    /// Tiempo que le queda a la recompensa
    /// </summary>
    protected TimeSpan tiempoRestante;

    public int GetId()
    {
        return id;
    }

    public TimeSpan GetTiempoRestanteRecompensa()
    {
        return tiempoRestante;
    }

    public TipoRecompensa GetTipoRecompensa()
    {
        return tipoRecompensa;
    }

    /// <summary>
    /// Compara el tiempo final con la hora del servidor: si ya ha pasado ejecuta la recompensa, si no recalcula el tiempo restante.
    /// </summary>
    public abstract void ComprobarTiemposRecompensa(DateTime tiempoActual);

    public abstract IEnumerator EjecutarRecompensa();

    /// <summary>
    /// Se llama cada segundo: descuenta un segundo y ejecuta la recompensa al llegar a cero.
    /// </summary>
    public abstract void Temporizador();

    public abstract Dictionary<string, int> GetDatosRecompensa();
}
