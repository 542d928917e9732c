/*
 * Keeps one shared helper for talking to the game server. Each public method builds a GameSparks
 * LogEventRequest with an event key and attributes, and the caller's MonoBehaviour runs Enviar as
 * a coroutine that yields frame by frame until the response callback fires. On success the script
 * data goes to an optional callback, which fills the downloaded player document, the server time
 * or the player's league in JugadorManager. On failure the method logs and sends
 * EstadoConexion.Error to every registered observer. Callers must yield on these coroutines before
 * reading datosJugador, tiempoActual or the league.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Talks to the GameSparks server: each method sends one event (an event key and its attributes)
/// that saves one piece of the player's document, and waits for the answer. On an error the
/// observers (the connection-error screen) are told state 2.
/// </summary>
[System.Serializable]
public class GameSparksManager
{
	/// <summary>
	/// GetInstancia creates this on first use, and the constructor is private, so every caller
	/// shares one observer list, server time and player document.
	/// </summary>
	private static GameSparksManager instancia;

	/// <summary>
	/// A null observer is refused on add, but duplicates are kept, so an observer added twice is
	/// told twice on each broadcast.
	/// </summary>
	private readonly List<IGameSparksObservador> observadores;

	// Última hora del servidor pedida con GetTiempoGameSparks
	private DateTime tiempoActual;

	// Documento del jugador descargado con CargarDatosJugador
	private GSData datosJugador;

	/// <summary>
	/// tiempoActual starts at the device's current UTC time, so GetTiempoActual has a value before
	/// the first GET_TIEMPO answer arrives.
	/// </summary>
	private GameSparksManager()
	{
		observadores = new List<IGameSparksObservador>();
		tiempoActual = DateTime.UtcNow;
	}

	public static GameSparksManager GetInstancia()
	{
		if (instancia == null)
		{
			instancia = new GameSparksManager();
		}

		return instancia;
	}

	#region OBSERVER

	public void AñadirGameSparksObservador(IGameSparksObservador observador)
	{
		if (observador != null)
			observadores.Add(observador);
	}

	public void EliminarGameSparksObservador(IGameSparksObservador observador)
	{
		// List.Remove drops only the first matching registration and does nothing when the
		// observer is absent.
		observadores.Remove(observador);
	}

	/// <summary>
	/// estado: 0 loading, 1 loaded, 2 error, 3 and 4 the new-box notice (see MensajesFinalizadosGameSparks).
	/// </summary>
	public void ActualizarGameSparksObservadores(int estado)
	{
		// The loop runs over a copy of the list, so an observer can register or remove itself
		// inside its callback without breaking the foreach; that change takes effect from the next
		// broadcast.
		foreach (IGameSparksObservador observador in observadores.ToList())
		{
			observador.ActualizarGameSparksObservador(estado);
		}
	}

	public void LimpiarObservadores()
	{
		// This drops every registration at once, so screens must register again to hear about
		// later errors.
		observadores.Clear();
	}

	#endregion

	#region ENVIO

	/// <summary>
	/// Sends the request and waits until its answer arrives; on error tells the observers 2.
	/// </summary>
	private IEnumerator Enviar(LogEventRequest peticion, Action<GSData> respuestaCorrecta = null)
	{
		// completado is set only inside the response callback. The loop below checks it once per
		// frame, so the coroutine ends in the first frame after the answer, whether or not the
		// answer had errors.
		bool completado = false;

		peticion.Send((response) =>
		{
			if (!response.HasErrors)
			{
				// Save-only events pass no callback, and their ScriptData is ignored.
				if (respuestaCorrecta != null)
					respuestaCorrecta(response.ScriptData);
			}
			else
			{
				Debug.Log("Error GameSparks...");
				// completado is still set after this, so the waiting coroutine resumes as normal.
				// The caller cannot tell failure from success through the coroutine; it learns of
				// failure only through the observers.
				ActualizarGameSparksObservadores((int)EstadoConexion.Error);
			}

			completado = true;
		});

		while (!completado)
		{
			yield return null;
		}
	}

	/// <summary>
	/// The overloads differ only in their attributes: none, one int, two ints, or an int id plus
	/// one string attribute carrying json.
	/// </summary>
	private IEnumerator Evento(string clave)
	{
		return Enviar(new LogEventRequest().SetEventKey(clave));
	}

	private IEnumerator Evento(string clave, string atributo, int valor)
	{
		return Enviar(new LogEventRequest().SetEventKey(clave).SetEventAttribute(atributo, valor));
	}

	private IEnumerator Evento(string clave, string atributo1, int valor1, string atributo2, int valor2)
	{
		return Enviar(new LogEventRequest().SetEventKey(clave).SetEventAttribute(atributo1, valor1).SetEventAttribute(atributo2, valor2));
	}

	/// <summary>
	/// The id always goes under the fixed attribute name "ID". For example, GuardarLuchador(json,
	/// 7, mono) sends GUARDAR_LUCHADOR with ID 7 and LUCHADOR json.
	/// </summary>
	private IEnumerator Evento(string clave, int id, string atributo, string json)
	{
		return Enviar(new LogEventRequest().SetEventKey(clave).SetEventAttribute("ID", id).SetEventAttribute(atributo, json));
	}

	#endregion

	#region DATOS Y TIEMPO

	/// <summary>
	/// Downloads the signed-in player's document; GetDatosJugador then returns its parts.
	/// </summary>
	public IEnumerator CargarDatosJugador(MonoBehaviour mono)
	{
		// Only a successful answer replaces datosJugador. After an error the earlier document
		// stays in place, or null if nothing has loaded yet.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("CARGAR_DATOS"), datos => datosJugador = datos));
	}

	/// <summary>
	/// parte: "jugador", "luchadores", "refugio", "tiempos" or "monedas"; null when the player has none yet.
	/// </summary>
	public GSData GetDatosJugador(string parte)
	{
		// Until CargarDatosJugador has succeeded once, this returns null for every parte.
		return datosJugador == null ? null : datosJugador.GetGSData(parte);
	}

	public IEnumerator GetTiempoGameSparks(MonoBehaviour mono)
	{
		// The server's "tiempo" is read as DateTime ticks and marked UTC; a missing value gives 0
		// ticks, which is DateTime.MinValue. After an error tiempoActual keeps its earlier value,
		// which at first is the device time set in the constructor.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("GET_TIEMPO"),
			datos => tiempoActual = new DateTime(datos.GetLong("tiempo") ?? 0, DateTimeKind.Utc)));
	}

	/// <summary>
	/// This sends no request and returns the cached value; run GetTiempoGameSparks first to refresh
	/// it.
	/// </summary>
	public DateTime GetTiempoActual()
	{
		return tiempoActual;
	}

	#endregion

	#region JUGADOR

	/// <summary>
	/// Each method in this region sends one event whose attributes carry the given ints unchanged.
	/// No range or sign check is made here; for example, ActualizarDinero(-5) sends DINERO -5.
	/// </summary>
	public IEnumerator ActualizarAvatarMultiplayer(int avatar, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_AVATAR", "AVATAR", avatar));
	}

	public IEnumerator AñadirAvatarListaMultiplayer(int idAvatar, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_AVATAR", "AVATAR", idAvatar));
	}

	public IEnumerator ActualizarPuntosMultiplayer(int puntos, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_PUNTOS", "PUNTOS", puntos));
	}

	public IEnumerator ActualizarPoderMultiplayer(int poder, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_PODER", "PODER", poder));
	}

	public IEnumerator ActualizarLigaMultiplayer(int liga, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_LIGA", "LIGA", liga));
	}

	public IEnumerator ActualizarNivelMultiplayer(int nivel, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_NIVEL", "NIVEL", nivel));
	}

	/// <summary>
	/// posicion is 1 to 3.
	/// </summary>
	public IEnumerator ActualizarLuchadorMultiplayer(int posicion, int id, MonoBehaviour mono)
	{
		// The slot and the fighter id travel as two separate int attributes, POSICION and ID.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_LUCHADOR_TRONO", "POSICION", posicion, "ID", id));
	}

	public IEnumerator ActualizarPartidaMultiplayer(int indicePartida, int valorPartida, MonoBehaviour mono)
	{
		// INDICE and VALOR are sent exactly as given, and nothing here checks the index against
		// the number of slots.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_PARTIDA", "INDICE", indicePartida, "VALOR", valorPartida));
	}

	/// <summary>
	/// Every match slot back to -1 and the points to 0.
	/// </summary>
	public IEnumerator ReiniciarCombatesMultiplayer(MonoBehaviour mono)
	{
		// This uses the overload without attributes, so the event key alone tells the server what
		// to reset.
		yield return mono.StartCoroutine(Evento("REINICIAR_COMBATES"));
	}

	public IEnumerator ActualizarCajaMultiplayer(int indice, int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_CAJA", "INDICE", indice, "ID", idRecompensa));
	}

	public IEnumerator ActualizarAvisoCajaMultiplayer(int valor, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_AVISO_CAJA", "VALOR", valor));
	}

	public IEnumerator ActualizarAbriendoCajaMultiplayer(int valor, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_ABRIENDO_CAJA", "VALOR", valor));
	}

	public IEnumerator ActualizarDinero(int dinero, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_DINERO", "DINERO", dinero));
	}

	public IEnumerator ActualizarDientes(int dientes, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_DIENTES", "DIENTES", dientes));
	}

	#endregion

	#region LUCHADORES

	public IEnumerator GuardarLuchador(string jsonLuchador, int id, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("GUARDAR_LUCHADOR", id, "LUCHADOR", jsonLuchador));
	}

	public IEnumerator ActualizarLuchador(string jsonLuchador, int id, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_LUCHADOR", id, "LUCHADOR", jsonLuchador));
	}

	public IEnumerator BorrarLuchador(int id, MonoBehaviour mono)
	{
		// Deleting needs only the id, so this uses the ("ID", int) overload rather than the json
		// one.
		yield return mono.StartCoroutine(Evento("BORRAR_LUCHADOR", "ID", id));
	}

	public IEnumerator AgregarObjeto(int idJson, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_OBJETO", "ID", idJson));
	}

	public IEnumerator EliminarObjeto(int idJson, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ELIMINAR_OBJETO", "ID", idJson));
	}

	public IEnumerator AgregarMovimiento(int id, int naturaleza, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_MOVIMIENTO", "ID", id, "NATURALEZA", naturaleza));
	}

	public IEnumerator EliminarMovimiento(int id, int naturaleza, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ELIMINAR_MOVIMIENTO", "ID", id, "NATURALEZA", naturaleza));
	}

	#endregion

	#region REFUGIO

	public IEnumerator SalaNuevaConstrucciones(int posicion, string jsonSala, MonoBehaviour mono)
	{
		// The request is built inline because POSICION is an int and SALA is a string. No Evento
		// overload takes that shape, since the json overload fixes the int attribute's name to
		// "ID".
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("SALA_NUEVA")
			.SetEventAttribute("POSICION", posicion).SetEventAttribute("SALA", jsonSala)));
	}

	public IEnumerator ActualizarEstaSiendoConstruidaConstrucciones(int posicion, int valor, MonoBehaviour mono)
	{
		// valor is an int, so a caller passes an EstaSiendoConstruida value as a cast; Verdadero
		// becomes 1.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_CONSTRUIDA_SALA", "POSICION", posicion, "VALOR", valor));
	}

	public IEnumerator ActualizarEstaSiendoMejoradaConstrucciones(int posicion, int valor, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_MEJORADA_SALA", "POSICION", posicion, "VALOR", valor));
	}

	public IEnumerator ActualizarNivelConstrucciones(int posicion, int nivel, MonoBehaviour mono)
	{
		// The level goes under VALOR here, unlike ActualizarNivelMultiplayer, which uses NIVEL.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_NIVEL_SALA", "POSICION", posicion, "VALOR", nivel));
	}

	public IEnumerator ActualizarNumeroPersonasConstrucciones(int posicion, int numeroPersonas, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_PERSONAS_SALA", "POSICION", posicion, "VALOR", numeroPersonas));
	}

	public IEnumerator AñadirRecompensaConstrucciones(int posicion, int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_RECOMPENSA_SALA", "POSICION", posicion, "ID", idRecompensa));
	}

	public IEnumerator BorrarRecompensaConstrucciones(int posicion, int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_RECOMPENSA_SALA", "POSICION", posicion, "ID", idRecompensa));
	}

	public IEnumerator ActualizarIdRecompensaConstrucciones(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_ID_RECOMPENSA", "ID", idRecompensa));
	}

	public IEnumerator ActualizarObrerosConstrucciones(int obreros, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_OBREROS", "OBREROS", obreros));
	}

	/// <summary>
	/// Saves the whole shelter, the json RefugioManager.CrearRefugio returns.
	/// </summary>
	public IEnumerator GuardarRefugio(string jsonRefugio, MonoBehaviour mono)
	{
		// The whole shelter travels as a single string attribute, which no Evento overload offers,
		// so the request is built here.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("GUARDAR_REFUGIO").SetEventAttribute("REFUGIO", jsonRefugio)));
	}

	#endregion

	#region TIEMPOS

	public IEnumerator AgregarConstruccionTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		// The json overload puts idRecompensa under ID, so the matching Borrar call has to send
		// that same id to remove this timer.
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_CONSTRUCCION", idRecompensa, "JSON", json));
	}

	public IEnumerator BorrarConstruccionTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_CONSTRUCCION", "ID", idRecompensa));
	}

	public IEnumerator AgregarMejoraTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_MEJORA", idRecompensa, "JSON", json));
	}

	public IEnumerator BorrarMejoraTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_MEJORA", "ID", idRecompensa));
	}

	public IEnumerator AgregarEntrenamientoTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_ENTRENAMIENTO", idRecompensa, "JSON", json));
	}

	public IEnumerator ActualizarTiempoFinalEntrenamientoTiempo(int idRecompensa, long tiempoFinalTicks, MonoBehaviour mono)
	{
		// TIEMPO is a long because tick counts exceed int range. No Evento overload takes a long,
		// so the request is built inline. The same applies to the nursery version below.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("ACTUALIZAR_TIEMPO_FINAL_ENTRENAMIENTO")
			.SetEventAttribute("ID", idRecompensa).SetEventAttribute("TIEMPO", tiempoFinalTicks)));
	}

	public IEnumerator BorrarEntrenamientoTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_ENTRENAMIENTO", "ID", idRecompensa));
	}

	public IEnumerator AgregarEnfermeriaTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_ENFERMERIA", idRecompensa, "JSON", json));
	}

	public IEnumerator ActualizarEnfermeriaTiempoFinal(int idRecompensa, long tiempoFinalTicks, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("ACTUALIZAR_TIEMPO_FINAL_ENFERMERIA")
			.SetEventAttribute("ID", idRecompensa).SetEventAttribute("TIEMPO", tiempoFinalTicks)));
	}

	public IEnumerator BorrarEnfermeriaTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_ENFERMERIA", "ID", idRecompensa));
	}

	public IEnumerator AgregarFusionTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_FUSION", idRecompensa, "JSON", json));
	}

	public IEnumerator ActualizarFusionTiempo(int idRecompensa, int fusionTerminada, MonoBehaviour mono)
	{
		// fusionTerminada goes as the int VALOR alongside the reward's ID.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_FUSION_TERMINADA", "ID", idRecompensa, "VALOR", fusionTerminada));
	}

	public IEnumerator BorrarFusionTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_FUSION", "ID", idRecompensa));
	}

	public IEnumerator AgregarCajaTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_CAJA", idRecompensa, "JSON", json));
	}

	public IEnumerator ActualizarCajaTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		// This sends the full json again under the same ID rather than a partial change.
		yield return mono.StartCoroutine(Evento("ACTUALIZAR_TIEMPO_CAJA", idRecompensa, "JSON", json));
	}

	public IEnumerator BorrarCajaTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_CAJA", "ID", idRecompensa));
	}

	public IEnumerator AgregarVideoTiempo(int idRecompensa, string json, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("AGREGAR_TIEMPO_VIDEO", idRecompensa, "JSON", json));
	}

	public IEnumerator BorrarVideoTiempo(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_TIEMPO_VIDEO", "ID", idRecompensa));
	}

	#endregion

	#region NOTIFICACIONES Y ENCUESTA

	/// <summary>
	/// The server keeps the notification to be sent in segundos; BorrarNotificacion cancels it.
	/// </summary>
	public IEnumerator CrearNotificacion(string tipoNotificacion, int idRecompensa, double segundos, MonoBehaviour mono)
	{
		// The cast drops the fraction of a second, so 90.9 seconds is sent as 90. The
		// notification's type, reward id and delay go in one request.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("CREAR_NOTIFICACION")
			.SetEventAttribute("TIPO", tipoNotificacion).SetEventAttribute("ID", idRecompensa)
			.SetEventAttribute("SEGUNDOS", (long)segundos)));
	}

	public IEnumerator BorrarNotificacion(int idRecompensa, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("BORRAR_NOTIFICACION", "ID", idRecompensa));
	}

	public IEnumerator ContestarEncuesta(int respuesta, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(Evento("CONTESTAR_ENCUESTA", "RESPUESTA", respuesta));
	}

	#endregion

	#region LIGAS

	public IEnumerator GetLigas(MonoBehaviour mono)
	{
		// The answer's "liga" replaces the player's league, and then the server time is refreshed
		// for the countdown.
		yield return mono.StartCoroutine(EnviarLiga(new LogEventRequest().SetEventKey("GET_LIGAS"), mono));
	}

	/// <summary>
	/// The creator joins the new league; its id is the code others join with.
	/// </summary>
	public IEnumerator CrearLiga(string nombreLiga, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(EnviarLiga(new LogEventRequest().SetEventKey("CREAR_LIGA").SetEventAttribute("NOMBRE", nombreLiga), mono));
	}

	/// <summary>
	/// An unknown code leaves the player without a league (LigaUsuario null).
	/// </summary>
	public IEnumerator UnirseLiga(string idLiga, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(EnviarLiga(new LogEventRequest().SetEventKey("UNIRSE_LIGA").SetEventAttribute("ID", idLiga), mono));
	}

	/// <summary>
	/// A request answered with the player's league, then the server time, which the league's
	/// countdown (ControladorSalaLigas.GetTiempoRestanteLiga) reads.
	/// </summary>
	private IEnumerator EnviarLiga(LogEventRequest peticion, MonoBehaviour mono)
	{
		// The league is stored first and the time fetched second, each fully awaited. If the
		// league request fails, GuardarLigaUsuario is not called, but the time request still runs.
		yield return mono.StartCoroutine(Enviar(peticion, GuardarLigaUsuario));
		yield return mono.StartCoroutine(GetTiempoGameSparks(mono));
	}

	public IEnumerator SalirLiga(MonoBehaviour mono)
	{
		// The league is cleared locally only when the server answers without errors.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("SALIR_LIGA"),
			datos => JugadorManager.GetInstancia().SetLigaUsuario(null)));
	}

	/// <summary>
	/// The player beat that participant of the league.
	/// </summary>
	public IEnumerator VictoriaPeleaLiga(string idRivalLiga, MonoBehaviour mono)
	{
		// No callback is passed, so the local LigaUsuario stays as it was until a later league
		// request reloads it.
		yield return mono.StartCoroutine(Enviar(new LogEventRequest().SetEventKey("VICTORIA_LIGA")
			.SetEventAttribute("ID", idRivalLiga)));
	}

	/// <summary>
	/// Fills JugadorManager's LigaUsuario from the server's "liga" (null when the player has none).
	/// </summary>
	private void GuardarLigaUsuario(GSData datos)
	{
		// An answer without "liga" clears the player's league instead of keeping the old one.
		GSData liga = datos.GetGSData("liga");

		if (liga == null)
		{
			JugadorManager.GetInstancia().SetLigaUsuario(null);
			return;
		}

		List<GSData> participantes = liga.GetGSDataList("participantes");
		// victorias is computed once and used both for the constructor and for the reward results.
		// A participant with no "victorias" counts as 0, so values 3, missing and 5 give [3, 0,
		// 5].
		List<int> victorias = participantes.Select(x => x.GetInt("victorias") ?? 0).ToList();

		// Every per-participant list comes from the same participantes order, so index k refers to
		// the same participant in each. Missing values default as follows: fecha and indice to 0,
		// resultado to 1.
		LigaUsuario ligaUsuario = new LigaUsuario(
			liga.GetString("_id"),
			liga.GetString("nombre"),
			liga.GetLong("fecha") ?? 0,
			participantes.Select(x => x.GetString("id")).ToList(),
			participantes.Select(x => x.GetString("nombre")).ToList(),
			participantes.Select(x => x.GetInt("resultado") ?? 1).ToList(),
			victorias,
			liga.GetString("miID"),
			liga.GetInt("indice") ?? 0);

		// La liga ha terminado: la recompensa se reparte según las victorias finales
		if (liga.GetInt("hayRecompensa") == 1)
		{
			// A missing hayRecompensa makes the nullable comparison false, so no reward state is
			// set.
			ligaUsuario.SetHayRecompensa(1);
			ligaUsuario.SetResultadosRecompensas(victorias);
		}

		// The league is stored only after it is fully built, including its reward state.
		JugadorManager.GetInstancia().SetLigaUsuario(ligaUsuario);
	}

	#endregion
}
