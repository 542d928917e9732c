using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save both fields in the inspector.
/// </summary>
[System.Serializable]
//Clase utilizada en el VictoryManager para saber cuantos puntos se gana y pierde
public class InfoLigas
{
    #region Propiedades

    public int Ascenso;
    public int Descenso;
    #endregion
}
