using System.Collections.Generic;

//Datos del refugio que se guardan en GameSparks
[System.Serializable]
public class DatosGuardadoRefugioManager
{
    public int idRecompensa;
    public int obreros;
    public List<DatosGuardadoSala> salas;
}
