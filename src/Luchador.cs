using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase base de los luchadores del jugador: estadísticas, nivel, objeto equipado, movimientos y estado.
/// Cada corrutina que cambia al luchador lo guarda en GameSparks.
/// </summary>
[Serializable]
public abstract class Luchador
{
    // Archivos de datos (Resources) con los nombres de los luchadores de cada color y los rangos de estadísticas
    protected static readonly string PathLuchadoresAzul = "JSON/LuchadoresAzul";
    protected static readonly string PathLuchadoresRojo = "JSON/LuchadoresRojo";
    protected static readonly string PathLuchadoresVerde = "JSON/LuchadoresVerde";
    protected static readonly string PathLuchadoresAmarillo = "JSON/LuchadoresAmarillo";
    protected static readonly string PathEstadisticas = "JSON/EstadisticasLuchadores";

    // Cuerpos de cada color que no salen al generar un luchador nuevo (ninguno por ahora)
    protected static readonly List<int> LuchadoresExclusivosAzul = new List<int>();
    protected static readonly List<int> LuchadoresExclusivosRojo = new List<int>();
    protected static readonly List<int> LuchadoresExclusivosVerde = new List<int>();
    protected static readonly List<int> LuchadoresExclusivosAmarillo = new List<int>();

    /// <summary>
    /// Las bonificaciones por pelea que da la sala de ocio llegan hasta 10.
    /// </summary>
    private const int MaximoBonificacionesPeleas = 10;

    // Claves del archivo de estadísticas para las calidades 0, 1 y 2
    private static readonly string[] ClavesCalidad = { "Malo", "Medio", "Bueno" };

    protected int id;
    protected int idJson;
    protected int calidad;
    protected int bonificacionesPeleas;
    protected Nivel nivel;
    protected Estadistica vida;
    protected Estadistica fuerza;
    protected Estadistica defensa;
    protected Estadistica tecnica;
    protected Estadistica agilidad;
    protected Naturaleza naturaleza;
    protected Naturaleza naturalezaOriginal;
    protected Estado estado;
    protected Objeto objeto;
    protected List<Movimiento> movimientos;

    protected Dictionary<int, JSONInfoLuchadores> informacionLuchadores;
    protected Dictionary<string, JSONEstadisticasLuchadores> estadisticasLuchadores;

    protected GameSparksManager modeloGameSparks;
    protected LuchadoresManager modeloLuchador;

    protected abstract void GenerarEstadisticasIniciales();

    /// <summary>
    /// Da al luchador sus tres movimientos de inicio, de su color y su nivel, como los rivales:
    /// n, n+8 y n+16 (gris n, n+9 y n+17) con n el nivel - 1 hasta 7.
    /// </summary>
    protected void IniciarMovimientos()
    {
        int n = Math.Min(nivel.GetNivelActual() - 1, 7);
        int color = (int)naturaleza;
        bool gris = naturaleza == Naturaleza.Gris;
        movimientos = new List<Movimiento>
        {
            new Movimiento(color, n),
            new Movimiento(color, n + (gris ? 9 : 8)),
            new Movimiento(color, n + (gris ? 17 : 16))
        };
    }

    // ---------- Datos generales
    public int GetId()
    {
        return id;
    }

    public int GetIdJson()
    {
        return idJson;
    }

    public string GetNombre()
    {
        return informacionLuchadores[idJson].Nombre;
    }

    public string GetApodo()
    {
        return informacionLuchadores[idJson].Apodo;
    }

    public string GetLore()
    {
        return informacionLuchadores[idJson].Lore;
    }

    public int GetCalidad()
    {
        return calidad;
    }

    public Naturaleza GetNaturaleza()
    {
        return naturaleza;
    }

    public int GetNaturalezaInt()
    {
        return (int)naturaleza;
    }

    public Naturaleza GetNaturalezaOriginal()
    {
        return naturalezaOriginal;
    }

    public Estado GetEstado()
    {
        return estado;
    }

    public Movimiento GetMovimiento(int posicion)
    {
        return movimientos[posicion];
    }

    public Objeto GetObjeto()
    {
        return objeto;
    }

    /// <summary>
    /// El objeto de nivel 0 es el hueco vacío.
    /// </summary>
    public bool TieneObjetoEquipado()
    {
        return objeto.GetNivel() > 0;
    }

    // ---------- Nivel
    public int GetNivelActual()
    {
        return nivel.GetNivelActual();
    }

    public int GetExperienciaActual()
    {
        return nivel.GetExperienciaActual();
    }

