/*
 * A room that stays at level 1 with no occupants: capacity is zero, it can never be upgraded, and
 * adding or removing people leaves the count unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Bar : Sala
{
    public Bar()
    {
        nivel = 1;
        numeroPersonas = 0;
        tipo = TipoSala.Bar;
        recompensas = new List<int>();
    }

    public override int GetCapacidadPersonasSala()
    {
        return 0;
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
        
    }

    public override void EliminarPersonaSala()
    {

    }
}
