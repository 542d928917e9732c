/// <summary>
/// A Minimo and Maximo pair; nothing here enforces Minimo ≤ Maximo.
/// </summary>
[System.Serializable]
public class JSONValorEstadisticas
{
    public int Minimo;
    public int Maximo;
}
