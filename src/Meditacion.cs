/*
 * A room whose capacity follows its level (2, 3, then 4 at level 3) and which can be upgraded
 * until level 3. Upgrading also clears the under-upgrade flag, and people are counted one at a
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Meditacion : Sala
{
    public Meditacion()
    {
        nivel = 1;
        numeroPersonas = 0;
        tipo = TipoSala.Meditacion;
        recompensas = new List<int>();
    }

    public override int GetCapacidadPersonasSala()
    {
        int capacidad = 2;

        // Any level other than 1, 2 or 3 keeps the default capacity of 2.
        switch (nivel)
        {
            case 1: capacidad = 2;
                break;
            case 2: capacidad = 3;
                break;
            case 3: capacidad = 4;
                break;
        }

        return capacidad;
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
        nivel++;
        SetEstaSiendoMejorada((int)EstaSiendoMejorada.Falso);
    }

    public override void AñadirPersonaSala()
    {
        // The count is not compared with GetCapacidadPersonasSala here.
        numeroPersonas++;
    }

    public override void EliminarPersonaSala()
    {
        numeroPersonas--;
    }
}
