/*
 * Serializable record holding three strings per entry: Nombre, Apodo and Lore.
 */
using UnityEngine;

[System.Serializable]
public class JSONInfoLuchadores
{
    public string Nombre;
    public string Apodo;
    public string Lore;
}
