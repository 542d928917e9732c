using System.Collections.Generic;

//Datos de una sala que se guardan en GameSparks
[System.Serializable]
public class DatosGuardadoSala
{
    public int nivel;
    public int numeroPersonas;
    public TipoSala tipo;
    public int estaSiendoConstruida;
    public int estaSiendoMejorada;
    public Dictionary<string, int> recompensas;
}
