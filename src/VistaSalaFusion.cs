/*
 * Runs the fusion room's screen. It opens for a chosen room and shows one of three layouts,
 * depending on how many fighters are placed. It sends start, removal, finish and pay-to-finish
 * requests to a ControladorSalaFusion created in Start. The room number, fighter count and fighter
 * ids live in fields, and MostrarSala redraws the screen after every change. Picking a fighter
 * goes through VistaScrollView, whose back button gets a listener that CerrarListaLuchadoresFusion
 * removes again. The timer observer either refreshes the time and teeth or settles a finished
 * fusion, and acabandoFusion stops it from settling twice until MostarFusionTerminada clears the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class VistaSalaFusion : MonoBehaviour, ITiempoObservador
{
	public GameObject HUDSalaFusion;
	public GameObject HUDScrollView;
	/// <summary>
	/// Folder prefix under Resources; each sprite load appends the controller's image path, so a
	/// path "x" loads "FightersSprites/x".
	/// </summary>
	private static string PathLuchadoresSprites = "FightersSprites/";
	/// <summary>
	/// Luchadores Base y Soporte
	/// </summary>
	public GameObject BaseLuchador;
	public GameObject BaseSeleccionar;
	public GameObject SoporteLuchador;
	public GameObject SoporteSeleccionar;
	/// <summary>
	/// Interficie cuando vesdes el tiempo restante de fusion
	/// </summary>
	public GameObject TiempoRestanteFusion;
	public Text Tiempo;
	public Button EmpezarFusion;
	public Button AcabarFusion;
	public Text Dientes;
	public GameObject PanelFusionTerminada;
	public GameObject PopUpInfo;
	public GameObject PopUpAviso;
	public VistaMejorarDestruirSala VistaMejDestrSala;
	public VistaScrollView VistaScrollView;
	public VistaSalaTienda vistaTienda;
	/// <summary>
	/// Room number handed to the shop view when the player lacks teeth and agrees to go to the
	/// shop.
	/// </summary>
	public int salaTienda;
	public ControlCamara controlCamara;
	public GameObject ConsejoSala;
	public GameObject ConsejoCara;

	/// <summary>
	/// Created in Start with this view passed twice; every other method reads through it, so none
	/// of them may run before Start.
	/// </summary>
	private ControladorSalaFusion controlador;
	/// <summary>
	/// Local count of placed fighters, 0 to 2, which picks MostrarSala's layout; it is loaded from
	/// the controller on opening and then changed only by this view's select, remove and finish
	/// steps.
	/// </summary>
	private int personasSala;
	/// <summary>
	/// Set when a room is opened and used for every per-room controller query.
	/// </summary>
	private int salaActual;
	/// <summary>
	/// Ids of the fighters shown in the two slots; in the two-fighter case both are reloaded from
	/// the controller while a fusion runs.
	/// </summary>
	private int luchadorBase;
	private int luchadorSoporte;
	/// <summary>
	/// True from FusionTerminada or a paid finish until MostarFusionTerminada; while it is set, the
	/// timer observer does not settle the fusion again.
	/// </summary>
	private bool acabandoFusion;

	void Start()
	{
		this.controlador = new ControladorSalaFusion(this, this);
		// Registers this view so that ActualizarTiempoObservador is notified as the controller's
		// time moves on.
		controlador.AñadirTiempoObservador(this);
	}

	
	public void SalaFusionPulsada(int sala)
	{
		this.salaActual = sala;
		HUDSalaFusion.SetActive(true);
		// The room's stored count drives the first layout; fighter ids are loaded from the
		// controller only in the two-fighter case of MostrarSala.
		this.personasSala = controlador.GetNumeroPersonasSala(salaActual);
		MostrarSala(personasSala);
		// Camera control stays off while the room is open and is turned back on in
		// CerrarVentanaSala.
		controlCamara.enabled = false;
		
		//Sistema de consejos
		if(controlador.HayConsejosSalas()){
			ConsejoCara.SetActive(true);
		}else{
			ConsejoCara.SetActive(false);
		}		
	}

	/// <summary>
	/// Every case sets the visibility of both slots, both buttons and the timer panel; a count
	/// outside 0 to 2 changes nothing.
	/// </summary>
	public void MostrarSala(int personas)
	{
		switch (personas)
		{
			// Empty room: both pickers are shown, start is visible but dimmed, and the support
			// picker is dimmed so the base has to be chosen first.
			case 0:
				BaseSeleccionar.SetActive(true);
				BaseLuchador.SetActive(false);
				SoporteSeleccionar.SetActive(true);
				SoporteLuchador.SetActive(false);
				EmpezarFusion.gameObject.SetActive(true);
				AcabarFusion.gameObject.SetActive(false);
				TiempoRestanteFusion.gameObject.SetActive(false);
				EmpezarFusionActivarDesactivar(false);
				LuchadorSoporteActivarDesactivar(false);
				break;
			// Base placed: its remove button shows and the support picker becomes usable; start
			// stays hidden until both are placed.
			case 1:
				BaseSeleccionar.SetActive(false);
				BaseLuchador.SetActive(true);
				SoporteSeleccionar.SetActive(true);
				SoporteLuchador.SetActive(false);
				EmpezarFusion.gameObject.SetActive(false);
				AcabarFusion.gameObject.SetActive(false);
				TiempoRestanteFusion.gameObject.SetActive(false);
				EmpezarFusionActivarDesactivar(false);
				LuchadorSoporteActivarDesactivar(true);
				ActualizarLuchadorBase(true);
				break;
			case 2:
				// With two fighters and a running fusion, both ids are reloaded; a finished fusion
				// is settled at once, otherwise both cards show without remove buttons, next to
				// the finish button and the timer.
				if(controlador.FusionEnMarcha(salaActual)){
					luchadorBase = controlador.GetIdLuchadorBase(salaActual);
					luchadorSoporte = controlador.GetIdLuchadorSoporte(salaActual);
					if(controlador.FusionTerminada(salaActual)){
						FusionTerminada();
					}else{
						BaseSeleccionar.SetActive(false);
						BaseLuchador.SetActive(true);
						SoporteSeleccionar.SetActive(false);
						SoporteLuchador.SetActive(true);
						EmpezarFusion.gameObject.SetActive(false);
						AcabarFusion.gameObject.SetActive(true);
						TiempoRestanteFusion.SetActive(true);
						EmpezarFusionActivarDesactivar(false);

						ActualizarLuchadorBase(false);
						ActualizarLuchadorSoporte(false);
					}
				}else{
					BaseSeleccionar.SetActive(false);
					BaseLuchador.SetActive(true);
					SoporteSeleccionar.SetActive(false);
					SoporteLuchador.SetActive(true);
					EmpezarFusion.gameObject.SetActive(true);
					AcabarFusion.gameObject.SetActive(false);
					TiempoRestanteFusion.SetActive(false);
					EmpezarFusionActivarDesactivar(true);
					ActualizarLuchadorSoporte(true);
				}			
				break;
		}
	}

	private void ActualizarTiempoFusionLuchadores()
	{
		this.Tiempo.text = controlador.GetTiempoFusionLuchadores(salaActual);		
		int dientes = controlador.GetDientesPorTiempo(salaActual);
		// With a culture whose group separator is a comma, 12345 formats to "12,345" and becomes
		// "12.345"; zero prints "0" because of the last 0 in the pattern.
		this.Dientes.text = dientes.ToString("#,##0").Replace(',', '.');		
	}


	/// <summary>
	/// Turns the button's interactivity on or off and sets its image and label alpha to 1 or 0.3,
	/// keeping their colours.
	/// </summary>
	private void EmpezarFusionActivarDesactivar(bool activar)
	{
		if(activar){
			EmpezarFusion.interactable = true;
			Color cBoton = EmpezarFusion.GetComponent<Image>().color;
			EmpezarFusion.GetComponent<Image>().color = new Color(cBoton.r, cBoton.g, cBoton.b, 1f);
			Color cBotonInfo = EmpezarFusion.GetComponentInChildren<Text>().color;
			EmpezarFusion.GetComponentInChildren<Text>().color = new Color(cBotonInfo.r, cBotonInfo.g, cBotonInfo.b, 1f);
		}else{
			EmpezarFusion.interactable = false;
			Color cBoton = EmpezarFusion.GetComponent<Image>().color;
			EmpezarFusion.GetComponent<Image>().color = new Color(cBoton.r, cBoton.g, cBoton.b, 0.3f);
			Color cBotonInfo = EmpezarFusion.GetComponentInChildren<Text>().color;
			EmpezarFusion.GetComponentInChildren<Text>().color = new Color(cBotonInfo.r, cBotonInfo.g, cBotonInfo.b, 0.3f);
		}		
	}

	/// <summary>
	/// Same dimming for the support picker's children, found by name; transform.Find returns null
	/// when a child is renamed, so these lines would then throw.
	/// </summary>
	private void LuchadorSoporteActivarDesactivar(bool activar)
	{
		if(activar){
			Color cInfo = this.SoporteSeleccionar.transform.Find("InfoElegirLuchadorBase").GetComponent<Text>().color;
			this.SoporteSeleccionar.transform.Find("InfoElegirLuchadorBase").GetComponent<Text>().color = new Color(cInfo.r, cInfo.g, cInfo.b, 1f);
			Color cMas = this.SoporteSeleccionar.transform.Find("Mas").GetComponent<Image>().color;
			this.SoporteSeleccionar.transform.Find("Mas").GetComponent<Image>().color = new Color(cMas.r, cMas.g, cMas.b, 1f);
			Color cFoco = this.SoporteSeleccionar.transform.Find("FocoLuz").GetComponent<Image>().color;
			this.SoporteSeleccionar.transform.Find("FocoLuz").GetComponent<Image>().color = new Color(cFoco.r, cFoco.g, cFoco.b, 1f);
			this.SoporteSeleccionar.transform.Find("Seleccionar").GetComponent<Button>().interactable = true;
		}else{
			Color cInfo = this.SoporteSeleccionar.transform.Find("InfoElegirLuchadorBase").GetComponent<Text>().color;
			this.SoporteSeleccionar.transform.Find("InfoElegirLuchadorBase").GetComponent<Text>().color = new Color(cInfo.r, cInfo.g, cInfo.b, 0.3f);
			Color cMas = this.SoporteSeleccionar.transform.Find("Mas").GetComponent<Image>().color;
			this.SoporteSeleccionar.transform.Find("Mas").GetComponent<Image>().color = new Color(cMas.r, cMas.g, cMas.b, 0.3f);
			Color cFoco = this.SoporteSeleccionar.transform.Find("FocoLuz").GetComponent<Image>().color;
			this.SoporteSeleccionar.transform.Find("FocoLuz").GetComponent<Image>().color = new Color(cFoco.r, cFoco.g, cFoco.b, 0.3f);
			this.SoporteSeleccionar.transform.Find("Seleccionar").GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Hides all four quality badges, fills name, sprite, level and remove button from
	/// luchadorBase, then shows the badge for quality 0 to 3; any other quality leaves none shown.
	/// Resources.Load gives null for a missing sprite, which leaves the photo empty.
	/// </summary>
	private void ActualizarLuchadorBase(bool activarX)
	{
		///Calidades
		this.BaseLuchador.transform.Find("CalidadBronce").gameObject.SetActive(false);
		this.BaseLuchador.transform.Find("CalidadPlata").gameObject.SetActive(false);
		this.BaseLuchador.transform.Find("CalidadOro").gameObject.SetActive(false);
		this.BaseLuchador.transform.Find("CalidadPlatino").gameObject.SetActive(false);
		///Iconos
		this.BaseLuchador.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(luchadorBase);
		this.BaseLuchador.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(luchadorBase));
		this.BaseLuchador.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(luchadorBase).ToString();
		this.BaseLuchador.transform.Find("QuitarLuchador").gameObject.SetActive(activarX);

		switch (controlador.GetCalidadLuchador(luchadorBase))
		{
			case 0:
				this.BaseLuchador.transform.Find("CalidadBronce").gameObject.SetActive(true);
			break;
			case 1:
				this.BaseLuchador.transform.Find("CalidadPlata").gameObject.SetActive(true);
			break;
			case 2:
				this.BaseLuchador.transform.Find("CalidadOro").gameObject.SetActive(true);
			break;
			case 3:
				this.BaseLuchador.transform.Find("CalidadPlatino").gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Mirrors ActualizarLuchadorBase for luchadorSoporte.
	/// </summary>
	private void ActualizarLuchadorSoporte(bool activarX)
	{
		///Calidades
		this.SoporteLuchador.transform.Find("CalidadBronce").gameObject.SetActive(false);
		this.SoporteLuchador.transform.Find("CalidadPlata").gameObject.SetActive(false);
		this.SoporteLuchador.transform.Find("CalidadOro").gameObject.SetActive(false);
		this.SoporteLuchador.transform.Find("CalidadPlatino").gameObject.SetActive(false);
		///Iconos
		this.SoporteLuchador.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(luchadorSoporte);
		this.SoporteLuchador.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(luchadorSoporte));
		this.SoporteLuchador.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(luchadorSoporte).ToString();
		this.SoporteLuchador.transform.Find("QuitarLuchador").gameObject.SetActive(activarX);

		switch (controlador.GetCalidadLuchador(luchadorSoporte))
		{
			case 0:
				this.SoporteLuchador.transform.Find("CalidadBronce").gameObject.SetActive(true);
			break;
			case 1:
				this.SoporteLuchador.transform.Find("CalidadPlata").gameObject.SetActive(true);
			break;
			case 2:
				this.SoporteLuchador.transform.Find("CalidadOro").gameObject.SetActive(true);
			break;
			case 3:
				this.SoporteLuchador.transform.Find("CalidadPlatino").gameObject.SetActive(true);
			break;
		}
	}
	
	public void SeleccionarLuchadorBase()
	{
		HUDSalaFusion.SetActive(false);
		HUDScrollView.SetActive(true);
		// The back listener added here is removed in CerrarListaLuchadoresFusion, so each open and
		// close pairs one add with one remove.
		VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaLuchadoresFusion);
		this.VistaScrollView.MostrarLuchadoresTresEstrellasOMenos();
	}
	
	public void SeleccionarLuchadorSoporte()
	{
		HUDSalaFusion.SetActive(false);
		HUDScrollView.SetActive(true);
		VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaLuchadoresFusion);
		// The support list is filtered by the base fighter's quality and id, so luchadorBase must
		// already be set.
		this.VistaScrollView.MostrarLuchadoresSoporteFusion(controlador.GetCalidadLuchador(luchadorBase), luchadorBase);
	}
		
	/// <summary>
	/// Counts up from the current count, from 0 to 1 here and from 1 to 2 for the support, then
	/// redraws.
	/// </summary>
	public void InfoLuchadorBaseSeleccionado(int personaje)
	{
		luchadorBase = personaje;
		personasSala++;
		MostrarSala(personasSala);
	}

	public void InfoLuchadorSoporteSeleccionado(int personaje)
	{
		luchadorSoporte = personaje;
		personasSala++;
		MostrarSala(personasSala);
	}

	public void AbrirPopUpAvisoEmpezarFusion()
	{
		// With three or fewer fighters in total the merge is refused with a message, and the info
		// popup's Accept is left with no listener.
		if(controlador.GetTotalLuchadores() <= 3){
			PopUpInfo.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
			PopUpInfo.SetActive(true);
			PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You can't have less than three fighters.";
		}else{
			// Listeners are cleared before adding, so reopening the shared popup does not stack
			// several start handlers.
			this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
			PopUpAviso.SetActive(true);
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "¿Are you sure you want to merge " + controlador.GetNombreLuchador(luchadorBase) + " and " + controlador.GetNombreLuchador(luchadorSoporte) +"?";
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(EmpezarFusionLuchadores);
		}		
	}

	private void EmpezarFusionLuchadores()
	{
		PopUpAviso.SetActive(false);
		// The controller's coroutine runs on this MonoBehaviour, so it stops if this GameObject is
		// deactivated or destroyed.
		StartCoroutine(controlador.EmpezarFusionLuchadores(salaActual,luchadorBase, luchadorSoporte));
	}

	/// <summary>
	/// modo 0 names the base fighter; any other value names the support.
	/// </summary>
	public void AbrirPopUpAvisoQuitarLuchador(int modo)
	{
		this.PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
		PopUpAviso.SetActive(true);
		if(modo == 0){
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure you want to remove " + controlador.GetNombreLuchador(luchadorBase) + " from the fusion room?";
		}else{
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure you want to remove " + controlador.GetNombreLuchador(luchadorSoporte) + " from the fusion room?";
		}
		// The lambda captures modo, so Accept removes the slot the popup asked about.
		PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => QuitarLuchadorFusion(modo));
	}

	private void QuitarLuchadorFusion(int modo)
	{
		PopUpAviso.SetActive(false);
		// Removing the base while both are placed goes straight to 0 and clears the support too;
		// otherwise one is subtracted, so removing the support takes 2 to 1 and removing a lone
		// base takes 1 to 0. Only the local count changes here.
		if(modo == 0 && personasSala == 2){
			personasSala = 0;
		}else{
			personasSala--;
		}
		
		MostrarSala(personasSala);
	}

	private void FusionTerminada()
	{
		// Runs with the base id; the flag is set before the redraw so the observer won't call this
		// again while the result panel is pending.
		StartCoroutine(controlador.EliminarRecompensa(salaActual, luchadorBase));
		this.acabandoFusion = true;
		this.personasSala = 0;
		MostrarSala(personasSala);
	}

	

	/// <summary>
	/// Fills the result panel from luchadorBase in the same way as the slot cards, then clears
	/// acabandoFusion so later fusions can be settled.
	/// </summary>
	public void MostarFusionTerminada()
	{
		PanelFusionTerminada.SetActive(true);
		///Calidades
		this.PanelFusionTerminada.transform.Find("CalidadBronce").gameObject.SetActive(false);
		this.PanelFusionTerminada.transform.Find("CalidadPlata").gameObject.SetActive(false);
		this.PanelFusionTerminada.transform.Find("CalidadOro").gameObject.SetActive(false);
		this.PanelFusionTerminada.transform.Find("CalidadPlatino").gameObject.SetActive(false);
		///Iconos
		this.PanelFusionTerminada.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(luchadorBase);
		this.PanelFusionTerminada.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(luchadorBase));
		this.PanelFusionTerminada.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(luchadorBase).ToString();
		switch (controlador.GetCalidadLuchador(luchadorBase))
		{
			case 0:
				this.PanelFusionTerminada.transform.Find("CalidadBronce").gameObject.SetActive(true);
			break;
			case 1:
				this.PanelFusionTerminada.transform.Find("CalidadPlata").gameObject.SetActive(true);
			break;
			case 2:
				this.PanelFusionTerminada.transform.Find("CalidadOro").gameObject.SetActive(true);
			break;
			case 3:
				this.PanelFusionTerminada.transform.Find("CalidadPlatino").gameObject.SetActive(true);
			break;
		}	
		acabandoFusion = false;	
	}

	public void CerrarPanelFusionTerminada()
	{
		// Clears the timer text left from the finished fusion before hiding the panel.
		this.Tiempo.text = string.Empty;
		PanelFusionTerminada.SetActive(false);
	}

	public void AbrirPopUpAcabarFusionConDientes()
	{
		// The cost is read once here and captured by the accept lambda, so the charge is the price
		// shown on opening, even if the timer lowers it before Accept.
		int dientes = controlador.GetDientesPorTiempo(salaActual);
		// When the controller says the cost can't be paid, the same popup offers the shop instead.
		if(controlador.PuedeAcabarConstruccionMejora(dientes)){
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
			PopUpAviso.SetActive(true);
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Are you sure you want to finish the fusion?";
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => TerminarFusionConDientes(dientes));
		}else{
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
			PopUpAviso.SetActive(true);
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough teeth. Do you want to buy some teeth?";
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
		}
	}

	private void TerminarFusionConDientes(int dientes)
	{
		PopUpAviso.SetActive(false);
		// Teeth are taken in a coroutine, and TerminadoFusionConDientes then closes the merge; the
		// flag keeps the timer observer from settling it meanwhile.
		acabandoFusion = true;
		StartCoroutine(controlador.EliminarDientesParaAcabarFusion(dientes));
	}

	

	/// <summary>
	/// Called once the teeth have been taken; it settles the fusion in the same way as a timed
	/// finish.
	/// </summary>
	public void TerminadoFusionConDientes()
	{
		FusionTerminada();
	}

	private void LlevarATienda()
	{
		PopUpAviso.SetActive(false);
		// The room window is closed first, so its camera lock is lifted before the shop room
		// opens.
		CerrarVentanaSala();
		vistaTienda.SalaTiendaPulsada(salaTienda);
		vistaTienda.BotinAbrirPanel(true);
	}

	public void AbrirPopUpDestruirSala()
	{
		// Forwards the current room with the constant 2 to the shared destroy popup.
		VistaMejDestrSala.AbrirPopUpDestruirSala(salaActual, 2);
	}

	public void CerrarListaLuchadoresFusion()
	{
		HUDScrollView.SetActive(false);	
		
		
		// Clears the list's items and detaches the back listener before the room HUD is shown
		// again.
		VistaScrollView.EliminarObjetosScroll();
		VistaScrollView.GetBotonVolver().onClick.RemoveListener(CerrarListaLuchadoresFusion);

		controlador.GetNumeroPersonasSala(salaActual);

		HUDSalaFusion.SetActive(true);
	}

	/// <summary>
	/// Hides every slot, button and timer panel so the next opening starts from MostrarSala's
	/// layout, and re-enables the camera control that opening turned off.
	/// </summary>
	public void CerrarVentanaSala()
	{
		BaseLuchador.SetActive(false);
		BaseSeleccionar.SetActive(false);
		SoporteLuchador.SetActive(false);
		SoporteSeleccionar.SetActive(false);
		TiempoRestanteFusion.SetActive(false);
		EmpezarFusion.gameObject.SetActive(false);
		AcabarFusion.gameObject.SetActive(false);
		HUDSalaFusion.SetActive(false);
		controlCamara.enabled = true;
	}

	public void ActualizarTiempoObservador()
	{
		//Si el panel esta activo y es esta sala
		if(HUDSalaFusion.activeSelf && this.controlador.FusionEnMarcha(salaActual)){
			//Ha finalizado la fusion por tiempo			
			if(controlador.FusionTerminada(salaActual)){
				//Si aparece la ventanta de aviso la cerramos
				if(PopUpAviso.activeSelf){
					// Closes any open confirm so it can't be accepted after the fusion has ended.
					PopUpAviso.SetActive(false);
				}
				//Si se está antes quitando los dientes (Acabar con dientes)
				if(acabandoFusion == false){
					// The flag blocks a second settle while a paid finish or an earlier settle is
					// still pending.
					FusionTerminada();
				}
			}else{
				// Otherwise refreshes the remaining time and the teeth cost on each notification.
				ActualizarTiempoFusionLuchadores();
			}
		}
	}
	
	public void AbrirPanelConsejoSala()
	{
		ConsejoSala.SetActive(true);
		
		// GetComponentInChildren returns the first Text found, starting with the panel itself.
		this.ConsejoSala.GetComponentInChildren<Text>().text = "In this room you can combine two equal fighters of the same quality to create one of better quality.";
	}
}
