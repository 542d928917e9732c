/*
 * Holds the player's profile as one lazily created shared instance: name, avatars, points, league,
 * a three-fighter throne team, ten match slots, four box slots and tutorial progress. Most setters
 * are coroutines that change the local field and then wait on a matching GameSparks call started
 * on the caller's MonoBehaviour. Profile data arrives through either SetDatosIniciales or
 * CargarDatos. Both end by loading league thresholds, multiplayer names and tutorial dialogues
 * from Resources JSON, which the league, name and dialogue getters depend on. Box rewards are
 * rolled with UnityEngine.Random, and observers hear of changes only when ActualizarObservador is
 * called. The file also defines LigaUsuario, which ranks participants by wins, and Estadistica, a
 * stat whose cap grows by a tenth per level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class JugadorManager : IJugadorSujeto
{
	#region VARIABLES ESTATICAS

	/// <summary>
	/// Set on the first GetInstancia call; the constructor is private, so this is the only
	/// instance.
	/// </summary>
	private static JugadorManager instancia;

	/// <summary>
	/// Avatar ids drawn by GetAvatarPremio run 0 to 54, because the int Random.Range upper bound is
	/// exclusive.
	/// </summary>
	private const int NumeroDeAvatares = 55;

	/// <summary>
	/// Resources paths are given without a file extension, as Resources.Load expects.
	/// </summary>
	private const string PathDatos = "JSON/Ligas";

	private const string PathNombresMultijugador = "JSON/NombresMultijugador";

	private const string PathDialogosTutorial = "JSON/TutorialDialogos";

	#endregion

	#region VARIABLES

	private readonly LuchadoresManager modeloLuchadores;

	private readonly GameSparksManager modeloGameSparks;

	private readonly RefugioManager modeloRefugio;

	private readonly List<IJugadorObservador> observadores;

	private string nombre;
	private int avatar;
	private List<int> listaAvatares;
	private int puntos;
	/// <summary>
	/// A lower number is a higher league: AscenderLiga subtracts one and DescenderLiga adds one. It
	/// starts at 10 and is the key into infoLigas.
	/// </summary>
	private int liga;
	private int[] equipoTrono;
	/// <summary>
	/// Ten match slots that hold -1 before being set and after ReiniciarPartidas.
	/// </summary>
	private int[] partidas;
	/// <summary>
	/// Four box slots holding a reward id, or -1 when empty; EliminarCaja reads the old id from
	/// here before clearing it.
	/// </summary>
	private int[] cajas;
	private int cajaNuevaAviso;
	private int abriendoCaja;
	private int sonido;
	private int consejosSalas;

	/// <summary>
	/// Replaced wholesale by the JSON load; it is empty until then, so the ascent and descent
	/// getters throw KeyNotFoundException before loading.
	/// </summary>
	private Dictionary<int, InfoLigas> infoLigas;

	private string[] infoNombresMulti;

	/// <summary>
	/// Avatar ids that GetAvatarPremio never returns.
	/// </summary>
	private readonly List<int> AvataresExclusivos = new List<int> {51, 52, 53};

	private int esTutorial;
	private int pasoTutorial;

	/// <summary>
	/// Index into dialogosTutorial, persisted only through GuardarPasoDialogoTutorial.
	/// </summary>
	private int pasoDialogoTutorial;
	private string[] dialogosTutorial;

	private LigaUsuario ligaUsuario;

	#endregion

	#region CONSTRUCTOR

	/// <summary>
	/// These defaults hold until SetDatosIniciales or CargarDatos overwrite them. The other
	/// managers are fetched once here and kept for the instance's lifetime.
	/// </summary>
	private JugadorManager()
	{
		nombre = string.Empty;
		avatar = 0;
		listaAvatares = new List<int>();
		puntos = 0;
		liga = 10;
		equipoTrono = new int[3];
		partidas = new[] {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
		cajas = new[] {-1, -1, -1, -1};
		cajaNuevaAviso = 0;
		abriendoCaja = 0;
		sonido = 1;
		infoLigas = new Dictionary<int, InfoLigas>();

		esTutorial = 0;
		pasoTutorial = 0;

		modeloLuchadores = LuchadoresManager.GetInstancia();
		modeloGameSparks = GameSparksManager.GetInstancia();
		modeloRefugio = RefugioManager.GetInstancia();

		observadores = new List<IJugadorObservador>();
	}

	#endregion

	#region METODOS PUBLICOS

	/// <summary>
	/// Lazy creation with no locking; the first caller creates the instance.
	/// </summary>
	public static JugadorManager GetInstancia()
	{
		if (instancia == null)
		{
			instancia = new JugadorManager();
		}

		return instancia;
	}

	public void SetNombre(string name)
	{
		nombre = name;
	}

	public string GetNombre()
	{
		return nombre;
	}

	/// <summary>
	/// Because this is an iterator, nothing here runs, not even the field assignment, until the
	/// returned IEnumerator is advanced by StartCoroutine or yield return. The same holds for every
	/// coroutine setter below.
	/// </summary>
	public IEnumerator SetAvatar(int avatar, MonoBehaviour mono)
	{
		this.avatar = avatar;

		//Actualiza el avatar en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarAvatarMultiplayer(avatar, mono));
	}

	public int GetAvatar()
	{
		return avatar;
	}

	public List<int> GetListaAvatares()
	{
		return listaAvatares;
	}

	/// <summary>
	/// The id is added locally without checking for duplicates, since List.Add keeps repeated
	/// values.
	/// </summary>
	public IEnumerator AgregarAvatar(int idAvatar, MonoBehaviour mono)
	{
		listaAvatares.Add(idAvatar);

		//Añade el nuevo avatar a la lista en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.AñadirAvatarListaMultiplayer(idAvatar, mono));
	}

	public bool TieneUsuarioAvatar(int avatar)
	{
		return listaAvatares.Contains(avatar) ? true : false;
	}

	public int GetNivelRefugio()
	{
		return modeloRefugio.GetNivelRefugio();
	}

	public IEnumerator SetPuntos(int puntos, MonoBehaviour mono)
	{
		this.puntos = puntos;

		//Actualiza los puntos en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarPuntosMultiplayer(puntos, mono));
	}

	public int GetPuntos()
	{
		return puntos;
	}

	/// <summary>
	/// Reads the threshold for the current league from the Ligas JSON; infoLigas must be loaded and
	/// must contain the key liga.
	/// </summary>
	public int GetPuntosAscensoLiga()
	{
		return infoLigas[liga].Ascenso;
	}

	public int GetPuntosDescensoLiga()
	{
		return infoLigas[liga].Descenso;
	}

	/// <summary>
	/// Averages the throne team's power and maps the average onto a rank from 1 to 20 using
	/// descending thresholds.
	/// </summary>
	public int GetPoderUsuario()
	{
		//Calcula el poder del equipo del trono
		var poderEquipo = 0;

		foreach (var idLuchador in equipoTrono)
		{
			var luchadorAux = modeloLuchadores.GetLuchadorID(idLuchador);

			poderEquipo += luchadorAux.GetPoderLuchador();
		}

		// Integer division truncates: powers 100, 101 and 102 sum to 303, giving 101.
		poderEquipo /= 3;
		Debug.Log("Poder Usuario: " + poderEquipo);

		//Comprueba a que poder corresponde para calcular la liga
		List<int> listaDePoderes = new List<int>();

		var poder = 555;

		listaDePoderes.Add(poder);

		poder = 522;

		listaDePoderes.Add(poder);

		poder = 493;

		listaDePoderes.Add(poder);

		poder = 464;

		listaDePoderes.Add(poder);

		poder = 435;

		listaDePoderes.Add(poder);

		poder = 406;

		listaDePoderes.Add(poder);

		poder = 377;

		listaDePoderes.Add(poder);

		poder = 348;

		listaDePoderes.Add(poder);

		poder = 319;

		listaDePoderes.Add(poder);

		poder = 290;

		listaDePoderes.Add(poder);

		poder = 261;

		listaDePoderes.Add(poder);

		poder = 232;

		listaDePoderes.Add(poder);

		poder = 203;

		listaDePoderes.Add(poder);

		poder = 174;

		listaDePoderes.Add(poder);

		poder = 145;

		listaDePoderes.Add(poder);

		poder = 116;

		listaDePoderes.Add(poder);

		poder = 87;

		listaDePoderes.Add(poder);

		poder = 58;

		listaDePoderes.Add(poder);

		poder = 30;

		listaDePoderes.Add(poder);
		// Returns 20 - i for the first threshold the average strictly exceeds. An average of 560
		// beats 555 and gives 20; 500 first beats 493 at i = 2 and gives 18; exactly 555 beats
		// only 522 and gives 19. An average of 30 or less falls through to 1.
		for (int i = 0; i < 19; i++)
		{
			if (poderEquipo > listaDePoderes[i])
				return 20 - i;
		}

		return 1;
	}

	public IEnumerator SetPoderUsuario(MonoBehaviour mono)
	{
		//Actualiza el poder del usuario en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarPoderMultiplayer(GetPoderUsuario(), mono));
	}

	public IEnumerator AscenderLiga(MonoBehaviour mono)
	{
		liga -= 1;

		//Actualiza la liga en Gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarLigaMultiplayer(liga, mono));
	}

	public IEnumerator DescenderLiga(MonoBehaviour mono)
	{
		liga += 1;

		//Actualiza la liga en Gamesparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarLigaMultiplayer(liga, mono));
	}


	public int GetLiga()
	{
		return liga;
	}

	/// <summary>
	/// posicion is 0-based locally but sent 1-based, so slot 0 reaches the server as fighter 1.
	/// </summary>
	public IEnumerator CambiarLuchadorTrono(int posicion, int id, MonoBehaviour mono)
	{
		equipoTrono[posicion] = id;

		//Actualiza el luchador de la posicion del SUA en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarLuchadorMultiplayer(posicion + 1, id, mono));
	}

	public int[] GetEquipoTrono()
	{
		return equipoTrono;
	}

	/// <summary>
	/// indicePartida must fall in 0..9 for the default array; an index outside that range throws
	/// IndexOutOfRangeException before anything is sent.
	/// </summary>
	public IEnumerator SetPartida(int indicePartida, int valorPartida, MonoBehaviour mono)
	{
		partidas[indicePartida] = valorPartida;

		//Actualiza la partida en GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarPartidaMultiplayer(indicePartida, valorPartida, mono));
	}

	public int[] GetPartidas()
	{
		return partidas;
	}

	/// <summary>
	/// Clears the ten slots and puntos locally and then waits on the server reset; puntos is not
	/// sent through ActualizarPuntosMultiplayer here.
	/// </summary>
	public IEnumerator ReiniciarPartidas(MonoBehaviour mono)
	{
		partidas = new[] {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
		puntos = 0;
		yield return mono.StartCoroutine(modeloGameSparks.ReiniciarCombatesMultiplayer(mono));
	}

	public int[] GetCajasActuales()
	{
		return cajas;
	}

	/// <summary>
	/// Runs in order: local slot, then server slot, then the new-box flag set to 1 through
	/// SetCajaNuevaAviso, which sends its own update. Each step waits for the one before it.
	/// </summary>
	public IEnumerator AñadirCaja(int indice, int idRecompensa, MonoBehaviour mono)
	{
		//AÑADE la recompensa a las posibles de la sala de cajas
		cajas[indice] = idRecompensa;

		//Envía la caja a GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarCajaMultiplayer(indice, idRecompensa, mono));

		//ACTIVA ELAVISO de caja nueva
		yield return mono.StartCoroutine(SetCajaNuevaAviso(1, mono));
	}

	public int GetCajaNuevaAviso()
	{
		return cajaNuevaAviso;
	}

	public IEnumerator SetCajaNuevaAviso(int value, MonoBehaviour mono)
	{
		cajaNuevaAviso = value;

		//Envía el aviso a GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarAvisoCajaMultiplayer(value, mono));
	}

	public int GetAbriendoCaja()
	{
		return abriendoCaja;
	}

	public IEnumerator SetAbriendoCaja(int value, MonoBehaviour mono)
	{
		abriendoCaja = value;

		//Envía el aviso a GameSparks
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarAbriendoCajaMultiplayer(value, mono));
	}

	public IEnumerator EliminarCaja(int indice, MonoBehaviour mono)
	{
		//ELIMINA la recompensa de las posibles de la sala de cajas
		yield return mono.StartCoroutine(modeloGameSparks.ActualizarCajaMultiplayer(indice, -1, mono));

		//ELIMINAR el tiempo de la caja anterior
		yield return mono.StartCoroutine(modeloGameSparks.BorrarCajaTiempo(cajas[indice], mono));

		//ELIMINA el estado de la caja
		cajas[indice] = -1;
	}

	public PremioCaja GetPremioCaja()
	{
		// Draws 1..100. The buckets are 1-5 fighter (5%), 6-25 object (20%), 26-45 move (20%),
		// 46-90 money (45%) and 91-100 avatar (10%).
		var numero = Random.Range(1, 101);

		if (numero <= 5)
			return PremioCaja.Luchador;

		if (numero > 5 && numero <= 25)
			return PremioCaja.Objeto;

		if (numero > 25 && numero <= 45)
			return PremioCaja.Movimiento;

		if (numero > 45 && numero <= 90)
			return PremioCaja.Dinero;

		return PremioCaja.Avatar;
	}

	public Luchador GetPremioLuchador(int calidadCaja)
	{
		//Crea el luchador
		var numeroColor = Random.Range(1, 5);

		var idLuchador = 0;

		switch (numeroColor)
		{
			case 1:
				idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Azul);
				break;
			case 2:
				idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Rojo);
				break;
			case 3:
				idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Verde);
				break;
			case 4:
				idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Amarillo);
				break;
		}

		return modeloLuchadores.GetLuchadorID(idLuchador);
	}

	public Objeto GetPremioObjeto(int calidadCaja)
	{
		List<Objeto> listaObjetos = modeloLuchadores.GetObjetos();

		List<Objeto> listaObjetosActual = new List<Objeto>();

		Objeto objetoPremio = null;
		int numero;

		// Quality 0, 1 and 2 select object levels 1-3, 4-7 and 8-10; any other value returns null.
		// The selected band must not be empty, because Random.Range(0, 0) returns 0 and indexing
		// an empty list throws ArgumentOutOfRangeException.
		switch (calidadCaja)
		{
			case 0:
				//Filtra los de nivel 1 a 3
				listaObjetosActual =
					listaObjetos.FindAll(x => x.GetNivel() >= 1 && x.GetNivel() <= 3);

				numero = Random.Range(0, listaObjetosActual.Count);

				objetoPremio = listaObjetosActual[numero];

				break;

			case 1:

				//Filtra los de nivel 4 a 7
				listaObjetosActual =
					listaObjetos.FindAll(x => x.GetNivel() >= 4 && x.GetNivel() <= 7);

				numero = Random.Range(0, listaObjetosActual.Count);

				objetoPremio = listaObjetosActual[numero];

				break;

			case 2:

				//Filtra los de nivel 8 a 10
				listaObjetosActual =
					listaObjetos.FindAll(x => x.GetNivel() >= 8 && x.GetNivel() <= 10);
				
				numero = Random.Range(0, listaObjetosActual.Count);

				objetoPremio = listaObjetosActual[numero];

				break;
		}

		return objetoPremio;
	}

	public Movimiento GetMovimientoPremio(int calidadCaja)
	{
		//Crea el movimiento
		var numero = Random.Range(0, 5);
		List<Movimiento> listaMovimientos = new List<Movimiento>();

		switch (numero)
		{
			case 0:
				listaMovimientos = modeloLuchadores.GetMovimientosGris();
				break;
			case 1:
				listaMovimientos = modeloLuchadores.GetMovimientosAzul();
				break;
			case 2:
				listaMovimientos = modeloLuchadores.GetMovimientosRojo();
				break;
			case 3:
				listaMovimientos = modeloLuchadores.GetMovimientosVerde();
				break;
			case 4:
				listaMovimientos = modeloLuchadores.GetMovimientosAmarillo();
				break;
		}

		List<Movimiento> movimientosFiltrados = new List<Movimiento>();

		Movimiento movimientoPremio = null;

		// Uses the same level bands, empty-band rule and null result for other qualities as
		// GetPremioObjeto.
		switch (calidadCaja)
		{
			case 0:

				//Filtra los de nivel 1 a 3
				movimientosFiltrados =
					listaMovimientos.FindAll(x => x.GetNivel() >= 1 && x.GetNivel() <= 3);

				numero = Random.Range(0, movimientosFiltrados.Count);

				movimientoPremio = movimientosFiltrados[numero];

				break;
			case 1:

				//Filtra los de nivel 4 a 7
				movimientosFiltrados =
					listaMovimientos.FindAll(x => x.GetNivel() >= 4 && x.GetNivel() <= 7);

				numero = Random.Range(0, movimientosFiltrados.Count);

				movimientoPremio = movimientosFiltrados[numero];

				break;
			case 2:

				//Filtra los de nivel 8 a 10
				movimientosFiltrados =
					listaMovimientos.FindAll(x => x.GetNivel() >= 8 && x.GetNivel() <= 10);

				numero = Random.Range(0, movimientosFiltrados.Count);

				movimientoPremio = movimientosFiltrados[numero];

				break;
		}

		return movimientoPremio;
	}

	public int GetDineroPremio(int calidadCaja)
	{
		var dineroPremio = 0;

		// The upper bounds are exclusive: quality 0 yields 600..999, quality 1 yields 4000..5999
		// and quality 2 yields 10000..11999. Any other quality gives 0.
		switch (calidadCaja)
		{
			case 0:
				dineroPremio = Random.Range(600, 1000);
				break;
			case 1:
				dineroPremio = Random.Range(4000, 6000);
				break;
			case 2:
				dineroPremio = Random.Range(10000, 12000);
				break;
		}


		return dineroPremio;
	}

	public int GetAvatarPremio(int calidadCaja)
	{
		var avatarPremio = Random.Range(0, NumeroDeAvatares);

		// Redraws while the id is exclusive. Each draw succeeds with a chance of 52/55, so the
		// loop ends quickly.
		while (AvataresExclusivos.Any(x => x == avatarPremio))
		{
			avatarPremio = Random.Range(0, NumeroDeAvatares);
		}

		return avatarPremio;
	}

	public int GetSonido()
	{
		return sonido;
	}

	public void SetSonido(int sonido)
	{
		this.sonido = sonido;
		// Persisted under "Sonido"; CargarDatos reads it back with a default of 1.
		PlayerPrefs.SetInt("Sonido", sonido);
	}

	public int GetConsejosSalas()
	{
		return consejosSalas;
	}

	public void SetConsejosSalas(int consejos)
	{
		consejosSalas = consejos;
		PlayerPrefs.SetInt("ConsejosSalas", consejos);
	}

	public void SetLigaUsuario(LigaUsuario ligaUsuario)
	{
		this.ligaUsuario = ligaUsuario;
	}

	public LigaUsuario GetLigaUsuario()
	{
		return ligaUsuario;
	}

	/// <summary>
	/// Only waits on the server request; ligaUsuario is not assigned in this method.
	/// </summary>
	public IEnumerator GetLigaUsuarioGameSparks(MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(modeloGameSparks.GetLigas(mono));
	}

	public IEnumerator CrearLigaGameSparks(string nombreLiga, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(modeloGameSparks.CrearLiga(nombreLiga, mono));
	}

	public IEnumerator UnirseLigaGameSparks(string idLiga, MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(modeloGameSparks.UnirseLiga(idLiga, mono));
	}

	public IEnumerator SalirseLigaGameSparks(MonoBehaviour mono)
	{
		yield return mono.StartCoroutine(modeloGameSparks.SalirLiga(mono));
	}

	/// <summary>
	/// Sets up a fresh profile. It stores the values, adds the chosen avatar to the owned list,
	/// sets sound and room tips to 1 in both the fields and PlayerPrefs, and then loads the JSON
	/// data.
	/// </summary>
	public void SetDatosIniciales(string nombre, int avatar, int puntos, int liga, int luchador1, int luchador2,
		int luchador3, int[] partidas)
	{
		this.nombre = nombre;
		this.avatar = avatar;
		listaAvatares.Add(this.avatar);
		this.puntos = puntos;
		this.liga = liga;
		equipoTrono[0] = luchador1;
		equipoTrono[1] = luchador2;
		equipoTrono[2] = luchador3;
		// The array is stored by reference, so later SetPartida writes also land in the caller's
		// array.
		this.partidas = partidas;
		sonido = 1;
		PlayerPrefs.SetInt("Sonido", sonido);
		consejosSalas = 1;
		PlayerPrefs.SetInt("ConsejosSalas", consejosSalas);
		CargarInfoLigasYNombres();
		CargarDialogosTutorial();
	}

	public string GetNombreMultijugadorAleatorio()
	{
		// Requires CargarInfoLigasYNombres to have run first; any index from 0 to Length - 1 can
		// be drawn.
		var numero = UnityEngine.Random.Range(0, infoNombresMulti.Length);

		return infoNombresMulti[numero];
	}

	private void CargarInfoLigasYNombres()
	{
		// Resources.Load returns null for a missing asset, and the ToString call would then throw
		// NullReferenceException. The keys in the league JSON must parse as ints.
		TextAsset mytxtData = Resources.Load<TextAsset>(PathDatos);

		infoLigas = JsonConvert.DeserializeObject<Dictionary<int, InfoLigas>>(
			mytxtData.ToString());

		TextAsset mytxtData2 = Resources.Load<TextAsset>(PathNombresMultijugador);

		infoNombresMulti = JsonConvert.DeserializeObject<string[]>(mytxtData2.ToString());
	}

	public void CargarDialogosTutorial()
	{
		TextAsset mytxtData = Resources.Load<TextAsset>(PathDialogosTutorial);

		dialogosTutorial = JsonConvert.DeserializeObject<string[]>(mytxtData.ToString());
	}

	public int GetPasoTutorialActual()
	{
		return pasoTutorial;
	}

	public void SiguientePasoTutorial()
	{
		// The counter has no upper bound and persists only through GuardarPasoTutorial.
		pasoTutorial++;
	}

	public void CargarPasoTutorial()
	{
		pasoTutorial = PlayerPrefs.GetInt("PasoTutorial", 0);
	}

	public void GuardarPasoTutorial()
	{
		PlayerPrefs.SetInt("PasoTutorial", pasoTutorial);
	}

	public int GetPasoDialogoTutorialActual()
	{
		return pasoDialogoTutorial;
	}

	public void SiguientePasoDialogoTutorial()
	{
		pasoDialogoTutorial++;
	}

	public void CargarPasoDialogoTutorial()
	{
		pasoDialogoTutorial = PlayerPrefs.GetInt("PasoDialogoTutorial", 0);
	}

	public void GuardarPasoDialogoTutorial()
	{
		PlayerPrefs.SetInt("PasoDialogoTutorial", pasoDialogoTutorial);
	}

	public string GetDialogoTutorial()
	{
		// pasoDialogoTutorial must index into dialogosTutorial, which is loaded by
		// CargarDialogosTutorial.
		return dialogosTutorial[pasoDialogoTutorial];
	}

	public int GetEsTutorial()
	{
		// Rereads PlayerPrefs on every call, so the field follows the last value saved under
		// "Tutorial", with a default of 0.
		esTutorial = PlayerPrefs.GetInt("Tutorial", 0);
		return esTutorial;
	}

	public void SetEsTutorial(int value)
	{
		esTutorial = value;
		PlayerPrefs.SetInt("Tutorial", value);
	}

	public void GuardarSalaTutorial(int value)
	{
		PlayerPrefs.SetInt("SalaTutorial", value);
	}

	public int CargarSalaTutorial()
	{
		var value = PlayerPrefs.GetInt("SalaTutorial", 0);

		return value;
	}

	#endregion

	#region OBSERVER

	public void AñadirObservador(IJugadorObservador observador)
	{
		// A null observer is ignored. The same observer can be added twice and is then notified
		// twice.
		if (observador != null)
			observadores.Add(observador);
	}

	public void EliminarObservador(IJugadorObservador observador)
	{
		// Remove drops only the first matching entry and quietly does nothing if the observer is
		// absent.
		if (observadores.Count > 0)
			observadores.Remove(observador);
	}

	public void ActualizarObservador()
	{
		// Callbacks must not add or remove observers, because changing the list during foreach
		// throws InvalidOperationException.
		foreach (IJugadorObservador observador in observadores)
		{
			observador.ActualizarJugadorObservador();
		}
	}

	public void LimpiarObservadores()
	{
		observadores.Clear();
	}

	#endregion

	/// <summary>
	/// Fills the profile from keys prefixed "rival"; integer keys that are missing become 0 through
	/// the ?? default(int) fallback. The JSON data is loaded even when data is null.
	/// </summary>
	public void CargarDatos(GSData data)
	{
		if (data != null)
		{
			nombre = data.GetString("rivalNOMBRE");
			avatar = data.GetInt("rivalAVATAR") ?? default(int);
			puntos = data.GetInt("rivalPUNTOS") ?? default(int);
			liga = data.GetInt("rivalLIGA") ?? default(int);
			equipoTrono[0] = data.GetInt("rivalLUCHADOR1") ?? default(int);
			equipoTrono[1] = data.GetInt("rivalLUCHADOR2") ?? default(int);
			equipoTrono[2] = data.GetInt("rivalLUCHADOR3") ?? default(int);
			// The list must hold at least ten entries, because the logging loop reads indices 0 to
			// 9.
			var partidasAux = data.GetIntList("rivalPARTIDAS");

			partidas = partidasAux.ToArray();

			for (var i = 0; i < 10; i++)
			{
				Debug.Log("Partida " + i + ": " + partidas[i]);
			}

			// Box slots are taken from the first four keys in the order BaseData enumerates them,
			// not by key name; fewer than four keys throws.
			List<string> cajasKeys = new List<string>(data.GetGSData("cajas").BaseData.Keys);

			for (var i = 0; i < 4; i++)
			{
				cajas[i] = data.GetGSData("cajas").GetInt(cajasKeys[i]) ?? default(int);

				Debug.Log("Caja " + i + ": " + cajas[i]);
			}

			cajaNuevaAviso = data.GetInt("avisoCaja") ?? default(int);
			Debug.Log("Caja aviso: " + cajaNuevaAviso);

			abriendoCaja = data.GetInt("abriendoCaja") ?? default(int);
			Debug.Log("Abriendo caja: " + abriendoCaja);

			// Avatar ids are the keys of the sub-object, parsed with int.Parse, so a non-numeric
			// key throws FormatException. When the sub-object is absent, the previous list is
			// kept.
			if (data.GetGSData("listaAvatares") != null)
			{
				listaAvatares = new List<int>();

				List<string> listaAvataresKeys = new List<string>(data.GetGSData("listaAvatares").BaseData.Keys);

				foreach (var key in listaAvataresKeys)
				{
					var valor = int.Parse(key);

					listaAvatares.Add(valor);
				}
			}

			Debug.Log("Lista de Avatares: " + listaAvatares.Count);

			// Device settings come from PlayerPrefs with a default of 1, not from the server data.
			sonido = PlayerPrefs.GetInt("Sonido", 1);
			consejosSalas = PlayerPrefs.GetInt("ConsejosSalas", 1);
		}

		CargarInfoLigasYNombres();
		CargarDialogosTutorial();
	}
}

/// <summary>
/// Snapshot of a league built from parallel lists indexed by participant, plus a copy of the
/// participants ranked by wins.
/// </summary>
[System.Serializable]
public class LigaUsuario
{
	private string _id;
	private string nombre;
	private long fecha;
	private List<string> participantes;

	//Este es ordenado en cliente para la partida individual sin necesidad de un dato guardado en la nube
	//Mientras tanto en la liga multiplayer se guarda y envía desde el server en GameSparks
	private List<ParticipantesLiga> participantesOrdenados;

	private List<string> nombres;
	private List<int> resultados;
	private List<int> victorias;

	private string miID;
	private int indice;

	private int hayRecompensa;
	private List<int> resultadosRecompensas;

	public LigaUsuario(string _id, string nombre, long fecha, List<string> participantes,
		List<string> nombres, List<int> resultados, List<int> victorias, string miID, int indice)
	{
		this._id = _id;
		this.nombre = nombre;
		this.fecha = fecha;
		this.participantes = participantes;
		this.nombres = nombres;
		this.resultados = resultados;
		this.victorias = victorias;
		this.miID = miID;
		this.indice = indice;

		hayRecompensa = 0;

		//Crea lista ordenada
		participantesOrdenados = new List<ParticipantesLiga>();

		// victorias[i] is paired with participantes[i], so a victorias list shorter than
		// participantes throws.
		for (var i = 0; i < participantes.Count; i++)
		{
			participantesOrdenados.Add(new ParticipantesLiga(participantes[i], victorias[i]));
		}

		// Puts the most wins first; List.Sort is unstable, so tied participants can come out in
		// any order.
		participantesOrdenados.Sort(OrdenarParticipantesLiga);
	}

	public string Get_Id()
	{
		return _id;
	}

	public string GetNombre()
	{
		return nombre;
	}

	public long GetFecha()
	{
		return fecha;
	}

	public List<string> GetParticipantes()
	{
		return participantes;
	}

	public List<string> GetNombres()
	{
		return nombres;
	}

	public List<int> GetResultados()
	{
		return resultados;
	}

	public List<ParticipantesLiga> GetParticipantesOrdenados()
	{
		return participantesOrdenados;
	}

	public string GetMiID()
	{
		return miID;
	}

	public void SetHayRecompensa(int hayRecompensa)
	{
		this.hayRecompensa = hayRecompensa;
	}

	public int GetHayRecompensa()
	{
		return hayRecompensa;
	}

	public List<int> GetVictorias()
	{
		return victorias;
	}

	public void SetResultadosRecompensas(List<int> resultadosRecompensas)
	{
		this.resultadosRecompensas = resultadosRecompensas;
	}

	public List<int> GetResultadosRecompensas()
	{
		return resultadosRecompensas;
	}

	private static int OrdenarParticipantesLiga(ParticipantesLiga x, ParticipantesLiga y)
	{
		// Comparing y to x reverses the order: 5 wins against 3 gives a negative result, so 5
		// comes first.
		return y.GetVictorias().CompareTo(x.GetVictorias());
	}
}

[System.Serializable]
public class ParticipantesLiga
{
	private string id;
	private int victorias;

	public ParticipantesLiga(string id, int victorias)
	{
		this.id = id;
		this.victorias = victorias;
	}

	public string GetId()
	{
		return id;
	}

	public int GetVictorias()
	{
		return victorias;
	}
}

/// <summary>
/// A stat whose cap at a given level is a tenth of valorMaximo per level, truncated.
/// </summary>
[System.Serializable]
public class Estadistica
{
	private int valorActual;

	private int valorMaximo;

	public Estadistica(int valorMaximo, int nivel)
	{
		this.valorMaximo = valorMaximo;
		// Starts at half the cap for the given level: valorMaximo 85 at level 4 gives a cap of 34,
		// so the value starts at 17.
		valorActual = CalcularValorMaximoNivel(nivel) / 2;
	}

	public Estadistica(DatosEstadistica datos)
	{
		valorActual = datos.valorActual;
		valorMaximo = datos.valorMaximo;
	}

	public bool ComprobarSubirEstadistica(int nivel)
	{
		return valorActual < CalcularValorMaximoNivel(nivel);
	}

	//true si se puede subir
	//false si no se puede subir

	public void SubirValorEstadistica(int val, int nivel)
	{
		// Clamps to the cap for the level. With valorMaximo 100 at level 3 the cap is 30, so a
		// current 25 plus 10 is set to 30.
		if (valorActual + val <= CalcularValorMaximoNivel(nivel))
			valorActual += val;
		else
			valorActual = CalcularValorMaximoNivel(nivel);
	}

	public int GetValorActual()
	{
		return valorActual;
	}

	public int GetValorMaximoNivel(int nivel)
	{
		return CalcularValorMaximoNivel(nivel);
	}

	private int CalcularValorMaximoNivel(int nivel)
	{
		// The float product is truncated: 85 / 10f * 3 = 25.5, which becomes 25.
		return (int) (valorMaximo / 10f * nivel);
	}

	public int GetValorMaximoEstadistica()
	{
		return valorMaximo;
	}

	public void MejoraPorFusion(int suma)
	{
		//El valor máximo correspondiente a su maximo aumenta
		//El valor actual se hace la mitad del máximo
		//(Igual que cuando se crea un luchador nuevo)

		//Aumento del valor máximo
		valorMaximo += suma;

		//Valor actual se hace la mitad del nuevo máximo
		valorActual = CalcularValorMaximoNivel(1) / 2;
	}
}
