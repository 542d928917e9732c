using System.Collections.Generic;

//Coste y tiempo de construir (posicion 0) y de cada mejora de un tipo de sala, y el nivel del jugador para construirla
[System.Serializable]
public class DatosConstruccionSala
{
    public List<int> CosteParaConstruir;
    public int NivelParaConstruir;
    public List<int> TiemposConstruccion;
}
