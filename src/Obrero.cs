using System;
using UnityEngine;

/// <summary>
/// Clase obrero que se encarga de gestionar la bonificación del obrero
/// </summary>
[Serializable]
public class Obrero
{
    /// <summary>
    /// Percentage reductions by worker count. One worker, or any count outside 2 to 4, gives 0
    /// percent.
    /// </summary>
    private enum BonificacionObreros { DosObreros=5, TresObreros = 7,CuatroObreros=10};

    /// <summary>
    /// Atributo que indica el número de obreros del jugador
    /// </summary>
    private int obreros;

    /// <summary>
    /// Constructor principal de Obrero.
    /// </summary>
    /// <param name="cantidad">El número de obreros que tiene el jugador</param>
    public Obrero(int cantidad)
    {
        this.obreros = cantidad;
    }


    /// <summary>
    /// Método para comprobar si un jugador puede comprar otro obrero
    /// </summary>
    /// <returns>true si puede comprar otro obrero, false si no</returns>
    public bool DisponeNuevoObrero()
    {
        // Four workers is the maximum; ComprarObrero itself does not check this.
        if (this.obreros < 4)
        {
            return true;
        }

        return false;
    }

    public void ComprarObrero()
    {
        this.obreros++;
    }

    /// <summary>
    /// Método para obtener la bonificación actual del número de Obreros.
    /// </summary>
    /// <returns>La bonificación actual del número de Obreros.</returns>
    public int GetBonificacionObrerosActuales()
    {
        int bonificacion = 0;
        switch (this.obreros)
        {
            case 2:
                bonificacion = (int)BonificacionObreros.DosObreros;
                break;
            case 3:
                bonificacion = (int)BonificacionObreros.TresObreros;
                break;
            case 4:
                bonificacion = (int)BonificacionObreros.CuatroObreros;
                break;
        }
        return bonificacion;
    }

    /// <summary>
    /// Método para obtener el tiempo reducido de la sala según la bonificación de los obreros actuales.
    /// </summary>
    /// <param name="tiempo"> Tiempo original de la sala.</param>
    public TimeSpan GetTiempoReducidoBonificacion(int tiempo)
    {
        // The input is in hours. Example: 10 hours with 3 workers gives 10h minus 7 percent, which
        // is 9h 18m.
        TimeSpan tiempoOriginal = new TimeSpan(tiempo, 0, 0);
        // Dividing by 100f keeps the percentage fractional; integer division would give zero.
        return tiempoOriginal - TimeSpan.FromTicks((long)(tiempoOriginal.Ticks * (this.GetBonificacionObrerosActuales()/100f)));
    }

    /// <summary>
    /// Método para obtener el número de obreros actuales
    /// </summary>
    /// <returns>El número de obreros actuales</returns>
    public int GetObrerosActuales()
    {
        return this.obreros;
    }
}
