//Posicion de la recompensa en la lista de recompensas de una sala
[System.Serializable]
public enum RecompensaSala { Continua = 0 }
