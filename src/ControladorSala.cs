/*
 * Backs the room widgets of the shelter. It reads a room's type, level, occupancy and build or
 * upgrade flags from RefugioManager, and resolves fighters into image paths. Those fighters come
 * either from a room's rewards or from the throne team. Reward lookups go from room to reward id
 * list, then to TiempoManager's reward data dictionary, then to a fighter id resolved by
 * LuchadoresManager. It also forwards observer registration to RefugioManager and JugadorManager
 * so the view hears about model changes. It runs no coroutines, so it needs no MonoBehaviour.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ControladorSala
{
    //Reference a nuestro modelo
    private readonly VistaSala vista;
    private readonly RefugioManager modeloRefugio;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly TiempoManager modeloTiempo;
    private readonly JugadorManager modeloJugador;

    // Constructor que inicializa la referencia a nuestro modelo y vista
    public ControladorSala(VistaSala vista)
    {
        this.vista = vista;
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloLuchadores = LuchadoresManager.GetInstancia();
        this.modeloTiempo = TiempoManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
    }
    public void SalaPulsada(int sala)
    {
        TipoSala tipoSala = modeloRefugio.GetTipoSala(sala);
        // Only the room type decides which window opens. The room index itself is not passed to
        // the view.
        vista.AbrirVentana(tipoSala);
    }
    public void GetInfoSala(int sala)
    {
        TipoSala tipoSala = modeloRefugio.GetTipoSala(sala);        
        vista.ActualizarSala(tipoSala);
    }
    public int GetNivelSala(int sala)
    {
        return modeloRefugio.GetNivelSala(sala);
    }
    /// <summary>
    /// True while the room is being built or being upgraded. Each flag is compared to its enum's
    /// Verdadero value, so any other stored value counts as not in progress.
    /// </summary>
    public bool GetSalaEnConstruccionMejora(int sala)
    {
        // Esta en construccion la sala
        if (modeloRefugio.GetEstaSiendoConstruida(sala) == (int)EstaSiendoConstruida.Verdadero)
        {
            return true;
        }
        // Esta en steup para mejorar la sala
        if (modeloRefugio.GetEstaSiendoMejorada(sala) == (int)EstaSiendoMejorada.Verdadero)
        {
            return true;
        }
        return false;
    }
    public TipoSala GetTipoSala(int sala)
    {
        return modeloRefugio.GetTipoSala(sala);
    }
    public int GetPersonasSala(int sala)
    {
        int personas = modeloRefugio.GetNumeroPersonasSala(sala);
        return personas;
    }
    public string GetPathImagenLuchador(int sala, int idRecompensa)
    {
        Luchador luchador = GetLuchador(sala, idRecompensa);

        string urlImagen = ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
        return urlImagen;
    }

    /// <summary>
    /// idRecompensa indexes the room's reward list, so it must be in range. The reward data must
    /// also carry a "Luchador" entry, or the dictionary lookup throws KeyNotFoundException.
    /// </summary>
    private Luchador GetLuchador(int sala, int idRecompensa)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);
        Dictionary<string, int> datos = modeloTiempo.GetDatosRecompensa(recompensasSala[idRecompensa]);
        return modeloLuchadores.GetLuchadorID(datos["Luchador"]);
    }

    public string GetPathImagenLuchadorFusion(int sala, bool esBase)
    {
        Luchador luchador;
        if (esBase)
        {
            luchador = GetLuchadorBase(sala);
        }
        else
        {
            luchador = GetLuchadorSoporte(sala);            
        }
        string urlImagen = ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
        return urlImagen;
    }

    /// <summary>
    /// Fusion data is read from the reward in the RecompensaSala.Continua slot. That one entry
    /// holds both the LuchadorBase and LuchadorSoporte ids.
    /// </summary>
    public Luchador GetLuchadorBase(int sala)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);
        Dictionary<string, int> datos = modeloTiempo.GetDatosRecompensa(recompensasSala[(int)RecompensaSala.Continua]);
        return modeloLuchadores.GetLuchadorID(datos["LuchadorBase"]);
    }
    public Luchador GetLuchadorSoporte(int sala)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);
        Dictionary<string, int> datos = modeloTiempo.GetDatosRecompensa(recompensasSala[(int)RecompensaSala.Continua]);
        return modeloLuchadores.GetLuchadorID(datos["LuchadorSoporte"]);
    }
    public string GetPathImagenLuchadorTrono(int posicionTrono)
    {
        // posicionTrono indexes the throne team array directly, and the stored id is resolved to a
        // fighter. The path keeps the same nature value / JSON id format as the other image paths.
        Luchador luchador = modeloLuchadores.GetLuchadorID(modeloJugador.GetEquipoTrono()[posicionTrono]);
        string urlImagen = ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
        return urlImagen;
    }
    public int GetNivelRefugio()
    {
        return modeloRefugio.GetNivelRefugio();
    }
    /// <summary>
    /// Registration passes straight through to the model, paired with EliminarObservadorRefugio for
    /// removal.
    /// </summary>
    public void AñadirObservadorRefugio(IRefugioObservador observador)
    {
        modeloRefugio.AñadirObservador(observador);
    }
    public void EliminarObservadorRefugio(IRefugioObservador observador)
    {
        modeloRefugio.EliminarObservador(observador);
    }

    public void AñadirObservadorJugador(IJugadorObservador observador)
    {
        modeloJugador.AñadirObservador(observador);
    }
    public void EliminarObservadorJugador(IJugadorObservador observador)
    {
        modeloJugador.EliminarObservador(observador);
    }
}
