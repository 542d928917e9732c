using System.Collections.Generic;

//Informacion de un tipo de sala del json InformacionSalas
[System.Serializable]
public class InfoSalas
{
    public string Nombre;
    public string Descripcion;
    public string DescripcionAvanzada;
    public DatosConstruccionSala DatosConstruccion;
}
