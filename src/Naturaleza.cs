/// <summary>
/// Five natures with explicit values from Gris 0 to Amarillo 4.
/// </summary>
[System.Serializable]
public enum Naturaleza { Gris = 0, Azul = 1, Rojo = 2, Verde = 3, Amarillo = 4 }
