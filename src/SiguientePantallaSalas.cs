//Valor de JugadorManager para mostrar (1) o no (0) los consejos de las salas
[System.Serializable]
public enum SiguientePantallaSalas { SinConsejos = 0, Consejos = 1 }
