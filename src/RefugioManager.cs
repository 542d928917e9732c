using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using System;
using Newtonsoft.Json;

[System.Serializable]
public class RefugioManager : IRefugioSujeto
{
	#region Atributos

	// Singleton
	private static RefugioManager instancia;
	
	// Manager
	private GameSparksManager modeloGameSparks;
	private TiempoManager modeloTiempo;

	// Datos guardados
	private const string PathDatos = "JSON/InformacionSalas";
	private const int CapacidadMaximaSalas = 20;

	// Datos Refugio
	private List<Sala> salas;
	private int idRecompensa;
    Obrero obreros;

    // Observadores
    private readonly List<IRefugioObservador> observadores;

    // Datos construccion Salas
    private Dictionary<int, InfoSalas> informacionSalas;

    #endregion Atributos

    #region GettersYSetters
    /// <summary>
    /// Constructor privado del singleton
    /// </summary>
    private RefugioManager()
    {
		// The capacity, not the count, is what CrearRefugio and PuedeConstruirSala iterate over,
		// so it must stay at CapacidadMaximaSalas.
		salas = new List<Sala>(CapacidadMaximaSalas);
		idRecompensa = 0;
		// Starts with one worker; CargarDatos replaces this with the saved count.
		obreros = new Obrero(1);
		informacionSalas = new Dictionary<int, InfoSalas>();
		observadores = new List<IRefugioObservador>();
		modeloTiempo = TiempoManager.GetInstancia();
		modeloGameSparks = GameSparksManager.GetInstancia();
    }

    /// <summary>
    /// Obtenemos la instancia, o se crea si aun no esta
    /// </summary>
    /// <returns></returns>
    public static RefugioManager GetInstancia()
	{
		// Lazy singleton with no locking; it is meant to be used from the Unity main thread.
		if (instancia == null)
		{
			instancia = new RefugioManager();
		}
		return instancia;
	}
	#endregion GettersYSetters
	#region FuncionesRefugio
	/// <summary>
	/// Devuelve las salas que se pueden construir
	/// </summary>
	/// <returns></returns>
	public List<TipoSala> GetSalasConstruibles()
    {
		List<TipoSala> salasConstruibles = new List<TipoSala>()
		{
			TipoSala.Pesas,
			TipoSala.Cardio,
			TipoSala.Meditacion,
			TipoSala.Resistencia,
			TipoSala.Ocio,
			TipoSala.Operaciones,
			TipoSala.Fusion
		};

		return salasConstruibles;
    }
	/// <summary>
	/// Comprueba si se puede construir una sala
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="tipo"></param>
	/// <param name="dineroUsuario"></param>
	/// <returns></returns>
	public bool PuedeConstruirSala(int posicion, TipoSala tipo, int dineroUsuario)
    {
        // Comprobamos que en la sala tengamos una bloqueada
        if (salas[posicion].GetTipoSala() != TipoSala.SinConstruir)
        {
			return false;
        }

        // Comprobamos que no exista una sala de facción, en ese caso no se puede construir
        int salasFaccion = 0;

        // Recorremos todas las salas
        for (int i = 0; i < salas.Capacity; i++)
        {
            if (salas[i].GetTipoSala() == TipoSala.Faccion)
            {
                salasFaccion++;
            }
        }
        // A single Faccion room anywhere in the base blocks all new construction.
        if (salasFaccion > 0)
        {
            return false;
        }

        bool dinero = false;

		InfoSalas sala = informacionSalas[(int)tipo];

		// Building always costs the level-0 entry of CosteParaConstruir; later entries are upgrade
		// costs indexed by the current level.
		if (dineroUsuario >= sala.DatosConstruccion.CosteParaConstruir[0])
		{
			dinero = true;
		}

		return dinero;
    }
	/// <summary>
	/// Comprueba si el nivel del usuario es necesario para construir una sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <param name="nivelUsuario"></param>
	/// <returns></returns>
	public bool NivelNecesarioConstruir(TipoSala tipo, int nivelUsuario)
    {
		InfoSalas sala = informacionSalas[(int)tipo];

		if (nivelUsuario >= sala.DatosConstruccion.NivelParaConstruir)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// Devuelve si esta siendo construida o no
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetEstaSiendoConstruida(int posicion)
    {
		return salas[posicion].GetEstaSiendoConstruida();
    }
	/// <summary>
	/// Construye una nueva sala en la posición pedida
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="tipo"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator EmpezarConstruccionSala(int posicion, TipoSala tipo, MonoBehaviour mono)
    {
        // Any type not listed, such as Bar or Trono, leaves the slot unchanged, and the rest of
        // the method then runs on the existing room.
        switch (tipo) {
            case TipoSala.Meditacion:
                salas[posicion] = new Meditacion();
                break;

            case TipoSala.Cardio:
                salas[posicion] = new Cardio();
                break;

            case TipoSala.Faccion:
                salas[posicion] = new Faccion();
                break;

            case TipoSala.Fusion:
                salas[posicion] = new Fusion();
                break;

            case TipoSala.Ocio:
                salas[posicion] = new Ocio();
                break;

            case TipoSala.Operaciones:
                salas[posicion] = new Operaciones();
                break;

            case TipoSala.Pesas:
                salas[posicion] = new Pesas();
                break;

            case TipoSala.Resistencia:
                salas[posicion] = new Resistencia();
                break;
        }
        // The server time is fetched before computing the target, so timers do not depend on the
        // device clock.
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

        var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

        // Cuando hemos construido le ponemos que esta siendo construida en los bools de la sala on -> la animación de construcción le ponemos que no esta siendo construida
        salas[posicion].SetEstaSiendoConstruida((int)EstaSiendoConstruida.Verdadero);
        yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(posicion, SalaAJson(salas[posicion]), mono));

        // Calculamos el tiempo de construcción
        TimeSpan tiempo = new TimeSpan();

        // When the tutorial flag is not 0, the build time is 365 days. That keeps the room
        // unfinished until something else completes it.
        if (JugadorManager.GetInstancia().GetEsTutorial() == 0)
        {
			tiempo = obreros.GetTiempoReducidoBonificacion(GetTiempoConstruccionSala(tipo));
        }
		else
        {
			tiempo = new TimeSpan(365, 0, 0, 0);
		}

		// The target is stored as ticks; for example, a 10-minute reduced time added to the server
		// time gives the moment the reward becomes claimable.
		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Creamos la recompensa del tiempo
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaConstruccion(id, posicion, tiempoObjetivo.Ticks, tiempo);

        // Le metemos esa recompensa a la sala para poder listarlo cuando volvamos a entrar en el refugio
        salas[posicion].AñadirRecompensa(id);

		// Añadimos la recompensa a la lista de tiempos
		modeloTiempo.AñadirTiempo(recompensa);

		// Mandamos la nueva sala a gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirRecompensaConstrucciones(posicion, id, mono));

		// Serializamos la recompensa
		var jsonRecompensa = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());

