/// <summary>
/// Serializable item data: a name, a level and five stat bonus values, matched by field name.
/// </summary>
[System.Serializable]
public class JSONInfoObjetosLuchadores
{
    public string Nombre;
    public int Nivel;
    public int BonificacionVida;
    public int BonificacionDefensa;
    public int BonificacionFuerza;
    public int BonificacionTecnica;
    public int BonificacionAgilidad;
}
