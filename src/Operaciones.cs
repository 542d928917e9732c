/*
 * An operations room that seats nobody: its capacity is always zero and the occupant methods do
 * nothing. It can still be upgraded from level 1 up to 3.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Operaciones : Sala
{
    public Operaciones()
    {
        nivel = 1;
        numeroPersonas = 0;
        tipo = TipoSala.Operaciones;
        recompensas = new List<int>();
    }

    public override int GetCapacidadPersonasSala()
    {
        return 0;
    }

    public override bool PuedeMejorarSala()
    {
        if (nivel < 3)
        {
            return true;
        }
        return false;
    }

    public override void MejorarSala()
    {
        // Each upgrade adds one level without checking the cap and sets the under-upgrade flag
        // back to Falso.
        nivel++;
        SetEstaSiendoMejorada((int)EstaSiendoMejorada.Falso);
    }

    public override void AñadirPersonaSala()
    {
        
    }

    public override void EliminarPersonaSala()
    {

    }
}
