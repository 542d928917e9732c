/*
 * A test panel for the shelter: sliders choose a room index, a room type and a room for adding or
 * removing people. Each button handler asks RefugioManager whether the action is allowed, then
 * starts that manager's coroutine, and for building or upgrading also a MonedaManager coroutine
 * that charges the cost. Start takes both singleton managers, draws the rooms and the money, links
 * each slider to its label and registers this panel as an observer of both managers. After that,
 * changes reach the panel through ActualizarRefugioObservador and ActualizarMonedaObservador.
 * Rooms are shown by tinting sprites with a colour per room type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PruebaRefugio : MonoBehaviour, IRefugioObservador, IMonedaObservador{

	/// <summary>
	/// Element i is drawn as shelter room i, because ActualizarInfoSalas asks the manager for room
	/// i for every element. Array order must match the room numbering, and every element needs a
	/// SpriteRenderer.
	/// </summary>
	public GameObject[] salas;

	/// <summary>
	/// Slider values are cast to int before use, which truncates fractions, so 2.7 acts as room 2.
	/// </summary>
	public Slider SliderCrearSala;
	public Slider SliderDestruirSala;
	public Slider SliderMejorarSala;
	public Slider SliderTipoSala;
	public Slider SliderAñadirEliminarPersona;
    public Text TextoSliderCrearSala;
    public Text TextoSliderDestruirSala;
    public Text TextoSliderMejorarSala;
    public Text TextoSliderTipoSala;
    public Text TextoAñadirEliminarPersona;

    public Text TextoTiempoActual;
    public Text DineroUsuario;

    /// <summary>
    /// Both stay null until Start runs, so the button handlers and callbacks depend on Start having
    /// run first.
    /// </summary>
    private RefugioManager refugio;
    private MonedaManager moneda;
	// Use this for initialization
	void Start () {
        refugio = RefugioManager.GetInstancia();
        moneda = MonedaManager.GetInstancia();
        // The first draw comes before observer registration, so the panel is filled even before
        // any manager notification arrives.
        ActualizarInfoSalas();
        ActualizarDineroUsuario();
        // The float that onValueChanged passes is ignored, and each handler reads the slider value
        // again.
        SliderCrearSala.onValueChanged.AddListener(delegate { SliderCrearSalaCambiado(); });
        SliderDestruirSala.onValueChanged.AddListener(delegate { SliderDestruirSalaCambiado(); });
        SliderMejorarSala.onValueChanged.AddListener(delegate { SliderMejorarSalaCambiado(); });
        SliderTipoSala.onValueChanged.AddListener(delegate { SliderTipoSalaCambiado(); });
        SliderAñadirEliminarPersona.onValueChanged.AddListener(delegate { SliderAñadirEliminarPersonaCambiado(); });
        refugio.AñadirObservador(this);
        moneda.AñadirObservador(this);
	}

    public void GetTiempoActual()
    {
        StartCoroutine(ActualizarTiempoActual());
    }

    private IEnumerator ActualizarTiempoActual()
    {
        // Yielding on the nested coroutine means the time is read only after GetTiempoGameSparks
        // has finished.
        yield return StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(this));
        System.DateTime tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();
        // ToLongTimeString formats the time by the current culture.
        TextoTiempoActual.text = tiempoActual.ToLongTimeString();
        ActualizarInfoSalas();
    }

    /// <summary>
    /// Both arguments are ignored, so any change, whatever the room, redraws every room.
    /// </summary>
    public void ActualizarRefugioObservador(int sala, bool actualizarCabezasLuchadores)
    {
        ActualizarInfoSalas();
    }

    public void ActualizarMonedaObservador()
    {
        ActualizarDineroUsuario();
    }

    void ActualizarDineroUsuario()
    {
        // This builds a two-line label: money on the first line, and the GetCantidadActualDientes
        // value on the second under "Diamantes".
        DineroUsuario.text = "Monedas: " + moneda.GetCantidadActualDinero() + "\nDiamantes: " + moneda.GetCantidadActualDientes();
    }
    
	public void CrearSala()
    {
        // SinConstruir stays as the type when the slider value falls outside 0–13, so 14 maps to
        // SinConstruir.
        TipoSala tipo = TipoSala.SinConstruir;
        // The mapping goes by position: 11 gives SinConstruir and 12 gives Bloqueada, so the
        // slider's order of types is fixed by this switch.
        switch ((int)SliderTipoSala.value)
        {
            case 0: tipo = TipoSala.Bar; break;
            case 1: tipo = TipoSala.Enfermeria; break;
            case 2: tipo = TipoSala.Tienda; break;
            case 3: tipo = TipoSala.Trono; break;
            case 4: tipo = TipoSala.Pesas; break;
            case 5: tipo = TipoSala.Cardio; break;
            case 6: tipo = TipoSala.Meditacion; break;
            case 7: tipo = TipoSala.Operaciones; break;
            case 8: tipo = TipoSala.Ocio; break;
            case 9: tipo = TipoSala.Fusion; break;
            case 10: tipo = TipoSala.Faccion; break;
            case 11: tipo = TipoSala.SinConstruir; break;
            case 12: tipo = TipoSala.Bloqueada; break;
            case 13: tipo = TipoSala.Resistencia; break;

        }
        // The money check uses the amount held now. The build and the charge then start as two
        // separate coroutines, and the charge does not wait for the build.
        if (refugio.PuedeConstruirSala((int)SliderCrearSala.value, tipo, moneda.GetCantidadActualDinero()))
        {
            StartCoroutine(refugio.EmpezarConstruccionSala((int)SliderCrearSala.value, tipo, this));
            // The cost comes from the chosen type, read at the moment of the call.
            StartCoroutine(moneda.EliminarCantidadDinero(refugio.GetCosteConstruccionSala(tipo), this));
            // This redraw runs right after both coroutines have started. Later changes arrive
            // through ActualizarRefugioObservador.
            ActualizarInfoSalas();
        }
        else
        {
            Debug.Log("No puedes crear la sala");
        }
	}
	public void DestruirSala()
    {
        // A room can be destroyed only if the manager allows it and it is not being upgraded.
        // GetEstaSiendoMejorada returns an int, which is compared to the enum value cast to int.
        if (refugio.PuedeDestruirSala((int)SliderDestruirSala.value)&&refugio.GetEstaSiendoMejorada((int)SliderDestruirSala.value)==(int)EstaSiendoMejorada.Falso)
        {
            StartCoroutine(refugio.DestruirSala((int)SliderDestruirSala.value, this));
            ActualizarInfoSalas();
        }
        else
        {
            Debug.Log("No puedes destruir la sala");
        }
       
    }
    public void SubirNivelSala()
    {
        // Same guard as destroying, plus the money check. No direct redraw follows here, so the
        // view waits for the observer callback.
        if (refugio.PuedeMejorarSala((int)SliderMejorarSala.value, moneda.GetCantidadActualDinero())&& refugio.GetEstaSiendoMejorada((int)SliderMejorarSala.value) == (int)EstaSiendoMejorada.Falso)
        {
            StartCoroutine(refugio.EmpezarMejoraSala((int)SliderMejorarSala.value, this));
            StartCoroutine(moneda.EliminarCantidadDinero(refugio.GetCosteMejoraSala((int)SliderMejorarSala.value), this));
        }
        else
        {
            Debug.Log("No puedes mejorar la sala");
        }
    }
	public void AñadirPersonaSala()
    {
        // A single slider picks the room both for adding and for removing a person.
        int pos = (int)SliderAñadirEliminarPersona.value;
        if (refugio.PuedeAñadirPersonaSala(pos))
        {
            StartCoroutine(refugio.AñadirPersonaSala(pos, this));
            ActualizarInfoSalas();
        }
        else
        {
            Debug.Log("No puedes añadir una persona a esta sala");
        }
    }
	public void EliminarPersonaSala()
    {
        int pos = (int)SliderAñadirEliminarPersona.value;
        if (refugio.PuedeEliminarPersona(pos))
        {
            StartCoroutine(refugio.EliminarPersonaSala(pos, this));
            ActualizarInfoSalas();
        }
        else
        {
            Debug.Log("No puedes eliminar una persona de esta sala");
        }
    }

    void ActualizarInfoSalas()
    {
        // The loop covers salas.Length rooms, not any count kept by the manager.
        for (int i = 0; i < salas.Length; i++)
        {
            salas[i].GetComponent<SpriteRenderer>().color = GetColorSala(refugio.GetTipoSala(i));
            // Each redraw logs type, level, occupants and capacity for every room.
            Debug.Log("Sala: " + refugio.GetTipoSala(i) + "   Nivel de sala: " + refugio.GetNivelSala(i) + "   Numero personas en la sala: " + refugio.GetNumeroPersonasSala(i) + "   Capacidad de la sala: " + refugio.GetCapacidadPersonasSala(i));
        }
    }
    Color GetColorSala(TipoSala tipo)
    {
        // White is left for any type the switch does not list.
        Color color = new Color(1, 1, 1, 1);
        switch (tipo)
        {
            case TipoSala.Pesas: color = new Color(1f, 0.66f, 0.23f, 1); break;
            case TipoSala.Cardio: color = new Color(1f, 0.67f, 0, 1); break;
            case TipoSala.Meditacion: color = new Color(1f, 1f, 0, 1); break;
            case TipoSala.Operaciones: color = new Color(0.5f, 1f, 0, 1); break;
            case TipoSala.Ocio: color = new Color(0, 1, 0.5f, 1); break;
            case TipoSala.Fusion: color = new Color(0f, 1f, 1f, 1); break;
            case TipoSala.Faccion: color = new Color(0.7f, 0.5f, 1, 1); break;
            case TipoSala.Bloqueada: color = new Color(0f, 0f, 0f, 1); break;
            case TipoSala.SinConstruir: color = new Color(0.55f, 0.55f, 0.55f, 1); break;
            case TipoSala.Tienda: color = new Color(0f, 0f, 1f, 1); break;
            case TipoSala.Bar: color = new Color(0.55f, 1f, 0f, 1); break;
            case TipoSala.Enfermeria: color = new Color(0.2f, 0f, 1f, 1); break;
            case TipoSala.Trono: color = new Color(1f, 0f, 0f, 1); break;
            case TipoSala.Resistencia: color = new Color(0.3f, 0.8f, 0.2f, 1); break;
        }
        return color;
    }



    /// <summary>
    /// The label shows the slider's raw float as text, for example "3".
    /// </summary>
    void SliderCrearSalaCambiado() 
    {
        TextoSliderCrearSala.text = SliderCrearSala.value.ToString();
    }

    void SliderDestruirSalaCambiado()
    {
        TextoSliderDestruirSala.text = SliderDestruirSala.value.ToString();
    }

    void SliderMejorarSalaCambiado()
    {
        TextoSliderMejorarSala.text = SliderMejorarSala.value.ToString();
    }

    void SliderTipoSalaCambiado()
    {
        TextoSliderTipoSala.text = SliderTipoSala.value.ToString();
    }

    void SliderAñadirEliminarPersonaCambiado()
    {
        TextoAñadirEliminarPersona.text = SliderAñadirEliminarPersona.value.ToString();
    }

    
}
