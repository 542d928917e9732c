/*
 * Combat data and a simple move-choosing AI for fighters. A LuchadorCombate holds stats, a nature
 * number, its moves and a cooldown counter for each move. ElegirJugada picks a target, then a
 * move, starts that move's cooldown, and returns a Jugada. SubirEnfriamientos must then be called
 * each turn for used moves to become ready again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chosen action: who attacks, whom, with which move, and the attacker's agility at the moment
/// it was chosen.
/// </summary>
[System.Serializable]
public class Jugada
{
    private LuchadorCombate atacante;
    private LuchadorCombate defensor;
    private Movimiento movimiento;
    /// <summary>
    /// Copied when the Jugada is built, so later changes to the attacker's Agilidad do not change
    /// it.
    /// </summary>
    private int agilidad;

    public Jugada(LuchadorCombate a, LuchadorCombate d, Movimiento m, int ag)
    {
        atacante = a;
        defensor = d;
        movimiento = m;
        agilidad = ag;
    }

    public LuchadorCombate Atacante { get => atacante; set => atacante = value; }
    public LuchadorCombate Defensor { get => defensor; set => defensor = value; }
    public Movimiento Movimiento { get => movimiento; set => movimiento = value; }
    public int Agilidad { get => agilidad; set => agilidad = value; }
}

[System.Serializable]
public class LuchadorCombate
{
    private int id;
    private int ataque;
    private int tecnica;
    private int agilidad;
    private int defensa;
    private int hp;
    private int nivel;
    private int naturaleza;
    private int naturalezaReal;

    //Movimientos
    private List<Movimiento> movimientos;
    /// <summary>
    /// Parallel to movimientos: entry i is move i's counter. A move is ready only when its counter
    /// equals that move's GetEnfriamiento().
    /// </summary>
    private List<int> enfriamientosActuales;

    //Posicion en el escenario
    private int posicionEscenario;

    

    /// <summary>
    /// Starts with no moves. ElegirJugada and SubirEnfriamientos index into the move lists, so
    /// moves must be added first.
    /// </summary>
    public LuchadorCombate(int identificador, int a, int t, int agi, int d, int vida, int ni, int na, int naR, int pe)
    {
        id = identificador;
        ataque = a;
        tecnica = t;
        agilidad = agi;
        defensa = d;
        hp = vida;
        nivel = ni;
        naturaleza = na;
        naturalezaReal = naR;
        posicionEscenario = pe;
        movimientos = new List<Movimiento>();
        enfriamientosActuales = new List<int>();
    }

    //constructor con copia del otro atributo
    public LuchadorCombate(LuchadorCombate copiar)
    {
        id = copiar.Id;
        ataque = copiar.Ataque;
        tecnica = copiar.Tecnica;
        agilidad = copiar.Agilidad;
        defensa = copiar.Defensa;
        hp = copiar.Hp;
        nivel = copiar.Nivel;
        naturaleza = copiar.Naturaleza;
        naturalezaReal = copiar.NaturalezaReal;
        posicionEscenario = copiar.PosicionEscenario;
        movimientos = new List<Movimiento>();
        enfriamientosActuales = new List<int>();

        // Needs at least three moves in the source and copies only the first three. Their counters
        // restart as ready, because AddMovimiento sets each counter to the full cooldown.
        AddMovimiento(copiar.Movimientos[0]);
        AddMovimiento(copiar.Movimientos[1]);
        AddMovimiento(copiar.Movimientos[2]);
    }

    public void AddMovimiento(Movimiento move)
    {
        movimientos.Add(move);
        // Setting the counter to the move's full cooldown makes a newly added move ready at once.
        enfriamientosActuales.Add(move.GetEnfriamiento());
    }


    //El metodo IA elige el movimiento y el objetivo
    public Jugada ElegirJugada(List<LuchadorCombate> rivales)
    {
        LuchadorCombate objetivo = ElegirObjetivo(rivales);
        Movimiento movimiento = ElegirMovimiento(objetivo);

        // The chosen move goes on cooldown as soon as it is picked, before the Jugada is used.
        UsarMovimiento(movimientos.IndexOf(movimiento));

        return new Jugada(this,objetivo,movimiento,agilidad);
    }

    /// <summary>
    /// Prefers rivals this fighter has the advantage over, and among them the one with the lowest
    /// Hp. An empty rivales list throws on rivales[0].
    /// </summary>
    private LuchadorCombate ElegirObjetivo(List<LuchadorCombate> rivales)
    {
        List<LuchadorCombate> rivalesConVentaja = new List<LuchadorCombate>();

        foreach(LuchadorCombate r in rivales)
        {
            if(TengoVentaja(r.Naturaleza, naturaleza))
            {
                rivalesConVentaja.Add(r);
            }
        }

        LuchadorCombate objetivo;

        // With no advantage, the lowest-Hp rival overall is chosen. The strict < keeps the
        // earliest rival on a tie.
        if (rivalesConVentaja.Count == 0)
        {
            objetivo = rivales[0];
            foreach (LuchadorCombate r in rivales)
            {
                if (r.Hp < objetivo.Hp)
                {
                    objetivo = r;
                }
            }
        }
        else
        {
            //elige el objetivo con ventaja que menos vida tenga
            objetivo = rivalesConVentaja[0];
            foreach (LuchadorCombate r in rivalesConVentaja)
            {
                if (r.Hp < objetivo.Hp)
                {
                    objetivo = r;
                }
            }
        }
        return objetivo;
    }

    private Movimiento ElegirMovimiento(LuchadorCombate objetivo)
    {
        List<Movimiento> movimientoConVentaja = new List<Movimiento>();
        int indice = 0;
        foreach (Movimiento m in movimientos)
        {
            // Only moves that are both ready and strong against the target's nature count.
            if (TengoVentaja(objetivo.Naturaleza, m.GetNaturaleza()) && 
                m.GetEnfriamiento() == enfriamientosActuales[indice])
            {
                movimientoConVentaja.Add(m);
            }
            indice++;
        }

        Movimiento elegido;

        if (movimientoConVentaja.Count == 0)
        {
            indice = 0;
            // Fallback starts from the first ready move, so a move on cooldown is returned only
            // when none is ready (then the first move).
            elegido = movimientos.Find(m => MovimientoListo(movimientos.IndexOf(m))) ?? movimientos[0];
            foreach (Movimiento m in movimientos)
            {
                // Only ready moves can replace the current choice, and only with strictly greater
                // power.
                if (m.GetPoder() > elegido.GetPoder() && 
                    m.GetEnfriamiento() == enfriamientosActuales[indice])
                {
                    elegido = m;
                }
                indice++;
            }
        }
        else
        {
            //elige el que mas poder tenga, en caso de empate el primero
            elegido = movimientoConVentaja[0];
            foreach (Movimiento m in movimientoConVentaja)
            {
                if (m.GetPoder() > elegido.GetPoder())
                {
                    elegido = m;
                }
            }
            foreach (Movimiento m in movimientoConVentaja)
            {
                if ((m.GetPoder() - elegido.GetPoder()) >= 50)
                {
                    elegido = m;
                }
            }
        }
        return elegido;
    }

    /// <summary>
    /// Advantage cycle by number: 4 beats 1, 1 beats 2, 2 beats 3, 3 beats 4. Nature 0, or any
    /// value outside 1 to 4, never gives an advantage.
    /// </summary>
    private bool TengoVentaja(int tipoRival, int miNaturaleza)
    {
        switch (tipoRival)
        {
            case 0: //neutro
                return false;
            case 1: //bestia tengo ventaja si soy hechicero 4
                if (miNaturaleza == 4)
                {
                    return true;
                }
                return false;
            case 2: //hechicero tengo ventaja si soy bruto 1
                if (miNaturaleza == 1)
                {
                    return true;
                }
                return false;
            case 3: //erudito tengo ventaja si soy bestia 2
                if (miNaturaleza == 2)
                {
                    return true;
                }
                return false;
            case 4: //bruto tengo ventaja si soy erudito 3
                if (miNaturaleza == 3)
                {
                    return true;
                }
                return false;
            default:
                return false;
        }
    }

    // ------------ ACCESOS ------------- //

    // ACCESO

    public int Ataque { get => ataque; set => ataque = value; }
    public int Tecnica { get => tecnica; set => tecnica = value; }
    public int Agilidad { get => agilidad; set => agilidad = value; }
    public int Defensa { get => defensa; set => defensa = value; }
    public int Hp { get => hp; set => hp = value; }

    public int Naturaleza { get => naturaleza; set => naturaleza = value; }

    public int NaturalezaReal { get => naturalezaReal; set => naturalezaReal = value; }
    public int PosicionEscenario { get => posicionEscenario; set => posicionEscenario = value; }
    public List<Movimiento> Movimientos { get => movimientos; set => movimientos = value; }

    public bool MovimientoListo(int indice)
    {
        // True only when the counter has climbed back up to the move's full cooldown.
        return (enfriamientosActuales[indice] == movimientos[indice].GetEnfriamiento());
    }

    public void UsarMovimiento(int indice)
    {
        Debug.Log(enfriamientosActuales[indice]);
        // After use the counter is -1. A move with cooldown 2 then needs three SubirEnfriamientos
        // calls (-1→0→1→2) before it is ready.
        enfriamientosActuales[indice] = -1;
        Debug.Log(enfriamientosActuales[indice]);
    }

    public void SubirEnfriamientos()
    {
        // Only the first three moves are handled, so the fighter must have at least three.
        for (int i = 0; i < 3; i++)
        {
            // Counters stop at the move's cooldown, so extra calls leave a ready move ready.
            if (enfriamientosActuales[i] < movimientos[i].GetEnfriamiento())
            {
                enfriamientosActuales[i]++;
            }
        }
    }

    public int GetEnfriamiento(int indice)
    {
        return enfriamientosActuales[indice];
    }

    public int Nivel { get => nivel; set => nivel = value; }
    public int Id { get => id; set => id = value; }
}