		// Añadimos la recompensa a las listas de tiempo en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AgregarConstruccionTiempo(id, jsonRecompensa, mono));

		// Añadimos la notificación
		yield return mono.StartCoroutine(modeloGameSparks.CrearNotificacion("NOTIFICACION_CONSTRUCCION", id, tiempo.TotalSeconds, mono));

		// Guardamos de nuevo el id
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));

		ActualizarObservadores(posicion, false);
	}
	/// <summary>
	/// Obtenemos el nombre de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public string GetNombreSala(TipoSala tipo)
	{
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.Nombre;
	}
	/// <summary>
	/// Obtenemos la descripcion de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public string GetDescripcionSala(TipoSala tipo)
	{
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.Descripcion;
	}
	/// <summary>
	/// Obtenemos la descripcion avanzada de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public string GetDescripcionAvanzadaSala(TipoSala tipo)
	{
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.DescripcionAvanzada;
	}
	/// <summary>
	/// Obtenemos los datos de construccion de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public int GetNivelConstruccionSala(TipoSala tipo)
    {
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.DatosConstruccion.NivelParaConstruir;
	}
	/// <summary>
	/// Obtenemos los datos de construccion de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public int GetTiempoConstruccionSala(TipoSala tipo)
	{
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.DatosConstruccion.TiemposConstruccion[0];
	}

	/// <summary>
	/// Obtenemos los datos de construccion de la sala
	/// </summary>
	/// <param name="tipo"></param>
	/// <returns></returns>
	public int GetCosteConstruccionSala(TipoSala tipo)
	{
		InfoSalas sala = informacionSalas[(int)tipo];
		return sala.DatosConstruccion.CosteParaConstruir[0];
	}

	/// <summary>
	/// Obtenemos los datos de mejora de la sala
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetTiempoMejoraSala(int posicion)
	{
		InfoSalas sala = informacionSalas[(int)salas[posicion].GetTipoSala()];
		// The time is indexed by the current level, the same way GetCosteMejoraSala indexes the
		// cost; index 0 is the build time that GetTiempoConstruccionSala uses.
		return sala.DatosConstruccion.TiemposConstruccion[salas[posicion].GetNivelSala()];
	}
	/// <summary>
	/// Obtenemos los datos de mejora de la sala
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetCosteMejoraSala(int posicion)
	{
		InfoSalas sala = informacionSalas[(int)salas[posicion].GetTipoSala()];
		return sala.DatosConstruccion.CosteParaConstruir[salas[posicion].GetNivelSala()];
	}

	// Termina la construccion de la sala
	/// <summary>
	/// Termina la construccion
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="id"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator ConstruirSala(int posicion, int id, MonoBehaviour mono)
    {
        // Cuando haya acabado la animación de construcción le ponemos que no esta siendo construida
        salas[posicion].SetEstaSiendoConstruida((int)EstaSiendoConstruida.Falso);
		// Lo actualizamos en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarEstaSiendoConstruidaConstrucciones(posicion, 0, mono));

		// Quitamos la recompensa de la sala
		salas[posicion].EliminarRecompensa(id);
		// Actualizamos las salas en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.BorrarRecompensaConstrucciones(posicion, id, mono));

		ActualizarObservadores(posicion, false);
	}
	/// <summary>
	/// Devolvemos si se puede destruir una sala, te devuelve true o false
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public bool PuedeDestruirSala(int posicion)
	{
		bool destruir = true;

		// Si es una sala base no se puede destruir ni el trono
		switch (salas[posicion].GetTipoSala())
        {
			case TipoSala.Bar:
            case TipoSala.Enfermeria:
			case TipoSala.Trono:
			case TipoSala.Tienda:
			case TipoSala.Bloqueada:
			case TipoSala.SinConstruir:
				destruir = false;
				break;
        }

		return destruir;
	}
	/// <summary>
	/// Destruye la sala en la posicion pedida
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public IEnumerator DestruirSala(int posicion, MonoBehaviour mono)
	{
		// Creamos una sala sin construir
		salas[posicion] = new SinConstruir();
		yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(posicion, SalaAJson(salas[posicion]), mono));

		ActualizarObservadores(posicion, false);
	}
	/// <summary>
	/// Metodo para comprobar si el dinero es suficiente para mejorar la sala
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="dineroUsuario"></param>
	/// <returns></returns>
	public bool PuedeMejorarSala(int posicion, int dineroUsuario)
	{
		// Si esta tiene el nivel máximo no se puede mejorar
		if (salas[posicion].PuedeMejorarSala())
		{
			InfoSalas infoSala = informacionSalas[(int)salas[posicion].GetTipoSala()];


			// The cost is indexed by the current level, so a level-1 room pays
			// CosteParaConstruir[1]. Whether the level is in range is left to PuedeMejorarSala.
			int coste = infoSala.DatosConstruccion.CosteParaConstruir[salas[posicion].GetNivelSala()];

			// Miramos si tiene el dinero suficiente
			if (dineroUsuario >= coste)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Devuelve si se esta mejorando o no
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetEstaSiendoMejorada(int posicion)
	{
		return salas[posicion].GetEstaSiendoMejorada();
	}
	/// <summary>
	/// Empezamos la mejora de la sala
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator EmpezarMejoraSala(int posicion, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		// Calculamos el tiempo de construcción
		TimeSpan tiempo = obreros.GetTiempoReducidoBonificacion(GetTiempoMejoraSala(posicion));
		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Creamos la recompensa del tiempo
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaMejoraSala(id, posicion, tiempoObjetivo.Ticks, tiempo);

		// Le metemos esa recompensa a la sala para poder listarlo cuando volvamos a entrar en el refugio
		salas[posicion].AñadirRecompensa(id);

		// Añadimos la recompensa a la lista de tiempos
		modeloTiempo.AñadirTiempo(recompensa);

		// Mandamos la nueva sala a gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirRecompensaConstrucciones(posicion, id, mono));

		// lo pones que está siendo mejorado
		salas[posicion].SetEstaSiendoMejorada((int)EstaSiendoMejorada.Verdadero);

		yield return mono.StartCoroutine(modeloGameSparks.ActualizarEstaSiendoMejoradaConstrucciones(posicion, 1, mono));
		// Serializamos la recompensa
		var json = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());

		// Añadimos la recompensa a las listas de tiempo en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AgregarMejoraTiempo(id, json, mono));

		// Añadimos la notificación
		yield return mono.StartCoroutine(modeloGameSparks.CrearNotificacion("NOTIFICACION_CONSTRUCCION", id, tiempo.TotalSeconds, mono));

		// Guardamos de nuevo el id
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));

		ActualizarObservadores(posicion, false);
	}
	/// <summary>
	/// Mejora la sala en la posición indicada por parámetro
	/// </summary>
	/// <param name="posicion"></param>
	public IEnumerator MejorarSala(int posicion, int id, MonoBehaviour mono)
	{
		// Actualiza el nivel de la sala
		salas[posicion].MejorarSala();

		// Quitamos la recompensa de la sala
		salas[posicion].EliminarRecompensa(id);
		// Actualizamos las salas en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.BorrarRecompensaConstrucciones(posicion, id, mono));
		// actualizamos el resto de datos de la sala en gsparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarEstaSiendoMejoradaConstrucciones(posicion, 0, mono));
		// The level is sent after MejorarSala has raised it, so the backend receives the new
		// value.
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarNivelConstrucciones(posicion, salas[posicion].GetNivelSala(), mono));

		// Si es el nivel del trono lo mejora ahora, ya que los datos ya estan guardados en local y en gamesparks
		if (salas[posicion].GetTipoSala() == TipoSala.Trono)
		{
			// Only odd throne levels from 3 to 15 unlock slots, two per level: level 3 opens 6 and
			// 7, level 5 opens 8 and 9, and so on up to level 15, which opens 18 and 19. Other
			// levels unlock nothing.
			switch (salas[posicion].GetNivelSala())
			{
				case 3:
					DesbloquearSala(6);
					DesbloquearSala(7);
					// The unlocked slots are pushed to GameSparks one by one after DesbloquearSala
					// has replaced them locally; SalaAJson reads the new SinConstruir object, so
					// these two steps must stay in this order.
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(6, SalaAJson(salas[6]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(7, SalaAJson(salas[7]), mono));
					break;
				case 5:
					DesbloquearSala(8);
					DesbloquearSala(9);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(8, SalaAJson(salas[8]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(9, SalaAJson(salas[9]), mono));
					break;
				case 7:
					DesbloquearSala(10);
					DesbloquearSala(11);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(10, SalaAJson(salas[10]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(11, SalaAJson(salas[11]), mono));
					break;
				case 9:
					DesbloquearSala(12);
					DesbloquearSala(13);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(12, SalaAJson(salas[12]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(13, SalaAJson(salas[13]), mono));
					break;
				case 11:
					DesbloquearSala(14);
					DesbloquearSala(15);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(14, SalaAJson(salas[14]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(15, SalaAJson(salas[15]), mono));
					break;
				case 13:
					DesbloquearSala(16);
					DesbloquearSala(17);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(16, SalaAJson(salas[16]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(17, SalaAJson(salas[17]), mono));
					break;

				case 15:
					DesbloquearSala(18);
					DesbloquearSala(19);
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(18, SalaAJson(salas[18]), mono));
					yield return mono.StartCoroutine(modeloGameSparks.SalaNuevaConstrucciones(19, SalaAJson(salas[19]), mono));
					break;
			}

			// The multiplayer level follows the throne level on every throne upgrade, even when no
			// slot is unlocked.
			yield return mono.StartCoroutine(modeloGameSparks.ActualizarNivelMultiplayer(salas[posicion].GetNivelSala(), mono));
		}

		ActualizarObservadores(posicion, false);
	}
	/// <summary>
	/// Metodo privado para desbloquear una sala, lo usa el trono al subir de nivel
	/// </summary>
	/// <param name="posicion"></param>
	private void DesbloquearSala(int posicion)
	{
		// Si esa sala esta bloqueada creamos la sala desbloquead
		if (GetTipoSala(posicion) == TipoSala.Bloqueada)
		{
			salas[posicion] = new SinConstruir();
			ActualizarObservadores(posicion, false);
		}
	}

	public IEnumerator EmpezarEntrenamiento(int posicion, int idLuchador, Estado estado, MonoBehaviour mono)
    {
		// The occupant is added and synced before the timer is created.
		yield return mono.StartCoroutine(AñadirPersonaSala(posicion, mono));

		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		// Calculamos el tiempo de construcción
		TimeSpan tiempo = new TimeSpan();

		// Training states not listed here leave the duration at zero, so the reward is due
		// immediately. Ocio lasts 30 minutes and the other training states 5.
		switch (estado)
        {
			case Estado.Cardio:
			case Estado.Pesas:
			case Estado.Meditacion:
			case Estado.Resistencia:
				tiempo = new TimeSpan(0, 5, 0);
				break;
			case Estado.Ocio:
				tiempo = new TimeSpan(0, 30, 0);
				break;
        }

		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Creamos la recompensa del tiempo
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaEntrenamiento(id, idLuchador, GetTipoSala(posicion), tiempoObjetivo.Ticks, tiempo);

		// Añadimos la recompensa a la lista de tiempos
		salas[posicion].AñadirRecompensa(id);
		modeloTiempo.AñadirTiempo(recompensa);

		// Mandamos la nueva sala a gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirRecompensaConstrucciones(posicion, id, mono));
		// Serializamos la recompensa
		var json = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());

		// Añadimos la recompensa a las listas de tiempo en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AgregarEntrenamientoTiempo(id, json, mono));

		

		// Guardamos de nuevo el id
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));

		ActualizarObservadores(posicion, true);
	}

	public IEnumerator QuitarEntrenamiento(int posicion, int id, MonoBehaviour mono)
    {
		// The occupant is removed first, and the reward is then deleted remotely and locally. This
		// order mirrors EmpezarEntrenamiento.
		yield return mono.StartCoroutine(EliminarPersonaSala(posicion, mono));

		yield return mono.StartCoroutine(modeloGameSparks.BorrarRecompensaConstrucciones(posicion, id, mono));
		yield return mono.StartCoroutine(modeloGameSparks.BorrarEntrenamientoTiempo(id, mono));
		salas[posicion].EliminarRecompensa(id);
		modeloTiempo.EliminarRecompensa(id);
		ActualizarObservadores(posicion, true);
	}

	/// <summary>
	/// Empezamos la fusión de un luchador en la sala de funsion
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="idLuchadorBase"></param>
	/// <param name="idLuchadorSoporte"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator EmpezarFusionLuchadores(int posicion, int idLuchadorBase, int idLuchadorSoporte, MonoBehaviour mono)
    {
		// A fusion occupies two places, the base fighter and the support fighter, and
		// EliminarFusionSala removes both.
		salas[posicion].AñadirPersonaSala();
		salas[posicion].AñadirPersonaSala();

		yield return mono.StartCoroutine(modeloGameSparks.ActualizarNumeroPersonasConstrucciones(posicion, salas[posicion].GetNumeroPersonas(), mono));

		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		// Calculamos el tiempo de construcción
		TimeSpan tiempo = new TimeSpan(24, 0, 0);

		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Creamos la recompensa del tiempo
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaFusion(id, idLuchadorBase, idLuchadorSoporte, tiempoObjetivo.Ticks, tiempo, 0);

		// Añadimos la recompensa a la lista de tiempos
		salas[posicion].AñadirRecompensa(id);
		modeloTiempo.AñadirTiempo(recompensa);

		// Mandamos la nueva sala a gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirRecompensaConstrucciones(posicion, id, mono));
		// Serializamos la recompensa
		var json = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());

		// Añadimos la recompensa a las listas de tiempo en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AgregarFusionTiempo(id, json, mono));


		// Guardamos de nuevo el id
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));

		ActualizarObservadores(posicion, true);
	}
	/// <summary>
	/// Eliminamos la fusión de un luchador
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="id"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator EliminarFusionSala(int posicion, int id, MonoBehaviour mono)
	{
		salas[posicion].EliminarPersonaSala();
		salas[posicion].EliminarPersonaSala();

		yield return mono.StartCoroutine(modeloGameSparks.ActualizarNumeroPersonasConstrucciones(posicion, salas[posicion].GetNumeroPersonas(), mono));

		yield return mono.StartCoroutine(modeloGameSparks.BorrarRecompensaConstrucciones(posicion, id, mono));
		salas[posicion].EliminarRecompensa(id);

		ActualizarObservadores(posicion, true);
	}
	/// <summary>
	/// Ponemos un luchador en la sala de enfermería
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="idLuchador"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator PonerLuchadorEnfermeria(int posicion, int idLuchador, MonoBehaviour mono)
    {
		Luchador luchadorObjetivo = LuchadoresManager.GetInstancia().GetLuchadorID(idLuchador);

		// Cambiamos el estado del luchador a muriendo
		yield return mono.StartCoroutine(luchadorObjetivo.CambiarEstado(Estado.Enfermeria, mono));

		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		// Calculamos el tiempo de construcción
		TimeSpan tiempo = new TimeSpan();
		int nivelLuchador = luchadorObjetivo.GetNivelActual();
		// Infirmary time grows with fighter level, from 3 minutes at level 1 to 30 at level 10.
		// Any other level leaves it at zero, so the reward is due immediately.
		switch (nivelLuchador)
		{
			case 1:
				tiempo = new TimeSpan(0, 3, 0);
				break;
			case 2:
				tiempo = new TimeSpan(0, 5, 0);
				break;
			case 3:
				tiempo = new TimeSpan(0, 7, 0);
				break;
			case 4:
				tiempo = new TimeSpan(0, 10, 0);
				break;
			case 5:
				tiempo = new TimeSpan(0, 13, 0);
				break;
			case 6:
				tiempo = new TimeSpan(0, 16, 0);
				break;
			case 7:
				tiempo = new TimeSpan(0, 20, 0);
				break;
			case 8:
				tiempo = new TimeSpan(0, 24, 0);
				break;
			case 9:
				tiempo = new TimeSpan(0, 27, 0);
				break;
			case 10:
				tiempo = new TimeSpan(0, 30, 0);
				break;
		}

		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Creamos la recompensa del tiempo
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaEnfermeria(id, idLuchador, tiempoObjetivo.Ticks, tiempo);

		// Añadimos la recompensa a la lista de tiempos
		salas[posicion].AñadirRecompensa(id);
		modeloTiempo.AñadirTiempo(recompensa);

		// Mandamos la nueva sala a gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirRecompensaConstrucciones(posicion, id, mono));
		// Serializamos la recompensa
		var jsonRecompensa = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());

		// Añadimos la recompensa a las listas de tiempo en gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.AgregarEnfermeriaTiempo(id, jsonRecompensa, mono));


		// Guardamos de nuevo el id
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));
	}
	/// <summary>
	/// Eliminamos un luchador de la sala de enfermería
	/// </summary>
	/// <param name="posicion"></param>
	/// <param name="id"></param>
	/// <param name="idLuchador"></param>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator EliminarLuchadorEnfermeria(int posicion, int id, int idLuchador, MonoBehaviour mono)
    {
		Luchador luchadorObjetivo = LuchadoresManager.GetInstancia().GetLuchadorID(idLuchador);
		// Cambiamos el estado del luchador a normal
		yield return mono.StartCoroutine(luchadorObjetivo.CambiarEstado(Estado.Libre, mono));

		yield return mono.StartCoroutine(modeloGameSparks.BorrarRecompensaConstrucciones(posicion, id, mono));
		salas[posicion].EliminarRecompensa(id);
	}
	/// <summary>
	/// Devolvemos el bonus de las salas de operaciones del refugio
	/// </summary>
	/// <param name="nivel"></param>
	/// <returns></returns>
	public int GetBonificacionSalaOperaciones(int nivel)
	{
		int bonificacion = 0;

		// Levels outside 1 to 3 give no bonus.
		switch (nivel)
		{
			case 1:
				bonificacion = 5;
				break;

			case 2:
				bonificacion = 10;
				break;

			case 3:
				bonificacion = 15;
				break;
		}

		return bonificacion;
	}

	public int GetDineroBonificacionSalasOperaciones(int dinero)
    {
		int bonificacion = 0;

		List<Sala> salasOperaciones = salas.FindAll(x => x.GetTipoSala() == TipoSala.Operaciones);

		foreach (Sala sala in salasOperaciones)
		{
			bonificacion += GetBonificacionSalaOperaciones(sala.GetNivelSala());
		}

		// Bonuses from all Operaciones rooms add up as percentages and the result is floored. For
		// example, levels 1 and 3 give 20%, and 20% of 1234 is 246.
		return Mathf.FloorToInt(dinero * (bonificacion / 100f));

	}

	/// <summary>
	/// Devolvemos el 15% de la experiencia pasada como bonus
	/// </summary>
	/// <param name="experienciaActual"></param>
	/// <returns></returns>
	public int GetBonusExp(int experienciaActual)
	{
		int bonificacionPorcentaje = 15;
		// 15% floored; for example, 99 experience gives 14.
		return Mathf.FloorToInt(experienciaActual * (bonificacionPorcentaje / 100f));
	}

	/// <summary>
	/// Obtenemos el nivel de la sala en la posicion pasada por parámetro
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetNivelSala(int posicion)
	{
		return salas[posicion].GetNivelSala();
	}
	/// <summary>
	/// Obtenemos el numero de personas de la sala en la posicion pasada por parámetro
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetNumeroPersonasSala(int posicion)
	{
		return salas[posicion].GetNumeroPersonas();
	}
	/// <summary>
	/// Obtenemos la capacidad de personas de la sala en la posicion pasada por parámetro
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public int GetCapacidadPersonasSala(int posicion)
	{
		return salas[posicion].GetCapacidadPersonasSala();
	}
	/// <summary>
	/// Miramos que se pueda añadir una persona
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public bool PuedeAñadirPersonaSala(int posicion)
	{
		// A capacity of 0 marks a room that takes no people.
		if (GetCapacidadPersonasSala(posicion) > 0 && GetNumeroPersonasSala(posicion) < GetCapacidadPersonasSala(posicion))
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// Añadimos una persona
	/// </summary>
	/// <param name="posicion"></param>
	public IEnumerator AñadirPersonaSala(int posicion, MonoBehaviour mono)
	{
		salas[posicion].AñadirPersonaSala();

		// Actualizamos
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarNumeroPersonasConstrucciones(posicion, salas[posicion].GetNumeroPersonas(), mono));
	}

	public bool PuedeEliminarPersona(int posicion)
    {
		if (GetCapacidadPersonasSala(posicion) > 0 && GetNumeroPersonasSala(posicion) > 0)
		{
			return true;
		}

		return false;

	}

	/// <summary>
	/// Eliminamos una persona de la sala
	/// </summary>
	/// <param name="posicion"></param>
	public IEnumerator EliminarPersonaSala(int posicion, MonoBehaviour mono)
	{
		salas[posicion].EliminarPersonaSala();
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarNumeroPersonasConstrucciones(posicion, salas[posicion].GetNumeroPersonas(), mono));
	}

	/// <summary>
	/// Obtenemos el nivel actual del refugio
	/// </summary>
	/// <returns></returns>
	public int GetNivelRefugio()
	{
		// Find returns null if no throne exists, and the next line then throws; the base layout is
		// expected to always contain one.
		Sala sala = salas.Find(x => x.GetTipoSala() == TipoSala.Trono);
		return sala.GetNivelSala();
	}

	/// <summary>
	/// Obtiene el tipo de sala de la posición pasada por parámetro
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public TipoSala GetTipoSala(int posicion)
	{
		return salas[posicion].GetTipoSala();
	}

	/// <summary>
	/// Obtenemos las recompensas que hay en las salas
	/// </summary>
	/// <param name="posicion"></param>
	/// <returns></returns>
	public List<int> GetRecompensasSala(int posicion)
	{
		return salas[posicion].GetRecompensas();
	}

    public Obrero GetObreros()
    {
        return obreros;
    }

    public IEnumerator ComprarObreros(MonoBehaviour mono)
    {
        obreros.ComprarObrero();
        yield return mono.StartCoroutine(modeloGameSparks.ActualizarObrerosConstrucciones(obreros.GetObrerosActuales(), mono));

    }

    /// <summary>
    /// Comprar caja de recompensa
    /// </summary>
    /// <param name="indice"></param>
    /// <param name="calidadCaja"></param>
    /// <param name="mono"></param>
    /// <returns></returns>
    public IEnumerator ComprarCaja(int indice, int calidadCaja, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		TimeSpan tiempo = new TimeSpan();
		// Box time is 2, 4 or 6 hours for qualities 0, 1 and 2. Any other quality gives zero time.
		switch (calidadCaja)
		{
			case 0:
				tiempo = new TimeSpan(2, 0, 0);
				break;
			case 1:
				tiempo = new TimeSpan(4, 0, 0);
				break;
			case 2:
				tiempo = new TimeSpan(6, 0, 0);
				break;
        }

		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		// Box and video rewards are not tied to any room. The box id is stored with the player
		// through AñadirCaja.
		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaCaja(id, calidadCaja, tiempoObjetivo.Ticks, tiempo,0,0);
		modeloTiempo.AñadirTiempo(recompensa);
		var jsonRecompensa = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());


		yield return mono.StartCoroutine(modeloGameSparks.AgregarCajaTiempo(id, jsonRecompensa, mono));

		yield return mono.StartCoroutine(JugadorManager.GetInstancia().AñadirCaja(indice, id, mono));


		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));
	}
	/// <summary>
	/// Crea la nueva recompensa del video para añadirla al temporizador
	/// </summary>
	/// <param name="mono"></param>
	/// <returns></returns>
	public IEnumerator CrearRecompensaVideo(MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));

		var tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();

		TimeSpan tiempo = new TimeSpan(8, 0, 0);

		DateTime tiempoObjetivo = tiempoActual.Add(tiempo);

		int id = idRecompensa++;
		Recompensa recompensa = new RecompensaVideo(id, tiempoObjetivo.Ticks, tiempo);
		modeloTiempo.AñadirTiempo(recompensa);
		var jsonRecompensa = JsonConvert.SerializeObject(recompensa, SettignsConvertirJson());


		// Le actualizamos los datos y le añadimos la recompensa
		yield return mono.StartCoroutine(modeloGameSparks.AgregarVideoTiempo(id, jsonRecompensa, mono));

		// Añadimos la notificación
		yield return mono.StartCoroutine(modeloGameSparks.CrearNotificacion("NOTIFICACION_VIDEO", id, tiempo.TotalSeconds, mono));


		yield return mono.StartCoroutine(modeloGameSparks.ActualizarIdRecompensaConstrucciones(idRecompensa, mono));
	}
	
	/// <summary>
	/// The parameter hides the idRecompensa field, so this deletes the given id and leaves the
	/// counter unchanged.
	/// </summary>
	public IEnumerator BorrarRecompensaVideo(int idRecompensa, MonoBehaviour mono)
    {
		yield return mono.StartCoroutine(modeloGameSparks.BorrarVideoTiempo(idRecompensa, mono));
		yield return mono.StartCoroutine(modeloGameSparks.BorrarNotificacion(idRecompensa, mono));
		TiempoManager.GetInstancia().EliminarRecompensa(idRecompensa);
	}

	#endregion FuncionesRefugio
	#region IRefugioSujeto
	/// <summary>
	/// Implementamos las funciones para los observadores
	/// </summary>
	/// <param name="observador"></param>
	public void AñadirObservador(IRefugioObservador observador)
    {
        if (observador != null)
        {
			observadores.Add(observador);
        }
    }
	/// <summary>
	/// Implementamos las funciones para los observadores
	/// </summary>
	/// <param name="observador"></param>
	public void EliminarObservador(IRefugioObservador observador)
    {
        // Remove on a missing observer simply returns false; the count check only skips the call
        // when the list is empty.
        if (observadores.Count > 0)
        {
			observadores.Remove(observador);
        }
    }
	/// <summary>
	/// Implementamos las funciones para los observadores
	/// </summary>
	/// <param name="sala"></param>
	/// <param name="actualizarCabezasLuchadores"></param>
	public void ActualizarObservadores(int sala, bool actualizarCabezasLuchadores)
	{
		// Observers are called synchronously, and they must not add or remove observers during the
		// call, or the foreach throws.
		foreach (IRefugioObservador observador in observadores)
		{
			observador.ActualizarRefugioObservador(sala, actualizarCabezasLuchadores);
		}
	}

	public void LimpiarObservadores()
	{
		observadores.Clear();
	}
	#endregion IRefugioSujeto
	#region FuncionesPrivadas
	/// <summary>
	/// Cargamos los datos con el que calculamos los tiempos de construcción de las salas
	/// </summary>
	private void CargarDatosConstruccionSalas()
	{
		// The static room data is loaded once; later calls keep the cached dictionary.
		if (informacionSalas.Count > 0)
		{
			return;
		}

		TextAsset textoDatos = Resources.Load<TextAsset>(PathDatos);

		// Cargamos los datos
		informacionSalas = JsonConvert.DeserializeObject<Dictionary<int, InfoSalas>>(textoDatos.ToString());
	}

	/// <summary>
	/// Configuramos el json para que se puedan guardar los campos privados
	/// </summary>
	/// <returns></returns>
	private JsonSerializerSettings SettignsConvertirJson()
    {
		JsonSerializerSettings setting = new JsonSerializerSettings
		{
			ContractResolver = new SerializarCamposPrivados()
		};

		return setting;
    }

	/// <summary>
	/// Convertimos los datos de la sala en el json a guardar en gamesparks
	/// </summary>
	/// <param name="sala"></param>
	/// <returns></returns>
	private string SalaAJson(Sala sala)
	{
		DatosGuardadoSala datosGuardado = new DatosGuardadoSala
		{
			nivel = sala.GetNivelSala(),
			numeroPersonas = sala.GetNumeroPersonas(),
			tipo = sala.GetTipoSala(),
			estaSiendoConstruida = sala.GetEstaSiendoConstruida(),
			estaSiendoMejorada = sala.GetEstaSiendoMejorada()
		};

		// The reward list is saved as a dictionary keyed "0", "1" and so on, because the backend
		// stores it as an object. CargarSalas reads the values back in key order.
		datosGuardado.recompensas = new Dictionary<string, int>();

		for(int i = 0; i < sala.GetRecompensas().Count; i++)
        {
			datosGuardado.recompensas.Add(i.ToString(), sala.GetRecompensas()[i]);
        }
		return JsonConvert.SerializeObject(datosGuardado, SettignsConvertirJson());
	}

	private void CargarSalas(List<GSData> salasCarga)
    {
        for (int i = 0; i < salasCarga.Count; i++)
        {
            Sala sala;
			DatosSala datos = new DatosSala();

			// Missing fields default to 0; a missing tipo therefore becomes TipoSala value 0.
			datos.nivel = salasCarga[i].GetInt("nivel") ?? 0;
			datos.numeroPersonas = salasCarga[i].GetInt("numeroPersonas") ?? 0;
			datos.tipo = (TipoSala)(salasCarga[i].GetInt("tipo") ?? 0);
			datos.estaSiendoConstruida = salasCarga[i].GetInt("estaSiendoConstruida") ?? 0;
			datos.estaSiendoMejorada = salasCarga[i].GetInt("estaSiendoMejorada") ?? 0;
			datos.recompensas = new List<int>();

			// A room saved without a "recompensas" object fails here, because GetGSData returns
			// nothing to read keys from.
			List<string> idRecompensas = new List<string>(salasCarga[i].GetGSData("recompensas").BaseData.Keys);

			foreach(string str in idRecompensas)
            {
				datos.recompensas.Add(salasCarga[i].GetGSData("recompensas").GetInt(str) ?? 0);
			}
            // A tipo value not listed adds no room, which shifts every later slot down one index.
            switch (datos.tipo)
            {
                case TipoSala.Bloqueada:
					sala = new Bloqueada();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

                case TipoSala.SinConstruir:
					sala = new SinConstruir();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Pesas:
					sala = new Pesas();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;
					
				case TipoSala.Cardio:
					sala = new Cardio();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;
					
				case TipoSala.Meditacion:
					sala = new Meditacion();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;
					
				case TipoSala.Resistencia:
					sala = new Resistencia();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Operaciones:
					sala = new Operaciones();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Fusion:
					sala = new Fusion();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Ocio:
					sala = new Ocio();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Faccion:
					sala = new Faccion();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Bar:
					sala = new Bar();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Enfermeria:
					sala = new Enfermeria();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Trono:
					sala = new Trono();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;

				case TipoSala.Tienda:
					sala = new Tienda();
					sala.SetDatosSala(datos);
					salas.Add(sala);
					break;
			}
        }
    }

	private List<DatosGuardadoSala> GuardarSalas()
    {
		List<DatosGuardadoSala> lista = new List<DatosGuardadoSala>();

		foreach (Sala sala in salas)
		{
			DatosGuardadoSala datos = new DatosGuardadoSala
			{
				nivel = sala.GetNivelSala(),
				numeroPersonas = sala.GetNumeroPersonas(),
				tipo = sala.GetTipoSala(),
				estaSiendoConstruida = sala.GetEstaSiendoConstruida(),
				estaSiendoMejorada = sala.GetEstaSiendoMejorada()
			};

			datos.recompensas = new Dictionary<string, int>();

			for (int i = 0; i < sala.GetRecompensas().Count; i++)
			{
				datos.recompensas.Add(i.ToString(), sala.GetRecompensas()[i]);
			}

			lista.Add(datos);
		}

		return lista;
	}

	#endregion FuncionesPrivadas
	#region Guardado

	/// <summary>
	/// Cargamos los datos del refugio
	/// </summary>
	/// <param name="data"></param>
	public void CargarDatos(GSData data)
    {
        // When data is null, the existing rooms, counter and workers are kept, and only the static
        // data is loaded.
        if (data != null)
        {
			// Inicializamos la lista de salas en el numero máximo de salas y el id de recompensas
			salas = new List<Sala>(CapacidadMaximaSalas);
			idRecompensa = data.GetInt("idRecompensa") ?? 0;

			// Obreros
			obreros = new Obrero(data.GetInt("obreros") ?? 0);

			// Salas
			CargarSalas(data.GetGSDataList("salas"));	
        }
        // The static data is loaded in both branches, so lookups by type work even without saved
        // data.
        InicializarManager();
    }

	/// <summary>
	/// Inicializamos el manager
	/// </summary>
	public void InicializarManager()
	{
		// The TiempoManager only exists once the sign-in scene activates its managers
		modeloTiempo = TiempoManager.GetInstancia();
		// Cargar datos con los datos de la construccion de cada sala
		CargarDatosConstruccionSalas();
	}

	/// <summary>
	/// Builds a fresh base in a fixed layout: 0 Bar, 1 Trono, 2 Tienda, 3 Enfermeria, 4 and 5
	/// SinConstruir, and 6 to 19 Bloqueada, which the throne unlocks in MejorarSala.
	/// </summary>
	public string CrearRefugio()
    {
		// Crear la sala del bar
		salas.Add( new Bar());

		// Crear la sala del trono
		salas.Add(new Trono());

		// Crear la sala de la tienda
		salas.Add(new Tienda());

		// Crear la sala de enfermería
		salas.Add(new Enfermeria());

		// Crear las salas libres
		salas.Add(new SinConstruir());
		salas.Add(new SinConstruir());

		// El resto las dejamos bloqueadas, sin construir
		for (int i = 6; i < salas.Capacity; i++)
		{
			salas.Add(new Bloqueada());
		}

		// Devolvemos el json de la refugio manager que necesita gamesparks
		var jsonRefugioManager = new DatosGuardadoRefugioManager { salas = GuardarSalas(), idRecompensa = idRecompensa, obreros = obreros.GetObrerosActuales() };

		// Returns the JSON for the backend; it serializes private fields through
		// SerializarCamposPrivados, and the caller is responsible for sending it.
		string json = JsonConvert.SerializeObject(jsonRefugioManager, SettignsConvertirJson());

		return json;
	}

	#endregion Guardado

}
