/*
 * A room that holds a fixed two people at any level and never upgrades. Its add and remove methods
 * raise or lower the occupant count.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Fusion : Sala
{
    public Fusion()
    {
        nivel = 1;
        numeroPersonas = 0;
        tipo = TipoSala.Fusion;
        recompensas = new List<int>();
    }

    public override int GetCapacidadPersonasSala()
    {
        return 2;
    }

    public override bool PuedeMejorarSala()
    {
        return false;
    }

    public override void MejorarSala()
    {
        
    }

    public override void AñadirPersonaSala()
    {
        // Nothing here compares the count with the capacity of 2.
        numeroPersonas++;
    }

    public override void EliminarPersonaSala()
    {
        numeroPersonas--;
    }
}
