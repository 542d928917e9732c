/*
 * Builds a fighter from a target nature in one of two ways: at random for a new fighter, or from
 * saved data plus an equipped Objeto. The random path loads that nature's fighter catalogue, keeps
 * the nature 95% of the time and otherwise turns it Gris, and draws a catalogue id outside that
 * nature's exclusive list. It then creates a fresh Nivel and rolls a quality tier, which picks one
 * block of min/max ranges from the stats JSON. The load path copies every saved field, then
 * reloads the catalogue and stats JSON so the fighter has the same lookup data as a generated one.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using GameSparks.Core;
using System;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Clase que representa a la clase Luchador que ganara experiencia al ganar un combate. Es el luchador usado
/// en los combates
/// </summary>
[Serializable]
public class LuchadorGenerico : Luchador
{
    /// <summary>
    /// Constructor de la clase que genera un luchador nuevo a partir de la naturaleza objetivo indicada.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="naturalezaObjetivo"></param>
    public LuchadorGenerico(int id, Naturaleza naturalezaObjetivo)
    {
        // naturalezaOriginal must be set before the catalogue load, and the catalogue is loaded
        // before the id draw, because that draw uses informacionLuchadores.Count as its bound.
        this.naturalezaOriginal = naturalezaObjetivo;
        CargarDiccionarioLuchadoresNaturaleza(this.naturalezaOriginal);

        // Random.Range with int arguments excludes the upper bound, so this gives 1..100: rolls
        // 1..95 keep the original nature and 96..100 make it Gris. The catalogue still follows
        // naturalezaOriginal either way.
        int probabilidadNaturaleza = Random.Range(1, 101);
        if (probabilidadNaturaleza <= 95)
        {
            naturaleza = naturalezaOriginal;
        }
        else
        {
            naturaleza = Naturaleza.Gris;
        }

        //Ponemos un random al luchador de su naturaleza original que le ha salido
        idJson = Random.Range(0, informacionLuchadores.Count);

        // Each loop redraws until it gets an id not in that nature's exclusive list, so it ends
        // only once such an id comes up. Example: Count 9 with id 3 exclusive to Azul means an
        // Azul fighter redraws whenever it gets 3.
        switch (naturalezaOriginal)
        {
            case Naturaleza.Azul:
                while (LuchadoresExclusivosAzul.Any(x => x == idJson))
                {
                    idJson = Random.Range(0, informacionLuchadores.Count);
                }
                break;

            case Naturaleza.Rojo:
                while (LuchadoresExclusivosRojo.Any(x => x == idJson))
                {
                    idJson = Random.Range(0, informacionLuchadores.Count);
                }
                break;

            case Naturaleza.Verde:
                while (LuchadoresExclusivosVerde.Any(x => x == idJson))
                {
                    idJson = Random.Range(0, informacionLuchadores.Count);
                }
                break;

            case Naturaleza.Amarillo:
                while (LuchadoresExclusivosAmarillo.Any(x => x == idJson))
                {
                    idJson = Random.Range(0, informacionLuchadores.Count);
                }
                break;

            // Any other original nature keeps the first id with no exclusion check.
            default:
                break;
        }

        this.id = id;
        // Nivel must exist before the stats roll, since GenerarEstadisticas reads
        // nivel.GetNivelActual(); a new Nivel starts at level 1.
        nivel = new Nivel();

        GenerarEstadisticasIniciales();

        estado = Estado.Libre;

        // A new fighter carries an Objeto with idJson -1, an empty name and zero bonuses.
        objeto = new Objeto(-1, string.Empty, 0, 0, 0, 0, 0, 0);

        IniciarMovimientos();

        // Both constructors end by fetching the same two manager singletons.
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloLuchador = LuchadoresManager.GetInstancia();
    }

    /// <summary>
    /// Constructor de la clase usado para generar un luchador cargado de un archivo json de la memoria del móvil del jugador
    /// </summary>
    /// <param name="datos"></param>
    public LuchadorGenerico(DatosGuardadoLuchador datos, Objeto objetoLuchador)
    {
        id = datos.id;
        idJson = datos.idJson;
        calidad = datos.calidad;
        bonificacionesPeleas = datos.bonificacionesPeleas;
        nivel = new Nivel(datos.nivel.nivelActual, datos.nivel.experienciaActual, datos.nivel.experienciaMaxima);
        vida = new Estadistica(datos.vida);
        fuerza = new Estadistica(datos.fuerza);
        defensa = new Estadistica(datos.defensa);
        tecnica = new Estadistica(datos.tecnica);
        agilidad = new Estadistica(datos.agilidad);
        naturaleza = datos.naturaleza;
        naturalezaOriginal = datos.naturalezaOriginal;
        estado = datos.estado;
        // A new Objeto is built from the getters of objetoLuchador, so this fighter never holds
        // the caller's instance.
        objeto = new Objeto(objetoLuchador.GetIdJson(), objetoLuchador.GetNombre(), objetoLuchador.GetNivel(),
            objetoLuchador.GetBonificacionVida(), objetoLuchador.GetBonificacionDefensa(), objetoLuchador.GetBonificacionFuerza(),
            objetoLuchador.GetBonificacionTecnica(), objetoLuchador.GetBonificacionAgilidad());

        // Each saved move is rebuilt from its nature and id, so its name, power and cooldown come
        // from the move JSON, not from the save.
        movimientos = new List<Movimiento>();

        foreach (DatosMovimiento movimiento in datos.movimientos)
        {
            movimientos.Add(new Movimiento(movimiento.naturaleza, movimiento.id));
        }

        // The catalogue is chosen by naturalezaOriginal, not by the current nature, which matches
        // the random constructor even for fighters that turned Gris.
        CargarDiccionarioLuchadoresNaturaleza(naturalezaOriginal);

        // This load path never calls GenerarEstadisticasIniciales, so the stats table is read here
        // directly to keep estadisticasLuchadores filled.
        TextAsset texto = Resources.Load<TextAsset>(PathEstadisticas);
        estadisticasLuchadores = JsonConvert.DeserializeObject<Dictionary<string, JSONEstadisticasLuchadores>>(texto.ToString());

        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloLuchador = LuchadoresManager.GetInstancia();
    }

    /// <summary>
    /// Función que carga la lista de luchadores del diccionario con su información en json en función de la naturaleza del luchador generado.
    /// </summary>
    /// <param name="naturalezaLuchador"></param>
    private void CargarDiccionarioLuchadoresNaturaleza(Naturaleza naturalezaLuchador)
    {
        // Replaces informacionLuchadores with the catalogue for the given nature, keyed by int id.
        switch (naturalezaLuchador)
        {
            case Naturaleza.Azul:

                TextAsset archivoJSONAzul = Resources.Load<TextAsset>(PathLuchadoresAzul);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(archivoJSONAzul.ToString());

                break;
            case Naturaleza.Rojo:

                TextAsset archivoJSONRojo = Resources.Load<TextAsset>(PathLuchadoresRojo);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(archivoJSONRojo.ToString());

                break;

            case Naturaleza.Verde:

                TextAsset archivoJSONVerde = Resources.Load<TextAsset>(PathLuchadoresVerde);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(archivoJSONVerde.ToString());

                break;

            case Naturaleza.Amarillo:

                TextAsset archivoJSONAmarillo = Resources.Load<TextAsset>(PathLuchadoresAmarillo);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(archivoJSONAmarillo.ToString());

                break;

            // Gris or any other value loads nothing and leaves informacionLuchadores as it was.
            default:
                break;
        }
    }

    /// <summary>
    /// Funcion que genera las estadisticas de un luchador segun las estadisticas del archivo json
    /// </summary>
    protected override void GenerarEstadisticasIniciales()
    {
        TextAsset texto = Resources.Load<TextAsset>(PathEstadisticas);
        estadisticasLuchadores = JsonConvert.DeserializeObject<Dictionary<string, JSONEstadisticasLuchadores>>(texto.ToString());

        // Gives calidad 0 for 64 of the 100 values, 1 for 28 (65..92) and 2 for 8 (93..100); a
        // roll of 92 picks "Medio", and a roll of 93 picks "Bueno".
        int decidirCalidad = Random.Range(1, 101);

        //Del 1 a 64 se generan las estadisticas con calidad mala, del 64 a 92 las estadisticas con calidad mediocre y del 92 a 100 se
        //generan las estadisticas con calidad buena
        if (decidirCalidad <= 64)
        {
            // The keys "Malo", "Medio" and "Bueno" must exist in the stats JSON or the indexer
            // throws.
            GenerarEstadisticas(estadisticasLuchadores["Malo"]);
            calidad = 0;
        }
        else if (decidirCalidad > 64 && decidirCalidad <= 92)
        {
            GenerarEstadisticas(estadisticasLuchadores["Medio"]);
            calidad = 1;
        }
        else
        {
            GenerarEstadisticas(estadisticasLuchadores["Bueno"]);
            calidad = 2;
        }
    }

    /// <summary>
    /// Metodo auxiliar para generar las estadisticas del luchador según el nivel.
    /// </summary>
    private void GenerarEstadisticas(JSONEstadisticasLuchadores estadisticas)
    {
        // Every stat is built with the current level, which is 1 for a fighter from the random
        // constructor.
        int nivelActual = nivel.GetNivelActual();

        // Adding 1 to Maximo makes the bound inclusive for int Random.Range: with Minimo 5 and
        // Maximo 10 the result is 5..10.
        int defensaSalida = Random.Range(estadisticas.Defensa.Minimo, estadisticas.Defensa.Maximo + 1);
        defensa = new Estadistica(defensaSalida, nivelActual);

        int vidaSalida = Random.Range(estadisticas.Vida.Minimo, estadisticas.Vida.Maximo + 1);
        vida = new Estadistica(vidaSalida, nivelActual);

        int agilidadSalida = Random.Range(estadisticas.Agilidad.Minimo, estadisticas.Agilidad.Maximo + 1);
        agilidad = new Estadistica(agilidadSalida, nivelActual);

        // The switches below always assign both fuerza and tecnica: Range(0, 2) gives only 0 or 1,
        // so neither default branch runs.
        int fuerzaSalida;
        int tecnicaSalida;

        //Desequilibrado o equilibrado
        switch (Random.Range(0, 2))
        {
            //Equilibrado
            case 0:

                fuerzaSalida = Random.Range(estadisticas.Equilibrado.Minimo, estadisticas.Equilibrado.Maximo + 1);
                fuerza = new Estadistica(fuerzaSalida, nivelActual);

                tecnicaSalida = Random.Range(estadisticas.Equilibrado.Minimo, estadisticas.Equilibrado.Maximo + 1);
                tecnica = new Estadistica(tecnicaSalida, nivelActual);

                break;

            //Desequilibrado
            case 1:

                // The unbalanced case gives one of the two stats the DesequilibradoBueno range and
                // the other the DesequilibradoMalo range, with each order at even odds. Overall a
                // fighter is balanced half the time, strength-heavy a quarter and technique-heavy
                // a quarter.
                switch (Random.Range(0, 2))
                {
                    //Desequilibrado con fuerza alta
                    case 0:

                        fuerzaSalida = Random.Range(estadisticas.DesequilibradoBueno.Minimo, estadisticas.DesequilibradoBueno.Maximo + 1);
                        fuerza = new Estadistica(fuerzaSalida, nivelActual);

                        tecnicaSalida = Random.Range(estadisticas.DesequilibradoMalo.Minimo, estadisticas.DesequilibradoMalo.Maximo + 1);
                        tecnica = new Estadistica(tecnicaSalida, nivelActual);

                        break;

                    //Desequilibrado con tecnica alta
                    case 1:

                        tecnicaSalida = Random.Range(estadisticas.DesequilibradoBueno.Minimo, estadisticas.DesequilibradoBueno.Maximo + 1);
                        tecnica = new Estadistica(tecnicaSalida, nivelActual);

                        fuerzaSalida = Random.Range(estadisticas.DesequilibradoMalo.Minimo, estadisticas.DesequilibradoMalo.Maximo + 1);
                        fuerza = new Estadistica(fuerzaSalida, nivelActual);

                        break;

                    default:
                        break;
                }

                break;

            default:
                break;
        }
    }
}
