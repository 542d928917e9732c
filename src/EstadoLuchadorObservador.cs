//Estados que LuchadoresManager envia a sus observadores
[System.Serializable]
public enum EstadoLuchadorObservador { NUEVO = 0, ELIMINADO = 1, DEVOLUCION = 2 }
