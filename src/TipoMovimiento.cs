/// <summary>
/// Move kinds with explicit values: Fisico 0, Tecnica 1, Mixto 2.
/// </summary>
[System.Serializable]
public enum TipoMovimiento { Fisico = 0, Tecnica = 1, Mixto = 2 }
