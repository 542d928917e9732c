/// <summary>
/// Flags whether a room is being upgraded, stored as 0 or 1.
/// </summary>
[System.Serializable]
public enum EstaSiendoMejorada { Falso = 0, Verdadero = 1 }
