/// <summary>
/// Flags whether a room is under construction, stored as 0 or 1.
/// </summary>
[System.Serializable]
public enum EstaSiendoConstruida { Falso = 0, Verdadero = 1 }
