/*
 * Drives a Unity window showing how long a room's build or upgrade has left and what it costs in
 * teeth to finish it now. Start creates the controller and registers this view as a time observer,
 * so each tick calls ActualizarTiempoObservador. That method refreshes the time and price, or
 * closes the window and both popups once the room is no longer in progress.
 * AbrirVentanaTiempoCrearMejorarSala stores the room index in sala, which the refresh, the payment
 * popup and the finish call all read, so it must run before them.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class VistaTiempoConstruirMejorarSala : MonoBehaviour, ITiempoObservador {

	public GameObject HUDTiempoCrearMejorarSala;

	public Text Nombre;
	public Text Descripcion;
	public Text Nivel;
	public Text Tiempo;

	public Text Dientes;
	public Text AcabarAhora;

	public Image ImagenDiente;

	public Button AcabarConstruccionMejora;

	public GameObject PopUpAviso;
	public GameObject PopUpAvisoPagar;

	public VistaSalaTienda vistaTienda;
	public int salaTienda;

	public ControlCamara controlCamara;

	public VistaTutorial vistaTuto;

	public GameObject ConsejoSala;
	public GameObject ConsejoCara;

	/// <summary>
	/// Assigned only in Start, so every public method assumes Start has already run.
	/// </summary>
	ControladorTiempoConstruirMejorarSala controlador;
	int sala;
	/// <summary>
	/// Last price computed for sala and read by AbrirPopUp; it is always 0 during the tutorial.
	/// </summary>
	int dientes;

	void Start ()
	{
		controlador = new ControladorTiempoConstruirMejorarSala (this, this);
		controlador.AñadirTiempoObservador (this);
	}

	public void AbrirVentanaTiempoCrearMejorarSala (int sala)
	{
		this.sala = sala;

		Nombre.text = controlador.GetNombreSala(sala);
		Descripcion.text = controlador.GetDescripcionSala(sala);
		Nivel.text = "Lv " + controlador.GetNivelSala(sala);

		ActualizarTiempoConstruccionMejoraSala ();

		HUDTiempoCrearMejorarSala.SetActive (true);
		// Camera input stays off while the window is open; CerrarVentanaTiempoCrearMejorarSala
		// turns it back on.
		controlCamara.enabled = false;

		// The hint face is toggled only outside the tutorial; during it, ConsejoCara keeps
		// whatever state it had.
		if(controlador.GetEsTutorial() == 0)
		{
			if (controlador.HayConsejosSalas ())
			{
				ConsejoCara.SetActive (true);
			}
			else
			{
				ConsejoCara.SetActive (false);
			}
		}

	}

	public void CerrarVentanaTiempoCrearMejorarSala ()
	{
		HUDTiempoCrearMejorarSala.SetActive (false);
		controlCamara.enabled = true;
	}

	void ActualizarTiempoConstruccionMejoraSala ()
	{
		Tiempo.text = controlador.GetTiempoConstruccionMejoraSala (sala);
		if(controlador.GetEsTutorial() == 0)
		{
			dientes = controlador.GetDientesPorTiempo (sala);
		}
		else
		{
			// In the tutorial, finishing is free.
			dientes = 0;
		}
		// "#,##0" groups thousands, and swapping commas for dots turns 12345 into "12.345" when
		// the culture's group separator is a comma.
		Dientes.text = dientes.ToString("#,##0").Replace(',', '.');
	}

	public void ActualizarDientesTrono(int salaTrono)
	{
		// Overwrites sala without opening the window, so a later AbrirPopUp or finish acts on
		// salaTrono.
		sala = salaTrono;
		dientes = controlador.GetDientesPorTiempo (salaTrono);
		Dientes.text = dientes.ToString("#,##0").Replace(',', '.');
	}

	public void AbrirPopUp ()
	{

		if(controlador.PuedeAcabarConstruccionMejora(dientes))
		{
			// Clears earlier Aceptar listeners; without this, each reopening would add another
			// handler and charge once more per handler.
			ReiniciarPopUpAvisoPagar ();
			PopUpAvisoPagar.SetActive(true);

			PopUpAvisoPagar.transform.Find("ImagenDiente").gameObject.SetActive(true);

			// The status check compares against Verdadero. Any other value is treated as an upgrade.
			if(controlador.GetEstaSiendoConstruida(sala) == (int)EstaSiendoConstruida.Verdadero)
			{
				PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Build";
			}
			else
			{
				PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Finish upgrade of";
			}

			PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = controlador.GetNombreSala(sala) + "?";
			PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dientes.ToString("#,##0").Replace(',', '.');
			// The price shown is kept for the lambda, so a timer tick between opening and
			// accepting does not change what gets charged.
			int precio = dientes;
			PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() =>
			{
				TerminarConstruccionMejora(precio);
			});
		}
		else
		{
			// Listeners are removed before adding LlevarATienda so a repeated refusal does not
			// stack shop openings.
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
			PopUpAviso.SetActive(true);
			PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough teeth. Do you want to buy some teeth?";
			PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
		}
	}

	void TerminarConstruccionMejora (int dientes)
	{
		PopUpAvisoPagar.SetActive (false);

		if(controlador.GetEsTutorial() == 0)
		{
			StartCoroutine (controlador.AcabarConstruccionMejora (sala, dientes));
		}
		else
		{
			// The tutorial passes 0 regardless of the captured price.
			StartCoroutine (controlador.AcabarConstruccionMejora (sala, 0));
		}
	}

	public void TerminadaConstruccionTutorial()
	{
		vistaTuto.AcabarConstruccionDientes ();
	}

	void LlevarATienda ()
	{
		PopUpAviso.SetActive (false);

		// Closing the window first re-enables the camera before the shop panel for salaTienda
		// opens.
		CerrarVentanaTiempoCrearMejorarSala ();
		vistaTienda.SalaTiendaPulsada (salaTienda);
		vistaTienda.BotinAbrirPanel (true);
	}

	void ReiniciarPopUpAvisoPagar ()
	{
		PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
		PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(false);
		PopUpAvisoPagar.transform.Find("ImagenDiente").gameObject.SetActive(false);
		PopUpAvisoPagar.transform.Find("Mensaje3").gameObject.SetActive(true);
	}

	public void ActualizarTiempoObservador ()
	{
		// Ticks are ignored while the window is hidden.
		if(HUDTiempoCrearMejorarSala.activeSelf)
		{
			if(controlador.GetSalaEnConstruccionMejora(sala))
			{
				ActualizarTiempoConstruccionMejoraSala ();
			}
			else
			{
				// Once the room has finished, any open popup is closed so its Aceptar cannot pay
				// for a room that is already done.
				CerrarVentanaTiempoCrearMejorarSala();
				if(PopUpAvisoPagar.activeSelf)
				{
					PopUpAvisoPagar.SetActive(false);
				}
				if(PopUpAviso.activeSelf)
				{
					PopUpAviso.SetActive(false);
				}
			}
		}
	}

	public void AbrirPanelConsejoSala()
	{
		ConsejoSala.SetActive (true);
		ConsejoSala.GetComponentInChildren<Text> ().text = "You have to wait to use this room again or use some teeth and finish the process.";
	}

}
