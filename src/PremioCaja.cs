/// <summary>
/// Kinds of box prize, from Luchador (0) to Avatar (4).
/// </summary>
[System.Serializable]
public enum PremioCaja { Luchador, Objeto, Movimiento, Dinero, Avatar }
