/// <summary>
/// Serializable move data; Unity serialization matches these fields by name.
/// </summary>
[System.Serializable]
public class JSONInfoMovimientos
{
    public string nombre;
    public int nivel;
    public int tipo;
    public int poder;
    public int animacion;
}
