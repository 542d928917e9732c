/// <summary>
/// Nine states from Libre to Mision; Libre is the default, 0.
/// </summary>
[System.Serializable]
public enum Estado { Libre, Pesas, Cardio, Meditacion, Resistencia, Ocio, Fusion, Enfermeria, Mision }
