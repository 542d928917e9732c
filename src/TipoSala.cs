/// <summary>
/// Room kinds numbered in declaration order, from SinConstruir 0 to Faccion 13.
/// </summary>
[System.Serializable]
public enum TipoSala { SinConstruir, Bloqueada, Bar, Trono, Tienda, Enfermeria, Pesas, Cardio, Meditacion, Resistencia, Ocio, Operaciones, Fusion, Faccion }
