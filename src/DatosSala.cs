using System.Collections.Generic;

//Datos con los que se carga una sala
[System.Serializable]
public class DatosSala
{
    public int nivel;
    public int numeroPersonas;
    public TipoSala tipo;
    public int estaSiendoConstruida;
    public int estaSiendoMejorada;
    public List<int> recompensas;
}
