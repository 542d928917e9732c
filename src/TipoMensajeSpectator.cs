//Valores de las partidas competitivas: -1 sin jugar, 0 empezada o perdida, 1 ganada
[System.Serializable]
public enum TipoMensajeSpectator { SinJugar = -1, Desactivado = 0, Ganada = 1 }