    public int GetExperienciaMaxima()
    {
        return nivel.GetExperienciaMaxima();
    }

    public bool ComprobarSubirNivel()
    {
        return nivel.ComprobarSubirNivel();
    }

    /// <summary>
    /// Suma la experiencia y devuelve si el luchador ha subido de nivel.
    /// </summary>
    public bool SumarExp(int experiencia)
    {
        int nivelAnterior = nivel.GetNivelActual();
        nivel.SumarExp(experiencia);
        return nivel.GetNivelActual() > nivelAnterior;
    }

    // ---------- Estadísticas: valor actual
    public int GetValorActualVida()
    {
        return vida.GetValorActual();
    }

    public int GetValorActualFuerza()
    {
        return fuerza.GetValorActual();
    }

    public int GetValorActualDefensa()
    {
        return defensa.GetValorActual();
    }

    public int GetValorActualTecnica()
    {
        return tecnica.GetValorActual();
    }

    public int GetValorActualAgilidad()
    {
        return agilidad.GetValorActual();
    }

    // ---------- Estadísticas con la bonificación del objeto equipado
    public int GetValorActualFuerzaBonoObjeto()
    {
        return fuerza.GetValorActual() + objeto.GetBonificacionFuerza();
    }

    public int GetValorActualDefensaBonoObjeto()
    {
        return defensa.GetValorActual() + objeto.GetBonificacionDefensa();
    }

    public int GetValorActualTecnicaBonoObjeto()
    {
        return tecnica.GetValorActual() + objeto.GetBonificacionTecnica();
    }

    public int GetValorActualAgilidadBonoObjeto()
    {
        return agilidad.GetValorActual() + objeto.GetBonificacionAgilidad();
    }

    // ---------- Tope de cada estadística en el nivel actual
    public int GetValorMaximoNivelVida()
    {
        return vida.GetValorMaximoNivel(nivel.GetNivelActual());
    }

    public int GetValorMaximoNivelFuerza()
    {
        return fuerza.GetValorMaximoNivel(nivel.GetNivelActual());
    }

    public int GetValorMaximoNivelDefensa()
    {
        return defensa.GetValorMaximoNivel(nivel.GetNivelActual());
    }

    public int GetValorMaximoNivelTecnica()
    {
        return tecnica.GetValorMaximoNivel(nivel.GetNivelActual());
    }

    public int GetValorMaximoNivelAgilidad()
    {
        return agilidad.GetValorMaximoNivel(nivel.GetNivelActual());
    }

    // ---------- Tope de cada estadística (el del nivel 10)
    public int GetValorMaximoEstadisticaVida()
    {
        return vida.GetValorMaximoEstadistica();
    }

    public int GetValorMaximoEstadisticaFuerza()
    {
        return fuerza.GetValorMaximoEstadistica();
    }

    public int GetValorMaximoEstadisticaDefensa()
    {
        return defensa.GetValorMaximoEstadistica();
    }

    public int GetValorMaximoEstadisticaTecnica()
    {
        return tecnica.GetValorMaximoEstadistica();
    }

    public int GetValorMaximoEstadisticaAgilidad()
    {
        return agilidad.GetValorMaximoEstadistica();
    }

    /// <summary>
    /// Poder del luchador: la suma de las estadísticas con las que pelea (la vida a su tope del nivel),
    /// con las bonificaciones del objeto. JugadorManager hace la media del equipo del trono.
    /// </summary>
    public int GetPoderLuchador()
    {
        return GetValorMaximoNivelVida() + objeto.GetBonificacionVida()
            + GetValorActualFuerzaBonoObjeto() + GetValorActualDefensaBonoObjeto()
            + GetValorActualTecnicaBonoObjeto() + GetValorActualAgilidadBonoObjeto();
    }

    // ---------- Entrenamiento: una estadística sube hasta el tope de su nivel
    public bool ComprobarSubirFuerza()
    {
        return fuerza.ComprobarSubirEstadistica(nivel.GetNivelActual());
    }

    public bool ComprobarSubirDefensa()
    {
        return defensa.ComprobarSubirEstadistica(nivel.GetNivelActual());
    }

    public bool ComprobarSubirTecnica()
    {
        return tecnica.ComprobarSubirEstadistica(nivel.GetNivelActual());
    }

    public bool ComprobarSubirAgilidad()
    {
        return agilidad.ComprobarSubirEstadistica(nivel.GetNivelActual());
    }

