//Calidad del luchador (Luchador.GetCalidad)
[System.Serializable]
public enum RarezaLuchador { Comun, Raro, Epico, Legendario }
