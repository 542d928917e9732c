/// <summary>
/// Connection states; their numbers are the ints passed to GameSparks observers.
/// </summary>
[System.Serializable]
public enum EstadoConexion { Loading = 0, Loaded = 1, Error = 2 }