    public IEnumerator SubirFuerza(int cantidad, MonoBehaviour mono)
    {
        fuerza.SubirValorEstadistica(cantidad, nivel.GetNivelActual());
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    public IEnumerator SubirDefensa(int cantidad, MonoBehaviour mono)
    {
        defensa.SubirValorEstadistica(cantidad, nivel.GetNivelActual());
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    public IEnumerator SubirTecnica(int cantidad, MonoBehaviour mono)
    {
        tecnica.SubirValorEstadistica(cantidad, nivel.GetNivelActual());
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    public IEnumerator SubirAgilidad(int cantidad, MonoBehaviour mono)
    {
        agilidad.SubirValorEstadistica(cantidad, nivel.GetNivelActual());
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    // ---------- Bonificaciones por pelea (sala de ocio): hasta 10, se gasta una por combate
    public int GetBonificacionesPeleas()
    {
        return bonificacionesPeleas;
    }

    public bool PuedeSumarBonificacionPeleas()
    {
        return bonificacionesPeleas < MaximoBonificacionesPeleas;
    }

    public IEnumerator SumarBonificacionPeleas(int cantidad, MonoBehaviour mono)
    {
        bonificacionesPeleas = Math.Min(bonificacionesPeleas + cantidad, MaximoBonificacionesPeleas);
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    public bool PuedeEliminarBonificacionPeleas()
    {
        return bonificacionesPeleas > 0;
    }

    /// <summary>
    /// No guarda: el combate guarda al luchador después con ActualizarLuchadorGameSparks.
    /// </summary>
    public void EliminarBonificacionesPeleas(int cantidad)
    {
        bonificacionesPeleas = Math.Max(bonificacionesPeleas - cantidad, 0);
    }

    /// <summary>
    /// Resultado de una fusión: sube una calidad, el luchador vuelve al nivel 1 (como MejoraPorFusion, que deja
    /// cada estadística en la mitad de su tope del nivel 1) y el tope de cada estadística sube lo que va de un
    /// rango de calidad al siguiente (Malo, Medio, Bueno; desde Bueno, lo mismo que de Medio a Bueno).
    /// No guarda: RecompensaFusion guarda al luchador después.
    /// </summary>
    public void SubirCalidad()
    {
        int desde = Math.Min(calidad, ClavesCalidad.Length - 2);
        JSONEstadisticasLuchadores bajo = estadisticasLuchadores[ClavesCalidad[desde]];
        JSONEstadisticasLuchadores alto = estadisticasLuchadores[ClavesCalidad[desde + 1]];
        calidad++;
        // The fusion is over: the fighter leaves the Fusion state.
        estado = Estado.Libre;
        nivel = new Nivel();
        vida.MejoraPorFusion(alto.Vida.Minimo - bajo.Vida.Minimo);
        defensa.MejoraPorFusion(alto.Defensa.Minimo - bajo.Defensa.Minimo);
        agilidad.MejoraPorFusion(alto.Agilidad.Minimo - bajo.Agilidad.Minimo);
        fuerza.MejoraPorFusion(alto.Equilibrado.Minimo - bajo.Equilibrado.Minimo);
        tecnica.MejoraPorFusion(alto.Equilibrado.Minimo - bajo.Equilibrado.Minimo);
    }

    // ---------- Cambios que se guardan en GameSparks
    public IEnumerator SetObjeto(Objeto objeto, MonoBehaviour mono)
    {
        this.objeto = objeto;
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    public IEnumerator AprenderMovimiento(int posicion, Movimiento movimiento, MonoBehaviour mono)
    {
        movimientos[posicion] = movimiento;
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
    }

    /// <summary>
    /// Cambia y guarda el estado. Si el luchador sale de la enfermería avisa a los observadores de
    /// LuchadoresManager (DEVOLUCION) para que rehagan sus listas.
    /// </summary>
    public IEnumerator CambiarEstado(Estado estado, MonoBehaviour mono)
    {
        Estado estadoAnterior = this.estado;
        this.estado = estado;
        yield return mono.StartCoroutine(ActualizarLuchadorGameSparks(mono));
        if (estadoAnterior == Estado.Enfermeria && estado != Estado.Enfermeria)
        {
            modeloLuchador.ActualizarObservadores((int)EstadoLuchadorObservador.DEVOLUCION);
        }
    }

    public IEnumerator ActualizarLuchadorGameSparks(MonoBehaviour mono)
    {
        yield return mono.StartCoroutine(modeloGameSparks.ActualizarLuchador(modeloLuchador.ConvertirLuchadorAJson(this), id, mono));
    }
}
