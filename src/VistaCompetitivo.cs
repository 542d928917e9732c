/*
 * Shows the competitive league screen: the player's league and points, how many points promotion
 * and relegation take, the next rival with their lead fighter, and the state of each match in the
 * series. AbrirHUDCompetitivo first switches off all quality badges and match markers and then
 * fills them from a ControladorCompetitivo built in Start, so reopening the screen leaves nothing
 * stale behind. Starting a match runs a controller coroutine, and closing goes back to the throne
 * HUD.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaCompetitivo : MonoBehaviour
{
    //Canvas
    public GameObject HUDCompetitivo;
    public GameObject HUDTrono;
    public VistaErrorConexion vistaError;
    //Usuario
    [Header("Usuario")]
    public Image LigaUsuario;
    public Text PuntosDivision;
    public GameObject Ascenso;
    public Text PuntosAscenso;
    public GameObject Descenso;
    public Text PuntosDescenso;
    public Slider BarraPermanencia;
    public Slider BarraPuntuacionUsuario;
    //Rival
    [Header("Rival")]
    public Text NombreRival;
    public Image LigaRival;
    public Image AvatarRival;
    public Text NivelRival;
    public GameObject LuchadorRival;
    //Partidas
    [Header("Partidas")]
    public GameObject[] Partidas;
    //Sistema de consejos
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;

    private ControladorCompetitivo controlador;

    /// <summary>
    /// Lets only the first unplayed match get the arrow marker; it is reset each time the screen
    /// opens.
    /// </summary>
    private bool flechaPartidaActualColocada;

    private static string PathAvatares = "Avatars/";
    private static string PathLiga = "Liga/";
    private static string PathLuchadoresSprites = "FightersSprites/";

	void Start () {
        // Every public method uses controlador, so it must be built before the HUD can be opened.
        controlador = new ControladorCompetitivo(this, this);
    }

    public void AbrirHUDCompetitivo()
    {
        HUDCompetitivo.SetActive(true);
        flechaPartidaActualColocada = false;
        // Badges and match markers are only ever switched on while filling the screen, so they are
        // cleared first.
        DesactivarCalidadLuchadorRival();
        DesactivarPartidasJugador();
        ActualizarUsuario();
        ActualizarInfoRival();
        ActualizarPartidasUsuario();

        //Mostrar consejo cara
        if (controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        }
        else
        {
            ConsejoCara.SetActive(false);
        }
    }

    void ActualizarUsuario()
    {
        this.LigaUsuario.sprite = Resources.Load<Sprite>(PathLiga + controlador.GetLigaUsuario());
        this.PuntosDivision.text = "Division points: " + controlador.GetPuntosUsuario().ToString();
        // The promotion and relegation markers show only when the controller says that move is
        // possible in the current league.
        if (controlador.PuedeAscenderLiga())
        {
            this.Ascenso.SetActive(true);
            this.PuntosAscenso.text = controlador.GetPuntosAscensoLiga().ToString();
        }
        else
        {
            this.Ascenso.SetActive(false);
        }
        if(controlador.PuedeDescenderLiga())
        {
            this.Descenso.SetActive(true);
            this.PuntosDescenso.text = controlador.GetPuntosDescensoLiga().ToString();
        }
        else
        {
            this.Descenso.SetActive(false);
        }
        // Both bars use the promotion points as their maximum. The first marks the relegation line
        // and the second the player's points, e.g. promotion 100, relegation 20, points 45 gives
        // bars at 20/100 and 45/100.
        this.BarraPermanencia.minValue = 0;
        this.BarraPermanencia.maxValue = controlador.GetPuntosAscensoLiga();
        this.BarraPermanencia.value = controlador.GetPuntosDescensoLiga();
        this.BarraPuntuacionUsuario.minValue = 0;
        this.BarraPuntuacionUsuario.maxValue = controlador.GetPuntosAscensoLiga();
        this.BarraPuntuacionUsuario.value = controlador.GetPuntosUsuario();
    }
    void ActualizarInfoRival()
    {
        NombreRival.text = controlador.GetNombreRival();
        NivelRival.text = controlador.GetNivelRival().ToString();
        this.AvatarRival.sprite =  Resources.Load<Sprite>(PathAvatares + controlador.GetAvatarRival());
        this.LigaRival.sprite = Resources.Load<Sprite>(PathLiga + controlador.GetLigaRival());

        LuchadorRival.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchadorLiderRival();
        LuchadorRival.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNiveluchadorLiderRival().ToString();
        LuchadorRival.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchadorLiderRival());

        // Quality 0 to 3 turns on the bronze, silver, gold or platinum badge;
        // DesactivarCalidadLuchadorRival cleared them all first.
        switch (controlador.GetCalidadLuchadorLiderRival())
        {
            case 0:
                LuchadorRival.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;
            case 1:
                LuchadorRival.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;
            case 2:
                LuchadorRival.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;
            case 3:
                LuchadorRival.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;

        }
    }
    void ActualizarPartidasUsuario()
    {
        for (int i = 0; i < Partidas.Length; i++)
        {
            // Each match object has children named by the integer state values; the child whose
            // name matches this match's state is switched on.
            Partidas[i].transform.Find(controlador.GetPartidaUsuario(i).ToString()).gameObject.SetActive(true);
            // The state is compared with TipoMensajeSpectator.SinJugar as an int, and the arrow
            // goes on the first unplayed match only.
            if (controlador.GetPartidaUsuario(i) == (int)TipoMensajeSpectator.SinJugar && !flechaPartidaActualColocada)
            {
                Partidas[i].transform.Find("Flecha").gameObject.SetActive(true);
                flechaPartidaActualColocada = true;
            }
            
        }
    }
    void DesactivarCalidadLuchadorRival()
    {
        LuchadorRival.transform.Find("CalidadBronce").gameObject.SetActive(false);
        LuchadorRival.transform.Find("CalidadPlata").gameObject.SetActive(false);
        LuchadorRival.transform.Find("CalidadOro").gameObject.SetActive(false);
        LuchadorRival.transform.Find("CalidadPlatino").gameObject.SetActive(false);
    }
    /// <summary>
    /// Switches off every child of each match, the arrow included, so only states set by
    /// ActualizarPartidasUsuario stay visible.
    /// </summary>
    void DesactivarPartidasJugador()
    {
        foreach (GameObject partida in Partidas)
        {
            foreach(Transform estado in partida.transform)
            {
                estado.gameObject.SetActive(false);
            }
        }
    }

    //Partida
    public void EmpezarPartidaCompetitiva()
    {
        // The controller's coroutine runs on this MonoBehaviour.
        StartCoroutine(controlador.EmpezarPartidaCompetitiva());
    }

    public int GetCargaSinOpacidadOn()
    {
        // Passes the loading flag through from the error-connection view.
        return vistaError.GetCargaSinOpacidadOn();
    }

    public void CerrarHUDCompetitivo()
    {
        HUDCompetitivo.SetActive(false);
        // Closing this screen brings the throne HUD back.
        HUDTrono.SetActive(true);
    }

    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "Here you can see your current league, your current points and your next rival.";
    }
}
