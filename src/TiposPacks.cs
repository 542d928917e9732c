//Calidades de caja de RefugioManager.ComprarCaja, de peor a mejor
[System.Serializable]
public enum TiposPacks { BronzePack = 0, PlataPack = 1, OroPack = 2 }
