/*
 * A throne room that holds one person, starts at level 1 and can be upgraded while below level 15.
 * Each MejorarSala call adds one level and clears the under-upgrade flag.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Trono : Sala
{
    public Trono()
    {
        nivel = 1;
        numeroPersonas = 0;
        tipo = TipoSala.Trono;
        recompensas = new List<int>();
    }

    public override int GetCapacidadPersonasSala()
    {
        return 1;
    }

    public override bool PuedeMejorarSala()
    {
        if (nivel < 15)
        {
            return true;
        }
        return false;
    }

    public override void MejorarSala()
    {
        nivel++;
        SetEstaSiendoMejorada((int)EstaSiendoMejorada.Falso);
    }

    public override void AñadirPersonaSala()
    {
        // The count is not checked against the capacity of 1.
        numeroPersonas++;
    }

    public override void EliminarPersonaSala()
    {
        numeroPersonas--;
    }
}
