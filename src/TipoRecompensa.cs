/// <summary>
/// Seven reward kinds numbered in order, from Construccion 0 to Video 6.
/// </summary>
[System.Serializable]
public enum TipoRecompensa { Construccion, MejoraSala, Entrenamiento, Enfermeria, Fusion, Caja, Video }
