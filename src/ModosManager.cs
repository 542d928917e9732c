using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Shared entry point for starting every battle mode. It keeps the player's chosen fighters and the
/// current mode, and loads the versus screen.
/// </summary>
[System.Serializable]
public class ModosManager
{
    /// <summary>
    /// Created on the first call to GetInstancia and then kept, so the chosen fighters and the mode
    /// survive from screen to screen.
    /// </summary>
    private static ModosManager instancia;//instancia singleton, es la manera de asegurarse de que solo existe un objeto de esta clase

    /// <summary>
    /// Holds the most recent versus-screen load. SetActivarEscena works on this, so one of the
    /// Start or Cargar methods must run before it.
    /// </summary>
    private AsyncOperation AO; //Variable que se utilizará en la carga asíncrona para carga de batallas

    //Modos del juego actualmente implementados para ser jugados
    private FastFight fastFight;
    private Survival survival;
    private ClubMode clubMode;
    private Multiplayer multiplayer;

    //Luchadores que seleccionados por el jugador y que compondrán su equipo de heroes para un multiplayer o uno vs cpu en modo FastFight
    private List<LuchadorCombate> luchadores;
    //Nombre de los heroes (util para mostrar por pantalla cual es cada uno al principio del combate)
    private List<string> nombreHeroes;
    /// <summary>
    /// Kept parallel to luchadores and nombreHeroes. The same index refers to the same fighter in
    /// all three lists.
    /// </summary>
    private List<int> idHeroes;

    //Modo en el que nos encontramos: None - 0, FastFight - 1, Club - 2, Survival - 3, Multiplayer Competitivo - 4
    private int mode;

    /// <summary>
    /// Private so that GetInstancia is the only way to get the object. Mode 0 means no battle is in
    /// progress.
    /// </summary>
    private ModosManager()//constructor
    {
        luchadores = new List<LuchadorCombate>();
        nombreHeroes = new List<string>();
        idHeroes = new List<int>();

        mode = 0;
    }

    /// <summary>
    /// Builds the object lazily on first use. Every later call returns that same object.
    /// </summary>
    public static ModosManager GetInstancia()//getInstancia que comprueba si ya existe una instancia de la clase, si no la crea y la devuelve, si ya existe la devuelve directamente
    {
        if (instancia == null)
        {
            instancia = new ModosManager();
        }
        return instancia;
    }

	/// <summary>
	/// Clearing all three lists first leaves the new fighter at index 0 in each.
	/// GetLuchadorIndividual and GetNombreLuchador(0) depend on that.
	/// </summary>
	public void SeleccionarUnLuchador (Luchador fighter)
	{
		// Clear all lists
		luchadores.Clear ();
		nombreHeroes.Clear ();
		idHeroes.Clear ();

		// A single fighter always takes battle position 0.
		LuchadorCombate luchador = new LuchadorCombate (fighter.GetIdJson (), fighter.GetValorActualFuerzaBonoObjeto (),
			                           fighter.GetValorActualTecnicaBonoObjeto (), fighter.GetValorActualAgilidadBonoObjeto (), fighter.GetValorActualDefensaBonoObjeto (),
			                           fighter.GetValorMaximoNivelVida (), fighter.GetNivelActual (), fighter.GetNaturalezaInt (),(int)fighter.GetNaturalezaOriginal(), 0);
		//Al crear el equipo con un solo luchador y sacar sus movimientos se mete en la posicion cero, puesto que ese y solo ese sera el luchador de que se disponga
		luchador.AddMovimiento (fighter.GetMovimiento (0));
		luchador.AddMovimiento (fighter.GetMovimiento (1));
		luchador.AddMovimiento (fighter.GetMovimiento (2));

		luchadores.Add (luchador);
		nombreHeroes.Add (fighter.GetNombre ());
		idHeroes.Add (fighter.GetId ());
	}

	/// <summary>
	/// Positions follow list order, so the first fighter gets 0, the second 1 and so on. Any count
	/// is accepted, and the battle positions match the list indices.
	/// </summary>
	public void SeleccionarTresLuchadores (List<Luchador> fighters)
	{
		luchadores.Clear ();
		nombreHeroes.Clear ();
		idHeroes.Clear ();
		int contPosicion = 0;

		foreach (Luchador entrenador in fighters) {
			LuchadorCombate luchador = new LuchadorCombate (entrenador.GetIdJson (),
				                           entrenador.GetValorActualFuerzaBonoObjeto (), entrenador.GetValorActualTecnicaBonoObjeto (),
				                           entrenador.GetValorActualAgilidadBonoObjeto (), entrenador.GetValorActualDefensaBonoObjeto (),
				                           entrenador.GetValorMaximoNivelVida (), entrenador.GetNivelActual (), entrenador.GetNaturalezaInt (), (int)entrenador.GetNaturalezaOriginal(),contPosicion);
			luchador.AddMovimiento (entrenador.GetMovimiento (0));
			luchador.AddMovimiento (entrenador.GetMovimiento (1));
			luchador.AddMovimiento (entrenador.GetMovimiento (2));


			luchadores.Add (luchador);
			nombreHeroes.Add (entrenador.GetNombre ());
			idHeroes.Add (entrenador.GetId ());

			contPosicion++;
		}

	}

    /// <summary>
    /// Throws if no fighter has been selected yet.
    /// </summary>
    public LuchadorCombate GetLuchadorIndividual()
    {
        return luchadores[0];
    }

