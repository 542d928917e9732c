/*
 * Serializable container grouping six JSONValorEstadisticas entries under named fields, so one
 * object carries every named set.
 */
using UnityEngine;

[System.Serializable]
public class JSONEstadisticasLuchadores
{
    public JSONValorEstadisticas Defensa;
    public JSONValorEstadisticas Vida;
    public JSONValorEstadisticas Agilidad;
    public JSONValorEstadisticas Equilibrado;
    public JSONValorEstadisticas DesequilibradoBueno;
    public JSONValorEstadisticas DesequilibradoMalo;
}
