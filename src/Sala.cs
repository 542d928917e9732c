/*
 * Abstract base for every room type. Each subclass sets level, occupants, type and an empty reward
 * list in its constructor and defines the capacity, upgrade and occupant rules. This class holds
 * the shared state and the construction and upgrade flags, and it can reload all of them from a
 * DatosSala record.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public abstract class Sala
{
    protected int nivel;
    protected int numeroPersonas;
    protected TipoSala tipo;
    /// <summary>
    /// Both flags are stored as ints, and subclasses reset the upgrade flag with the
    /// EstaSiendoMejorada enum cast to int.
    /// </summary>
    protected int estaSiendoConstruida;
    protected int estaSiendoMejorada;
    protected List<int> recompensas;

    public abstract int GetCapacidadPersonasSala();
    public abstract bool PuedeMejorarSala();
    public abstract void MejorarSala();
    public abstract void AñadirPersonaSala();
    public abstract void EliminarPersonaSala();

    /// <summary>
    /// Devueve el nivel de la sala
    /// </summary>
    public int GetNivelSala()
    {
        return nivel;
    }

    public int GetNumeroPersonas()
    {
        return numeroPersonas;
    }

    public TipoSala GetTipoSala()
    {
        return tipo;
    }

    public int GetEstaSiendoConstruida()
    {
        return estaSiendoConstruida;
    }

    public void SetEstaSiendoConstruida(int valor)
    {
        estaSiendoConstruida = valor;
    }

    public int GetEstaSiendoMejorada()
    {
        return estaSiendoMejorada;
    }

    public void SetEstaSiendoMejorada(int valor)
    {
        estaSiendoMejorada = valor;
    }

    public void AñadirRecompensa(int idRecompensa)
    {
        recompensas.Add(idRecompensa);
    }

    public void EliminarRecompensa(int idRecompensa)
    {
        // Remove drops only the first matching id and leaves the list unchanged if the id is
        // absent.
        if(recompensas.Count > 0)
        {
            recompensas.Remove(idRecompensa);
        }
    }

    public List<int> GetRecompensas()
    {
        // Returns the list itself rather than a copy, so any change by the caller alters this
        // room.
        return recompensas;
    }

    /// <summary>
    /// Establece los atributos de la sala desde unos datos
    /// </summary>
    public void SetDatosSala(DatosSala datos)
    {
        nivel = datos.nivel;
        numeroPersonas = datos.numeroPersonas;
        tipo = datos.tipo;
        estaSiendoConstruida = datos.estaSiendoConstruida;
        estaSiendoMejorada = datos.estaSiendoMejorada;
        // The record's list is assigned, not copied, so the room and datos share one list.
        recompensas = datos.recompensas;
    }
}
