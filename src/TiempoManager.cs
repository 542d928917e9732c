using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;

//Sujeto concreto TiemposManager
[System.Serializable]
public class TiempoManager : MonoBehaviour, ITiempoSujeto
{
    /// <summary>
    /// Only the first instance that reaches Awake is kept; GetInstancia returns null until some
    /// Awake has run.
    /// </summary>
    private static TiempoManager instancia;
    private UnityAdsManager modeloUnityAds;

	private List<Recompensa> tiempos; //Lista de tiempos con sus recompensas configuradas
    private List<Recompensa> tiemposTemporizador;
	private List<Recompensa> tiemposAAñadir;
	private List<Recompensa> tiemposAEliminar;
	private List<ITiempoObservador> observadores; //Lista de observadores del SujetoTiempo

	//Patron singleton
	private void Awake()
	{
		// A second copy loaded with another scene destroys its own GameObject, so the instance
		// already holding the loaded timers stays the one in use.
		if (instancia == null) {
			instancia = this;
		} else {
			if (instancia != this) {
				Destroy(gameObject);
			}
		}

		// Runs even on a copy that was just destroyed; the kept instance survives scene loads so
		// its timers keep ticking across screens.
		DontDestroyOnLoad (gameObject);
	}
		
    /// <summary>
    /// On every return to the foreground the timers are rechecked against the server clock, because
    /// the per-second ticks did not run while the app was away.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            StartCoroutine(ComprobarTiempos());
        }
    }

    public static TiempoManager GetInstancia()
	{
		return instancia;
	}
		
	/**
	 * Este método añade un tiempo y su respectiva recompensa pasadas como parámetro
	 * a la lista de Tiempos que gestiona el Manager, se usa cuando se añade un nuevo tiempo
	 * por ejemplo cuando haces un entrenamiento.
	 * */
	public void AñadirTiempo(Recompensa recompensa)
	{
		// A new timer goes into the master list at once, so lookups by id work immediately, but it
		// only starts ticking on the next TemporizadoresRecompensa call, which moves it from
		// tiemposAAñadir into tiemposTemporizador.
		tiempos.Add (recompensa);
        tiemposAAñadir.Add(recompensa);
	}

    /// <summary>
    /// Recompensas never remove themselves from the lists during the loop; they report finishing
    /// through RecompensaEjecutada, which only queues them in tiemposAEliminar, and they are
    /// removed after the loop so the foreach is never modified while running.
    /// </summary>
    private IEnumerator ComprobarTiempos()
    {
        if (tiempos.Count > 0)
        {
            // Waits until the server time request has finished before reading it, so
            // GetTiempoActual returns the value just fetched.
            yield return StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(this));

            DateTime tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual(); //Se obtiene el tiempo actual del servidor
            foreach (Recompensa recompensa in tiempos)
            {
                // A recompensa whose time was just reduced by a video ad skips one server check,
                // and the flag is cleared so only that single check is skipped.
                if (modeloUnityAds.GetReducirTiempoRecompensa() && recompensa.GetId() == modeloUnityAds.GetIdRecompensa())
                {
                    modeloUnityAds.SetReducirTiempoRecompensa(false);
                    continue;
                }

                recompensa.ComprobarTiemposRecompensa(tiempoActual); //Se comprueban los tiempos recompensas que tiene el SujetoTiempo
            }

            // Finished recompensas leave both the master list and the ticking list, so they are
            // neither ticked nor found by id again.
            if (tiemposAEliminar.Count != 0)
            {
                foreach (Recompensa recompensa in tiemposAEliminar)
                {
                    tiempos.Remove(recompensa);
                    tiemposTemporizador.Remove(recompensa);
                }
                tiemposAEliminar.Clear();
            }

            // Observers are notified once per check, after removals, so screens never show a
            // recompensa that has already been removed.
            ActualizarObservadores(); //Se actualizan el observador 
        }
    }

    /**
   * Este método hace que los temporizadores se jecuten y si llega a 0 la recompensa
   * es desbloqueado se ejecuta la recompensa y se desbloquea la cajaImagen o el nuevo combate.
   * Dependiendo de la configuración de la recompensa.
   */
    public void TemporizadoresRecompensa()
    {
        // Timers queued by AñadirTiempo join the ticking list here, before the loop, because
        // adding to tiemposTemporizador while it is being iterated would throw.
        if (tiemposAAñadir.Count != 0)
        {
            foreach (Recompensa recompensa in tiemposAAñadir)
            {
                tiemposTemporizador.Add(recompensa);
            }
            tiemposAAñadir.Clear();
        }

        // With nothing ticking, neither removals nor observer updates happen on this call.
        if (tiemposTemporizador.Count > 0)
        {
            foreach (Recompensa recompensa in tiemposTemporizador)
            {
                recompensa.Temporizador();
            }
            
            // The same deferred removal as in ComprobarTiempos; recompensas that reach zero during
            // Temporizador are queued and removed only after the loop.
            if (tiemposAEliminar.Count != 0)
            {
                foreach (Recompensa recompensa in tiemposAEliminar)
                {
                    tiempos.Remove(recompensa);
                    tiemposTemporizador.Remove(recompensa);
                }
                tiemposAEliminar.Clear();
            }

            ActualizarObservadores(); //Se actualizan los observadores suscitos
        }
    }

    /**
    * Este método se encarga de eliminar un tiempo de la lista de tiempos del objeto TimeManager se usa cuando el temporizador de un objeto ya se ha ejecutado.
    * por ejemplo: Cuando ya se ha creado un entrenamiento y el temporizador llega a 0 se acaba el tiempo del Entrenamiento se le añade una siguiente etapa.
    * y se tiene que eliminar el tiempo terminado del objeto y añadir uno nuevo (Para el siguiente entrenamiento).
    **/
    public void RecompensaEjecutada(int id)
	{		
		// If no recompensa has this id, null is queued; List.Remove(null) later just returns
		// false.
		Recompensa recompensa = tiempos.Find (x => x.GetId() == id);
		tiemposAEliminar.Add (recompensa);
	}

    public void EliminarRecompensa(int id)
    {
        // Removes the recompensa right away instead of queueing it, so it must not be called from
        // inside a loop over tiempos or tiemposTemporizador.
        Recompensa recompensaTiempo = tiempos.Find(x => x.GetId() == id);
        Recompensa recompensaTemporizador = tiemposTemporizador.Find(x => x.GetId() == id);

        tiempos.Remove(recompensaTiempo);
        tiemposTemporizador.Remove(recompensaTemporizador);
        tiemposAAñadir.RemoveAll(x => x.GetId() == id);
    }


    /**
    *   Este método nos devuelve un diccionario con todos los datos de la recompensa pasada como parámetro, Este se usa cuando se quiere mostrar por pantalla
        el tiempo restante eh información del objeto Sala de Mejora, Sala Entrenamiento, Sala Enfermería o Construcción.
    **/
    public Dictionary<string, int> GetDatosRecompensa(int id)
	{
		// Assumes the id exists; if it does not, Find returns null and the next call throws a
		// NullReferenceException.
		Recompensa recompensa = tiempos.Find (x => x.GetId() == id);
		return recompensa.GetDatosRecompensa ();
	}
    

    /**
    * Este método devuelve un TimeSpan con el tiempo restante de la recompensa pasada como parámetro.
    **/
    public TimeSpan GetTiempoRestanteRecompensa(int id)
	{
		Recompensa recompensa = tiempos.Find (x => x.GetId() == id);
		return recompensa.GetTiempoRestanteRecompensa ();
	}
    /**
    * Este método hace que la ejecución de la recompensa empiece.
    * Este se llama por ejemplo cuando el tiempo de entrenar un luchador se ha acabado se le añade la nueva etapa al luchador y se hace una llamada a este método para empezar el siguiente temporizador de la etapa del entrenamiento.
    **/
    public IEnumerator EjecutarRecompensa(int id)
	{
		Recompensa recompensa = tiempos.Find (x => x.GetId() == id);
		// The nested coroutine runs on this manager, so it stops if this GameObject is destroyed
		// or disabled.
		yield return StartCoroutine(recompensa.EjecutarRecompensa());
	}
    /**
   * Este método es el encargado de cambiar la variable abriendo caja en el Objeto RecompensaCaja esto nos dice si la caja se está abriendo
   * cuando la variable es = 0 la caja no se está abriendo si es = 1 la caja se está abriendo.
   */
    public IEnumerator CambiarAbriendoCaja(int id, int abriendoCaja, MonoBehaviour mono)
    {
        // The cast assumes the id belongs to a box; any other Recompensa type throws
        // InvalidCastException, and a missing id throws a NullReferenceException on the next line.
        RecompensaCaja recompensa = (RecompensaCaja)tiempos.Find(x => x.GetId() == id);
        // Runs on the caller's MonoBehaviour, so the update stops if that caller is destroyed, not
        // when this manager is.
        yield return mono.StartCoroutine(recompensa.ActualizarAbriendoCaja(abriendoCaja, mono));
    }

    /**
     * Este método es el encargado de cambiar la variable cajaTerminada en el objeto RecompensaCaja esto nos dice si la caja se ha terminado de abrir 
     * cuando la cajaTerminada = 0 la caja no se ha abierto si cajaTerminada = 1 la caja se ha abierto.
     */
    public IEnumerator CambiarCajaTerminada(int id, int cajaTerminada, MonoBehaviour mono)
    {
        RecompensaCaja recompensa = (RecompensaCaja)tiempos.Find(x => x.GetId() == id);
        yield return mono.StartCoroutine(recompensa.ActualizarCajaAbierta(cajaTerminada, mono));
    }
    //Este método se usa cuando se quiere reducir tiempo con diamantes.
    public IEnumerator ActualizarReducirTiempoFinalCaja(int id, TimeSpan tiempoReducir, MonoBehaviour mono)
    {
        RecompensaCaja recompensa = (RecompensaCaja)tiempos.Find(x => x.GetId() == id);
        yield return mono.StartCoroutine(recompensa.ActualizarReducirTiempoFinal(tiempoReducir, mono));
    }

    //Este método se usa cuando se quiere reducir tiempo con diamantes.
    public IEnumerator ActualizarReducirTiempoFinalEnfermeria(int id, TimeSpan tiempoReducir, MonoBehaviour mono)
    {
        // The cast requires the id to belong to an infirmary recompensa.
        RecompensaEnfermeria recompensa = (RecompensaEnfermeria)tiempos.Find(x => x.GetId() == id);
        yield return mono.StartCoroutine(recompensa.ActualizarReducirTiempoFinal(tiempoReducir, mono));
    }

    public int GetIDRecompensaVideo()
    {
        // Assumes at least one Video recompensa exists; call HayRecompensaVideo first, since
        // otherwise recompensa is null. When there are several, the first one in list order is
        // used.
        Recompensa recompensa = tiempos.Find(x => x.GetTipoRecompensa() == TipoRecompensa.Video);
        return recompensa.GetId();
    }

    public bool HayRecompensaVideo()
    {
        if (tiempos.FindAll(x => x.GetTipoRecompensa() == TipoRecompensa.Video).Count > 0)
        {
            return true;
        }
        
        return false;
    }

    //FUNCIONES PARA EL OBSERVER PATTERN

    //Método para añadir observadores al TiempoManager.
    public void AñadirObservador(ITiempoObservador observador)
	{
		// Before InicializarManager runs the list is null and the observer is silently dropped;
		// EliminarObservador, ActualizarObservadores and LimpiarObservadores have no such check
		// and throw.
		if(observadores != null)
		{
			observadores.Add(observador);
		}
	}

    //Método para eliminar observadores al TiempoManager.
    public void EliminarObservador(ITiempoObservador observador)
	{
		if (observadores.Count > 0)
		{
			observadores.Remove(observador);
		}
	}

    //Método que actualiza los observadores de esta lista
    public void ActualizarObservadores()
	{
        foreach (ITiempoObservador observador in observadores)
        {
            // Null entries are skipped, so an observer that was added as null never breaks the
            // notification loop.
            if (observador != null)
            {
                observador.ActualizarTiempoObservador();
            }
        }
    }

    //Método para limpiar todos los observadores del TiempoManager
    public void LimpiarObservadores()
    {
        observadores.Clear();
    }

    //Método para obtener el MonoBehaviour de las subclases de SujetoTiempo
    public MonoBehaviour GetMonoBehaviour()
    {
        return this;
    }

    //Método que coge un objeto GSData y va cogiendo los datos de los tiempos ya rellenando los parámetros de las recompensas y añadiendolos a la lista de tiempos.
    public void CargarDatos(GSData data)
    {
        // Every call replaces all the lists, dropping previous timers, queued removals and every
        // registered observer.
        InicializarManager();

        if (data != null)
        {
            AñadirTiemposConstruccion(data);
            AñadirTiemposMejoraSala(data);
            AñadirTiemposEntrenamiento(data);
            AñadirTiemposEnfermeria(data);
            AñadirTiemposFusion(data);
            AñadirTiemposCaja(data);
            AñadirTiemposVideo(data);

            // Loaded timers go straight into the ticking list, skipping the tiemposAAñadir queue
            // used for timers added while running.
            foreach (Recompensa recompensa in tiempos)
            {
                tiemposTemporizador.Add(recompensa);
            }
        }
    }

    public void InicializarManager()
    {
        tiempos = new List<Recompensa>();
        tiemposTemporizador = new List<Recompensa>();
        tiemposAEliminar = new List<Recompensa>();
        tiemposAAñadir = new List<Recompensa>();
        observadores = new List<ITiempoObservador>();
        modeloUnityAds = UnityAdsManager.GetInstancia();
    }

    /**
    * Este método inicializa la corrutina de comprobar tiempos que se encarga de tirar de la función GetTiempoGameSparks de la clase GameSparksManager obtiene el tiempo que está funcionando actualmente en el servidor.
    * despues se encarga de comprobar que tiempos han cumplido su fecha final entre todos los tiempos en espera de la lista tiempos y cuando elimina el o los tiempos recompensas que han cumplido su tiempo lo añade a una lista
    * de tiempos eliminados y llama a la función ActualizarTiempoObservador de TiempoManager que se encarga de comprobar los tiempos eliminados
    * y hacer lo que se tiene que hacer en la recompensa elminada que en este caso suele ser desbloquear la caja o la etapa de combate.

    * Después de comprobar los tiempos recompensa ya ha cumplido su fecha se empieza el método de TemporizadoresRecompensa() que se encarga de mirar el tiempo restante en los tiempos que
    * no han cumplido su fecha final y cuando estos lleguen a cumplir su fecha final igual que con el método anterior se elimina y se desbloquea el combate o caja.
    **/
    public void EmpezarTemporizadores()
    {
        // The server check is started first and then ticking begins right away with a first tick
        // at 0 s and one every 1 s, so early ticks can run before the server time arrives.
        StartCoroutine(ComprobarTiempos());
        // InvokeRepeating calls the method by name, so renaming TemporizadoresRecompensa silently
        // stops all ticking.
        InvokeRepeating("TemporizadoresRecompensa", 0f, 1f);
    }

    public void PararTemporizadores()
    {
        // Stops every Invoke on this component, not only the timer tick.
        CancelInvoke();
    }

    /**
    * Este método añade las recompensas del tipo recompensa Construcción que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposConstruccion(GSData data)
    {
        if (data.GetGSData("tiemposConstruccion") != null)
        {
            // Keys are copied into a new list first. Each key must be an integer id, since
            // int.Parse throws otherwise.
            List<string> keys = new List<string>(data.GetGSData("tiemposConstruccion").BaseData.Keys);

            foreach (string key in keys)
            {

                // A missing field becomes 0 through GetValueOrDefault, while a missing or
                // malformed tiempoRecompensa string makes TimeSpan.Parse throw and stops the load.
                int posicion = data.GetGSData("tiemposConstruccion").GetGSData(key).GetInt("posicion").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposConstruccion").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposConstruccion").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaConstruccion(int.Parse(key), posicion, fechaFinal, tiempo);

                tiempos.Add(recompensa);
            }
        }
    }

    /**
    * Este método añade las recompensas del tipo recompensa Mejora Sala que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposMejoraSala(GSData data)
    {
        if (data.GetGSData("tiemposMejoraSala") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposMejoraSala").BaseData.Keys);

            foreach (string key in keys)
            {

                int posicion = data.GetGSData("tiemposMejoraSala").GetGSData(key).GetInt("posicion").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposMejoraSala").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposMejoraSala").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaMejoraSala(int.Parse(key), posicion, fechaFinal, tiempo);

                tiempos.Add(recompensa);
            }
        }

    }

    /**
    * Este método añade las recompensas del tipo recompensa Entrenamiento que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposEntrenamiento(GSData data)
    {
        if (data.GetGSData("tiemposEntrenamiento") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposEntrenamiento").BaseData.Keys);

            foreach (string key in keys)
            {

                int luchador = data.GetGSData("tiemposEntrenamiento").GetGSData(key).GetInt("luchador").GetValueOrDefault();
                int tipoSala = data.GetGSData("tiemposEntrenamiento").GetGSData(key).GetInt("tipoSala").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposEntrenamiento").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposEntrenamiento").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaEntrenamiento(
                    int.Parse(key), 
                    luchador, 
                    (TipoSala)tipoSala,
                    fechaFinal, 
                    tiempo);

                tiempos.Add(recompensa);
            }
        }
    }

    /**
    * Este método añade las recompensas del tipo recompensa Enfermería que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposEnfermeria(GSData data)
    {
        if (data.GetGSData("tiemposEnfermeria") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposEnfermeria").BaseData.Keys);

            foreach (string key in keys)
            {
                
                int luchador = data.GetGSData("tiemposEnfermeria").GetGSData(key).GetInt("luchador").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposEnfermeria").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposEnfermeria").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaEnfermeria(
                    int.Parse(key), 
                    luchador,
                    fechaFinal, 
                    tiempo);

                tiempos.Add(recompensa);
            }
        }

    }

    /**
    * Este método añade las recompensas del tipo recompensa Fusión que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposFusion(GSData data)
    {
        if (data.GetGSData("tiemposFusion") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposFusion").BaseData.Keys);

            foreach (string key in keys)
            {

                int idLuchadorBase = data.GetGSData("tiemposFusion").GetGSData(key).GetInt("idLuchadorBase").GetValueOrDefault();
                int idLuchadorSoporte = data.GetGSData("tiemposFusion").GetGSData(key).GetInt("idLuchadorSoporte").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposFusion").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposFusion").GetGSData(key).GetString("tiempoRecompensa"));
                // A missing flag reads as 0.
                int fusionTerminada = data.GetGSData("tiemposFusion").GetGSData(key).GetInt("fusionTerminada").GetValueOrDefault();

                Recompensa recompensa = new RecompensaFusion(
                    int.Parse(key), 
                    idLuchadorBase,
                    idLuchadorSoporte,
                    fechaFinal, 
                    tiempo,
                    fusionTerminada);

                tiempos.Add(recompensa);
            }
        }
    }

    /**
    * Este método añade las recompensas del tipo recompensa Caja que se han cargado en el método CargarDatos()
    * que se quiere añadir a la lista de tiempos en TiempoManager. 
    **/
    private void AñadirTiemposCaja(GSData data)
    {
        if (data.GetGSData("tiemposCajas") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposCajas").BaseData.Keys);

            foreach (string key in keys)
            {

                int calidadCaja = data.GetGSData("tiemposCajas").GetGSData(key).GetInt("calidadCaja").GetValueOrDefault();
                int cajaTerminada = data.GetGSData("tiemposCajas").GetGSData(key).GetInt("cajaTerminada").GetValueOrDefault();
                int abriendoCaja = data.GetGSData("tiemposCajas").GetGSData(key).GetInt("abriendoCaja").GetValueOrDefault();
                long fechaFinal = data.GetGSData("tiemposCajas").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposCajas").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaCaja(
                    int.Parse(key), 
                    calidadCaja,
                    fechaFinal, 
                    tiempo,
                    cajaTerminada, 
                    abriendoCaja);

                tiempos.Add(recompensa);
            }
        }
    }

    private void AñadirTiemposVideo(GSData data)
    {
        if (data.GetGSData("tiemposVideo") != null)
        {
            List<string> keys = new List<string>(data.GetGSData("tiemposVideo").BaseData.Keys);

            foreach (string key in keys)
            {
                long fechaFinal = data.GetGSData("tiemposVideo").GetGSData(key).GetLong("tiempoFinalRecompensa").GetValueOrDefault();
                TimeSpan tiempo = TimeSpan.Parse(data.GetGSData("tiemposVideo").GetGSData(key).GetString("tiempoRecompensa"));

                Recompensa recompensa = new RecompensaVideo(
                    int.Parse(key), 
                    fechaFinal, 
                    tiempo);

                tiempos.Add(recompensa);
            }
        }
    }
}
