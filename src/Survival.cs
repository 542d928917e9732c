/*
 * Tracks one survival run. It keeps the current round, the accumulated money reward, the
 * experience and the current three rivals. GenerarRivales builds the rivals for the current round,
 * scaling stats with rondaActual and picking a level through DeterminarNivel. AumentarRecompensa
 * then pays according to the level of the first rival, so it needs GenerarRivales to have run
 * first. SubirRonda advances the round, and that raises both rival strength and the box tier
 * returned by GetCaja.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Survival
{
    private const int ataqueInicial = 2;
    private const int defensaInicial = 1;
    private const int vidaInicial = 35;
    private const int aumentoVida = 15;
    /// <summary>
    /// Per-type exclusive upper bounds for the random character index passed to LuchadorCombate.
    /// The red type has one fewer option.
    /// </summary>
    private const int topePersonajesAzul = 9;
    private const int topePersonajesRojo = 8;
    private const int topePersonajesVerde = 9;
    private const int topePersonajesAmarillo = 9;

    /// <summary>
    /// Starts at 1 and only grows through SubirRonda. Stats, level and box tier all derive from it.
    /// </summary>
    private int rondaActual;
    private int recompensa;
    private int experiencia;
    private const int dineroPorBatalla = 200;

    private List<LuchadorCombate> rivales;

    public Survival() {
        rondaActual = 1;
        recompensa = 0;
        experiencia = 0;
        rivales = new List<LuchadorCombate>();
    }

    public int GetRecompensaMonetaria() {
        return recompensa;
    }

    /// <summary>
    /// Tier per ten rounds, so rounds 1–9 give 0, 10–19 give 1, 20–29 give 2, and 30 onward give 3.
    /// </summary>
    public int GetCaja() {
        if (rondaActual >= 30)
            return 3;
        if (rondaActual >= 20)
            return 2;
        if (rondaActual >= 10)
            return 1;
        return 0;
    }

    public void AumentarRecompensa() {
        // Pays 400 times the first rival's level, so level 3 adds 1200. A level outside 1–10 adds
        // nothing. An empty rivales list, before any GenerarRivales call, throws here.
        switch (this.rivales[0].Nivel) {
            case 1:
                recompensa += 400;
                break;
            case 2:
                recompensa += 800;
                break;
            case 3:
                recompensa += 1200;
                break;
            case 4:
                recompensa += 1600;
                break;
            case 5:
                recompensa += 2000;
                break;
            case 6:
                recompensa += 2400;
                break;
            case 7:
                recompensa += 2800;
                break;
            case 8:
                recompensa += 3200;
                break;
            case 9:
                recompensa += 3600;
                break;
            case 10:
                recompensa += 4000;
                break;
        }
    }

    public void SubirRonda() {
        rondaActual++;
    }

    public int GetRonda() {
        return rondaActual;
    }

    public void GenerarRivales() {
        // Clearing first keeps rivales[i] pointing at the rival added in this iteration.
        this.rivales.Clear();
        
        int nivelCalculado = DeterminarNivel();
        for (int i = 0; i < 3; i++) {
            // The integer overload of Random.Range excludes the maximum, so tipo is 1–4 and the
            // default branch is not reached.
            int tipo = UnityEngine.Random.Range(1, 5);
            int tope;
            switch (tipo) {
                case 1:
                    tope = topePersonajesAzul;
                    break;
                case 2:
                    tope = topePersonajesRojo;
                    break;
                case 3:
                    tope = topePersonajesVerde;
                    break;
                case 4:
                    tope = topePersonajesAmarillo;
                    break;
                // Esto no debería de pasar
                default:
                    tope = 1;
                    break;
            }
            // A value of 0 out of 0–9 is a one-in-ten chance, which sets state 0 instead of the
            // type.
            int shiny = UnityEngine.Random.Range(0, 10);
            int state;
            if (shiny < 1) {
                state = 0;
            } else  {
                state = tipo;
            }
            // Attack-like and defense-like pairs scale as 2×round and round, and life is
            // 35+15×round, so round 3 gives 6, 6, 3, 3 and 80 life.
            rivales.Add(new LuchadorCombate(UnityEngine.Random.Range(0, tope),  2 * rondaActual, 2 * rondaActual, rondaActual, rondaActual, vidaInicial + (aumentoVida * rondaActual), nivelCalculado, state, tipo, i));
            int nivelMovimientos;
            // Move tier is the level minus one, capped at 7. For example, level 3 gives 2, and
            // levels 9 and 10 both give 7.
            if (nivelCalculado <= 8)
                nivelMovimientos = nivelCalculado - 1;
            else
                nivelMovimientos = 7;
            // Three moves per rival at tier offsets 0, +8 and +16, or 0, +9 and +17 when
            // Naturaleza is 0. Level 3 with Naturaleza 1 yields moves (1,2), (1,10) and (1,18). A
            // Naturaleza outside 0–4 leaves the rival with no moves.
            switch (rivales[i].Naturaleza) {
                case 0:
                    rivales[i].AddMovimiento(new Movimiento(0, nivelMovimientos));
                    rivales[i].AddMovimiento(new Movimiento(0,nivelMovimientos + 9));
                    rivales[i].AddMovimiento(new Movimiento(0,nivelMovimientos + 17));
                    break;
                case 1:
                    rivales[i].AddMovimiento(new Movimiento(1, nivelMovimientos));
                    rivales[i].AddMovimiento(new Movimiento(1,nivelMovimientos + 8));
                    rivales[i].AddMovimiento(new Movimiento(1,nivelMovimientos + 16));
                    break;
                case 2:
                    rivales[i].AddMovimiento(new Movimiento(2, nivelMovimientos));
                    rivales[i].AddMovimiento(new Movimiento(2,nivelMovimientos + 8));
                    rivales[i].AddMovimiento(new Movimiento(2,nivelMovimientos + 16));
                    break;
                case 3:
                    rivales[i].AddMovimiento(new Movimiento(3, nivelMovimientos));
                    rivales[i].AddMovimiento(new Movimiento(3,nivelMovimientos + 8));
                    rivales[i].AddMovimiento(new Movimiento(3,nivelMovimientos + 16));
                    break;
                case 4:
                    rivales[i].AddMovimiento(new Movimiento(4, nivelMovimientos));
                    rivales[i].AddMovimiento(new Movimiento(4,nivelMovimientos + 8));
                    rivales[i].AddMovimiento(new Movimiento(4,nivelMovimientos + 16));
                    break;
            }
        }
    }

    public List<LuchadorCombate> GetRivales() {
        // Returns the live list, so callers see it change on the next GenerarRivales.
        return this.rivales;
    }

    /// <summary>
    /// Maps round to level through 2 * rondaActual. Round 6 gives 12 and level 1, round 7 gives 14
    /// and level 2, and round 69 or later (138+) gives level 10.
    /// </summary>
    private int DeterminarNivel() {
        // nivelBase is always even, so each bound covers whole rounds: round 11 gives 22 and level
        // 2, and round 12 gives 24 and level 3.
        int nivelBase = 2 * rondaActual;
        
        if (nivelBase < 13)
            return 1;
        if (nivelBase < 24)
            return 2;
        if (nivelBase < 35)
            return 3;
        if (nivelBase < 47)
            return 4;
        if (nivelBase < 69) 
            return 5;
        if (nivelBase < 80)
            return 6;
        if (nivelBase < 92)
            return 7;
        if (nivelBase < 114)
            return 8;
        if (nivelBase < 138)
            return 9;
        return 10;
    }

    /// <summary>
    /// Adds without bounds, so a negative value lowers the total.
    /// </summary>
    public void SumarExp(int exp) {
        experiencia += exp;
    }

    public int GetExp() {
        return experiencia;
    }
}
