/*
 * Grants a daily login reward once the current time has been fetched from the server. Start reads
 * the last claim time from PlayerPrefs, then ComprobarHora waits for GameSparksManager's time,
 * loads the DailyReward JSON into a ListaRewards, and compares whole days since that claim.
 * Exactly one day continues the streak at the stored "dia". More than one day, or no stored time,
 * restarts at day 1. Less than one day grants nothing. Money, teeth and a box are added one after
 * another through the managers, then the panel shows the reward and PlayerPrefs keeps the next day
 * and the claim time.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class RecompensaDiaria : MonoBehaviour
{
	//Paneles
	public GameObject panelReward;
	//Textos
	public Text textoDinero;
	public Text textoDientes;
	public Text textoCajaMadera;
	public Text textoCajaMetal;
	public Text textoCajaOro;
	//Contador
	public Text consecutiveDay;
	public Text avisoUltimo;
	//Tiempo
	DateTime tiempoHoy;
	DateTime tiempoUltimo;
	//Comprobar si la caja se ha sumado
	bool tiempoNull;
	bool cajaSumada;
	//Datos del día
	int dia;
	ListaRewards recompensa;
	TextAsset json;

	void Start()
	{
		// "nada" marks a first run with no stored claim time. The time is kept in the invariant
		// culture, so a change of the device's language or region reads it the same.
		if (PlayerPrefs.GetString("tiempoUltimo", "nada") != "nada")
		{
			tiempoNull = false;
			tiempoUltimo = System.DateTime.Parse(PlayerPrefs.GetString("tiempoUltimo"), CultureInfo.InvariantCulture);
		}
		else
		{
			tiempoNull = true;
		}
		// Started last, because ComprobarHora reads tiempoNull and tiempoUltimo, which the lines
		// above set.
		StartCoroutine(ComprobarHora());
	}

	void Update()
	{
		
	}

	IEnumerator ComprobarHora()
	{
		// Yielding on the nested coroutine holds this one until the time request finishes, so
		// tiempoHoy is read only afterwards.
		yield return StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(this));
		tiempoHoy = GameSparksManager.GetInstancia().GetTiempoActual();
		//Json
		json = Resources.Load<TextAsset>("JSON/DailyReward");
		// recompensas is indexed by day minus one: day 1 reads recompensas[0], and day 15 reads
		// recompensas[14].
		recompensa = JsonConvert.DeserializeObject<ListaRewards>(json.ToString());

		if (!tiempoNull)
		{
			TimeSpan diferencia = tiempoHoy - tiempoUltimo;
			// TimeSpan.Days counts whole days. A gap of 23 hours gives 0, so nothing is granted or
			// stored. A gap of 36 hours gives 1 and the streak continues. A gap of 49 hours gives
			// 2 and the streak restarts at day 1.
			if (diferencia.Days == 1)
			{
				// A stored "dia" of 0 means no streak yet; that case grants day 1 and stores 2 as
				// the next day.
				if(PlayerPrefs.GetInt("dia", 0)!=0)
				{
					dia = PlayerPrefs.GetInt("dia");
					if (recompensa.recompensas[dia - 1].dinero != 0)
					{
						yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(recompensa.recompensas[dia - 1].dinero, this));
					}
					if (recompensa.recompensas[dia - 1].dientes != 0)
					{
						yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDientes(recompensa.recompensas[dia - 1].dientes, this));
					}
					if (recompensa.recompensas[dia - 1].caja != 0)
					{
						cajaSumada = false;
						yield return StartCoroutine(CajaNueva());
					}
					MostrarRecompensa(dia);
					// Day 15 wraps back to 1, so the rewards repeat in a 15-day cycle; any other
					// day stores dia + 1.
					if (PlayerPrefs.GetInt("dia") == 15)
					{
						PlayerPrefs.SetInt("dia", 1);
					}
					else
					{
						PlayerPrefs.SetInt("dia", PlayerPrefs.GetInt("dia") + 1);
					}
				}
				else
				{
					dia = 1;
					if (recompensa.recompensas[0].dinero != 0)
					{
						yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(recompensa.recompensas[dia - 1].dinero, this));
					}
					if (recompensa.recompensas[0].dientes != 0)
					{
						yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDientes(recompensa.recompensas[dia - 1].dientes, this));
					}
					if (recompensa.recompensas[0].caja != 0)
					{
						cajaSumada = false;
						yield return StartCoroutine(CajaNueva());
					}
					MostrarRecompensa(1);
					PlayerPrefs.SetInt("dia", 2);
				}
				// The claim time is written only after every grant has finished, so a run that
				// stops earlier keeps the old time.
				PlayerPrefs.SetString("tiempoUltimo", tiempoHoy.ToString(CultureInfo.InvariantCulture));
			}
			else if (diferencia.Days > 1)
			{
				dia = 1;
				if (recompensa.recompensas[0].dinero != 0)
				{
					yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(recompensa.recompensas[dia - 1].dinero, this));
				}
				if (recompensa.recompensas[0].dientes != 0)
				{
					yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDientes(recompensa.recompensas[dia - 1].dientes, this));
				}
				if (recompensa.recompensas[0].caja != 0)
				{
					cajaSumada = false;
					yield return StartCoroutine(CajaNueva());
				}
				MostrarRecompensa(1);
				PlayerPrefs.SetInt("dia", 2);
				PlayerPrefs.SetString("tiempoUltimo", tiempoHoy.ToString(CultureInfo.InvariantCulture));
			}
		}
		else
		{
			dia = 1;
			if (recompensa.recompensas[0].dinero != 0)
			{
				yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(recompensa.recompensas[dia - 1].dinero, this));
			}
			if (recompensa.recompensas[0].dientes != 0)
			{
				yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDientes(recompensa.recompensas[dia - 1].dientes, this));
			}
			if (recompensa.recompensas[0].caja != 0)
			{
				cajaSumada = false;
				yield return StartCoroutine(CajaNueva());
			}
			MostrarRecompensa(1);
			PlayerPrefs.SetInt("dia", 2);
			PlayerPrefs.SetString("tiempoUltimo", tiempoHoy.ToString(CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Buys the reward box into the first slot whose value is -1, passing caja minus one, so caja 1
	/// becomes 0. If no slot is -1, no box is bought and cajaSumada stays false.
	/// </summary>
	IEnumerator CajaNueva()
	{
		int[] cajas = JugadorManager.GetInstancia().GetCajasActuales();
		for (int i = 0; i < cajas.Length; i++)
		{
			if (cajas[i] == -1)
			{
				yield return StartCoroutine(RefugioManager.GetInstancia().ComprarCaja(i, recompensa.recompensas[dia-1].caja - 1, this));
				// Set only after the ComprarCaja coroutine has completed.
				cajaSumada = true;
				break;
			}
		}
	}

	/// <summary>
	/// The parameter dia hides the field of the same name; callers pass 1 or the stored day.
	/// </summary>
	void MostrarRecompensa(int dia)
	{
		if(dia != 0)
		{
			consecutiveDay.text = dia + " consecutive days";
			if (recompensa.recompensas[dia-1].dinero != 0)
			{
				textoDinero.text = "x" + recompensa.recompensas[dia - 1].dinero;
			}
			if (recompensa.recompensas[dia-1].dientes != 0)
			{
				textoDientes.text = "x" + recompensa.recompensas[dia - 1].dientes;
			}
			// caja values 1, 2 and 3 each fill a different box label; any other value fills none.
			if (recompensa.recompensas[dia-1].caja == 1)
			{
				textoCajaMadera.text = "x1";
			}
			if (recompensa.recompensas[dia-1].caja == 2)
			{
				textoCajaMetal.text = "x1";
			}
			if (recompensa.recompensas[dia-1].caja == 3)
			{
				textoCajaOro.text = "x1";
			}
			if (dia == 15)
			{
				avisoUltimo.text = "Last day reached. Daily rewards will be reseted.";
			}
		}
		else
		{
			// With dia 0, index dia reads the first entry, recompensas[0].
			consecutiveDay.text = "1 consecutive days";
			textoDinero.text = string.Empty + recompensa.recompensas[dia].dinero;
		}
		// The panel is shown in both branches.
		panelReward.SetActive(true);
	}
}


/// <summary>
/// One day's reward amounts; a value of 0 skips that reward in both granting and display.
/// </summary>
[System.Serializable]
public class RecompensaDia
{
	public int dinero;
	public int dientes;
	public int caja;
}

[System.Serializable]
public class ListaRewards
{
	public RecompensaDia[] recompensas;
}