    public List<LuchadorCombate> GetEquipoLuchadores()
    {
        return luchadores;
    }

    #region StartMode
    /// <summary>
    /// The mode is set before the load starts, so GetModo already reports FastFight while the
    /// versus screen loads.
    /// </summary>
    public IEnumerator StartFastFight()
    {
        //Actualización del modo que se va a jugar a FastFight (1)
        mode = 1;

        fastFight = new FastFight();//inicialización de la clase fastfight, constructor
        fastFight.GenerarRival();//completar el constructor

        // Gives background loading more time per frame so the versus screen is ready sooner.
        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        // Additive loading keeps the current scene alive under the versus screen.
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        // Activation is held until SetActivarEscena(true) is called. While it is held, Unity
        // reports progress of at most 0.9.
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }

    /// <summary>
    /// Only the mode goes back to 0. The last FastFight, ClubMode, Survival and Multiplayer objects
    /// are kept and their getters still return them.
    /// </summary>
    public void EndFight()
    {
        //Actualización del modo que se va a jugar a Sin Asignar (0), al acabar el combate
        mode = 0;
    }

    /// <summary>
    /// The level passed in goes straight to the ClubMode that generates the rivals.
    /// </summary>
    public IEnumerator StartClubMode(int nivel)
    {
        //Actualización del modo que se va a jugar a Club (2)
        mode = 2;

        clubMode = new ClubMode(nivel);//inicialización de la clase clubmode, constructor
        clubMode.GenerarRivales();//completar el constructor

        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }

    public IEnumerator StartSurvival()
    {
        //Actualización del modo que se va a jugar a Survival (3)
        mode = 3;

        survival = new Survival();//inicialización de la clase survival, constructor
        survival.GenerarRivales();//completar el constructor

        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }

    /// <summary>
    /// Only searches for a rival and leaves the mode unchanged. StartCompetitive must run
    /// afterwards to set mode 4 and load the screen.
    /// </summary>
    public IEnumerator CargarCompetitive(int poder, MonoBehaviour mono)
    {
        multiplayer = new Multiplayer();//iniciailzación de la clase multiplayer competitivo, constructor 
        // Waits until the search coroutine finishes, so the rival data is filled in before control
        // returns.
        yield return mono.StartCoroutine(multiplayer.BuscarRival(poder, mono));//el constructor busca el rival mediante una corrutina
    }

    public IEnumerator StartCompetitive()
    {
        mode = 4;//Actualización del modo que se va a jugar a Multiplayer (4)
        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }

    /// <summary>
    /// A league match searches for the given rival first and only then loads the versus screen. The
    /// loaded screen never sees an empty rival.
    /// </summary>
    public IEnumerator CargarPartidaLiga(string idRival, MonoBehaviour mono)
    {
        multiplayer = new Multiplayer();//iniciailzación de la clase multiplayer competitivo, constructor 
        yield return mono.StartCoroutine(multiplayer.BuscarRivalLiga(idRival, mono));//el constructor busca el rival mediante una corrutina
        
        mode = 4;//Actualización del modo que se va a jugar a Multiplayer (4)
        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }

    /// <summary>
    /// The tutorial leaves the mode as it is, so GetModo still returns whatever the last mode set.
    /// </summary>
    public IEnumerator StartTutorial()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;//velocidad a la que se van a cargar los objetos
        AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);//carga asíncrona, se carga una escena "encima" de la que está cargada actualmente, osea que la escena actual no se eliminará al cargar la nueva
        AO.allowSceneActivation = false;//la escena no se activará al terminar de cargar

        while (AO.progress < 0.9f)//el progreso de la corrutina (cuanto falta para que termine de cargar)
        {
            yield return null;//devuelve un valor nulo
        }

        yield return null;//devuelve un valor nulo
    }
    #endregion

    /// <summary>
    /// Clears the observers on every other shared manager and stops the timers.
    /// </summary>
    public void LimpiarObservadores ()
	{
		LuchadoresManager.GetInstancia ().LimpiarObservadores ();
		RefugioManager.GetInstancia ().LimpiarObservadores ();
		TiempoManager.GetInstancia ().LimpiarObservadores ();
		TiempoManager.GetInstancia ().PararTemporizadores ();
		MonedaManager.GetInstancia ().LimpiarObservadores ();
		GameSparksManager.GetInstancia ().LimpiarObservadores ();
		JugadorManager.GetInstancia ().LimpiarObservadores ();
        IAPManager.GetInstancia().LimpiarObservadores();
	}

    public int GetModo()//getter
    {
        return mode;
    }

    public Survival GetSurvival()//getter
    {
        return survival;
    }

    public FastFight GetFastFight()//getter
    {
        return fastFight;
    }

    public ClubMode GetClubMode()//getter
    {
        return clubMode;
    }

    public Multiplayer GetMultiplayer()//getter
    {
        return multiplayer;
    }

    /// <summary>
    /// The index follows the order in which the fighters were selected.
    /// </summary>
    public string GetNombreLuchador(int indice)//getter
    {
        return nombreHeroes[indice];
    }

    public int GetIdLuchador(int indice)
    {
        return idHeroes[indice];
    }

    /// <summary>
    /// AO is null until one of the Start or Cargar methods has run.
    /// </summary>
    public void SetActivarEscena(bool value) //setter
    {
        AO.allowSceneActivation = value;
    }
}
