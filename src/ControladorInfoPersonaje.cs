/*
 * Serves the fighter detail screen. Each query looks up a Luchador by id through the shared
 * LuchadoresManager and returns one of its values, or pushes a group of stats into
 * VistaInfoPersonaje. The actions (training, equipping or removing an object, learning a move,
 * selling) are coroutines that keep the same order. They broadcast Loading to the GameSparks
 * observers, wait for the model coroutine run on the injected MonoBehaviour, broadcast Loaded,
 * then tell the view to close or refresh. Every model reference is a singleton fetched once in the
 * constructor, so the controller keeps no fighter state of its own and rereads everything on each
 * call.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ControladorInfoPersonaje
{
    //Reference a nuetsro modelo
    private readonly VistaInfoPersonaje vista;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly RefugioManager modeloRefugio;
    private readonly GameSparksManager modeloGameSparks;
    private readonly MonedaManager modeloMoneda;
    private readonly JugadorManager modeloJugador;
    /// <summary>
    /// Host for every StartCoroutine call here. The action coroutines only make progress while this
    /// component stays active in Unity.
    /// </summary>
    private readonly MonoBehaviour mono;

    // Constructor que inicializa la referencia a nuetsro modelo y vista
    //MonoBehaviour lo necesito para poder correr las corrutinas...
    public ControladorInfoPersonaje(VistaInfoPersonaje vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloLuchadores = LuchadoresManager.GetInstancia();
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloMoneda = MonedaManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
        this.mono = mono;
    }
     public String GetNombreLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetNombre();
    }
    public String GetApodoLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetApodo();
    }
    public int GetNivelLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetNivelActual();
    }
    public String GetPathImagenLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Builds the relative image path as the original nature's numeric value, a slash, then the
        // JSON id. For example, nature value 2 and id 15 give "2/15". GetNaturalezaOriginal, not
        // GetNaturaleza, feeds the path.
        return ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
    }

    /// <summary>
    /// Pushes the current values straight into the view.
    /// </summary>
    public void MostrarEstadisticasActualesLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Life is sent as its maximum level value. Strength, agility, technique and defence send
        // their current values, in that argument order.
        vista.SetEstadisticasActualesLuchador(luchador.GetValorMaximoNivelVida(), luchador.GetValorActualFuerza(),
            luchador.GetValorActualAgilidad(), luchador.GetValorActualTecnica(), luchador.GetValorActualDefensa());
    }

    public void MostrarEstadisticasMaximasLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Only four stats go in this call. Life has no maximum level counterpart here.
        vista.SetEstadisticasMaximasLuchador(luchador.GetValorMaximoNivelFuerza(), luchador.GetValorMaximoNivelAgilidad(),
            luchador.GetValorMaximoNivelTecnica(), luchador.GetValorMaximoNivelDefensa());
    }

    public void MostrarBonificacionesEstadisticasLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Objeto objeto = luchador.GetObjeto();
        // Reads the four bonuses of whatever GetObjeto returns, in strength, agility, technique,
        // defence order, without consulting TieneObjetoEquipado.
        vista.SetBonificacionesestadisticas(objeto.GetBonificacionFuerza(),objeto.GetBonificacionAgilidad(),
            objeto.GetBonificacionTecnica(),objeto.GetBonificacionDefensa());
    }
        public Naturaleza GetNaturalezaLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetNaturaleza();
    }
    public Estado GetEstadoLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetEstado();
    }
    public int GetCalidadLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetCalidad();
    }
    public int GetExperienciaActualLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetExperienciaActual();
    }

    public int GetExperienciaMaximaLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetExperienciaMaxima();
    }

    public int GetBonusLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetBonificacionesPeleas();
    }

        public string GetNombreObjetoEquipado(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Objeto objetoAEquipar = luchador.GetObjeto();
        string nombre = string.Empty;
        // The name is read only when TieneObjetoEquipado is true. Otherwise the empty string set
        // just above is returned, which callers can test for.
        if (luchador.TieneObjetoEquipado())
        {
            nombre = objetoAEquipar.GetNombre();
        }
        return nombre;
    }

    public int GetIdObjetoEquipado(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Objeto objetoAEquipar = luchador.GetObjeto();
        // Returns the JSON id of GetObjeto's result without checking TieneObjetoEquipado, unlike
        // GetNombreObjetoEquipado.
        return objetoAEquipar.GetIdJson();
    }

    /// <summary>
    /// Training is started in the room first and only then is the fighter's state changed, both
    /// with the same Estado value. Each step waits for the previous coroutine, so
    /// LuchadorSeleccionado runs only after both have finished.
    /// </summary>
    public IEnumerator AñadirLuchadorEntrenamiento(int sala, int idLuchador, Estado estado)
    {
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Empezamos a entrenar el luchador en el refugio
        yield return mono.StartCoroutine(modeloRefugio.EmpezarEntrenamiento(sala, idLuchador, estado, mono));
        // Cambiamos el estado del luchador
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        // The fighter is resolved only after the room coroutine completes, so the state change
        // applies to the fighter as it stands once training has begun.
        yield return mono.StartCoroutine(luchador.CambiarEstado(estado,mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.LuchadorSeleccionado();
    }
    public bool TieneObjetoEquipado(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.TieneObjetoEquipado();
    }
    public bool PuedeEquiparObjetoDisponible(int personaje, int objeto)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // The equip rule lives entirely in LuchadoresManager. The object id is passed unchanged
        // together with the resolved fighter.
        return modeloLuchadores.PuedeEquiparObjetoAlLuchador(objeto, luchador);
    }
    public IEnumerator EquiparObjetoDisponible(int personaje, int objeto)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return mono.StartCoroutine(modeloLuchadores.EquiparObjetoAlLuchador(objeto, luchador, mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.CerrarListaObjetosDisponibles();
    }

    public IEnumerator DesequiparObjetoLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Removing closes the same available-objects list as equipping does, so both actions leave
        // the view in the same state.
        yield return mono.StartCoroutine(modeloLuchadores.QuitarObjetoAlLuchador(luchador, mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.CerrarListaObjetosDisponibles();
    }

    public string GetLoreLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetLore();
    }

    public string GetNombreMovimiento(int personaje, int ataque)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Movimiento movimiento = luchador.GetMovimiento(ataque);
        return movimiento.GetNombre();
    }

    public int GetPoderMovimiento(int personaje, int ataque)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Movimiento movimiento = luchador.GetMovimiento(ataque);
        return movimiento.GetPoder();
    }

    public int GetNaturalezaMovimiento(int personaje, int ataque)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Movimiento movimiento = luchador.GetMovimiento(ataque);
        return movimiento.GetNaturaleza();
    }

    public string GetTipoMovimiento(int personaje, int ataque)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        Movimiento movimiento = luchador.GetMovimiento(ataque);
        int tipo = movimiento.GetTipo();
        string tipoAux = string.Empty;
        // Maps the integer move type to an English label. Any value other than Fisico, Tecnica or
        // Mixto falls through the switch and yields the empty string.
        switch (tipo)
        {
            case (int)TipoMovimiento.Fisico:
                tipoAux = "Physical";
                break;
            case (int)TipoMovimiento.Tecnica:
                tipoAux = "Technique";
                break;
            case (int)TipoMovimiento.Mixto:
                tipoAux = "Mixed";
                break;
        }
        return tipoAux;
    }

    public IEnumerator EquiparMovimientoDisponible(int personaje,int indice, Movimiento movimiento)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // indice selects the move slot the new Movimiento is learned into. How the slot is filled
        // is decided by AprenderMovimiento.
        yield return mono.StartCoroutine(modeloLuchadores.AprenderMovimiento(luchador, indice, movimiento, mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.CerrarListaMovimientosDisponibles();
    }

    public int GetPrecioVenderLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // The sale price depends only on the fighter's quality, priced by MonedaManager.
        return modeloMoneda.GetPrecioVenderLuchador(luchador.GetCalidad());
    }
    public bool LuchadorEstaEnEquipoTrono(int personaje)
    {
        int[] equipo = modeloJugador.GetEquipoTrono();
        // Only the first three throne slots are checked, comparing ids directly. For example,
        // personaje 1 against a team {4, 1, 7} returns true at i = 1.
        for (int i = 0; i < 3; i++)
        {
            if (equipo[i] == personaje)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The money is credited before the fighter is removed. The price is computed inside that first
    /// call, while the fighter still exists. LuchadorVendido runs only after both coroutines
    /// complete.
    /// </summary>
    public IEnumerator VenderLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Añadimos el dinero al jugador
        yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(GetPrecioVenderLuchador(personaje),mono));
        // Eliminamos al luchador del jugador
        yield return mono.StartCoroutine(modeloLuchadores.EliminarLuchador(luchador,mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.LuchadorVendido();
    }
    public int GetEsTutorial()
    {
        return modeloJugador.GetEsTutorial();
    }
    public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();
        // Tips count as on only when the stored value equals SiguientePantallaSalas.Consejos. Any
        // other value is treated as off.
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {            
            return true;
        }
        return false;
    }
}
