/*
 * Drives the treasure-box screen: it shows four box slots, lets the player start opening a box,
 * finish it early by paying teeth or by watching a rewarded video, and then shows the rewards.
 * Each UI action is handed to a ControladorCajas built in Start, mostly by running one of its
 * coroutines on this MonoBehaviour; the controller gets this view in its constructor, which gives
 * it the public Mostrar and Abrir methods. The view registers as a time observer, so countdowns
 * refresh on each tick while the HUD is open. posicionCajaActual is shared state: the finish-time
 * panel sets it, and the payment, tick and video paths read it. All confirmations reuse one
 * PopUpAviso, whose Aceptar listeners are cleared before each new one is added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaCajas : MonoBehaviour, ITiempoObservador
{
    /// <summary>
    /// Root of the boxes screen; ActualizarTiempoObservador refreshes countdowns only while this is
    /// active.
    /// </summary>
    public GameObject HUDCajas;
    public GameObject AvisoCajaNueva;
    /// <summary>
    /// Slot objects, each with children named HuecoCaja, InfoCaja, AbriendoCaja and CajaAbierta,
    /// looked up by name. MostrarCajasCorrespondientes reads indices 0 to 3, so at least four are
    /// needed.
    /// </summary>
    public GameObject[] Cajas;
    public GameObject PopUpAviso;
    public GameObject PanelAcabarTiempoCaja;
    public GameObject PanelRecompensas;
    /// <summary>
    /// Each reward array is indexed by posicionRecompensa, so an array must have a panel for every
    /// reward position the caller passes.
    /// </summary>
    public GameObject[] PanelRecompensaLuchador;
    public GameObject[] PanelRecompensaObjeto;
    public GameObject[] PanelRecompensaMovimiento;
    public GameObject[] PanelRecompensaDinero;
    public GameObject[] PanelRecompensaAvatar;
    public VistaSalaTienda vistaTienda;
    /// <summary>
    /// Shop room index passed to vistaTienda.SalaTiendaPulsada when a popup sends the player to the
    /// shop.
    /// </summary>
    public int salaTienda;
    public ControlCamara controlCamara;
    public AudioSource CofreAbierto;
    /// <summary>
    /// Indexed by box quality in ReproducirAnimCaja, so it needs one entry per quality value.
    /// </summary>
    public GameObject[] AnimacionCajas;
    //Sistema de consejos
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;

    private ControladorCajas controlador;

    /// <summary>
    /// Slot shown in the finish-time panel. AbrirPanelTerminarTiempoCaja sets it, and the teeth
    /// payment, the tick refresh and the video reward all use it afterwards.
    /// </summary>
    private int posicionCajaActual;

    /// <summary>
    /// Resources folder prefixes; a sprite path is the prefix plus a quality, ID or name from the
    /// controller, e.g. "Cajas/" plus quality 2 gives "Cajas/2".
    /// </summary>
    private static string PathCajas = "Cajas/";
    private static string PathNaturalezas = "Naturalezas/";
    private static string PathEquipamiento = "Equipamiento/";
    private static string PathLuchadoresSprites = "FightersSprites/";
    private static string PathAvatares = "Avatars/";

	void Start () {
        // Every public method here goes through controlador, so it must be built before any button
        // handler or callback runs.
        controlador = new ControladorCajas(this, this);
        // After this, the controller's time ticks arrive in ActualizarTiempoObservador.
        controlador.AñadirTiempoObservador(this);

        // The controller reports flags as ints, with 1 meaning set, here a pending new-box notice.
        if (controlador.GetCajaNuevaAviso() == 1)
        {
            AvisoCajaNueva.SetActive(true);
        }
	}
	
    public void AbrirHUDCajas()
    {
        //Mostrar consejo cara
        if (controlador.HayConsejosSalas())
        {
            // The face hint shows only while the controller has room tips to give.
            ConsejoCara.SetActive(true);
        }
        else
        {
            ConsejoCara.SetActive(false);
        }

        HUDCajas.SetActive(true);
        MostrarCajasCorrespondientes();
        // Camera control is off while the box screen is open; CerrarHUDCajas and
        // CerrarPanelRecompensaCaja turn it back on.
        controlCamara.enabled = false;

        // Opening the screen counts as seeing the new box, so the notice is hidden and the
        // controller coroutine clears the stored flag.
        if(controlador.GetCajaNuevaAviso() == 1)
        {
            AvisoCajaNueva.SetActive(false);
            StartCoroutine(controlador.SetCajaNuevaAviso());
        }
    }
    public void MostrarCajasCorrespondientes()
    {
        // Loops over exactly four slots; an ID of -1 marks an empty slot, which shows only its
        // HuecoCaja placeholder.
        for (int i = 0; i < 4; i++)
        {
            if(controlador.GetIDCaja(i) != -1)
            {
                ActualizarCaja(Cajas[i], i);
            }
            else
            {
                Cajas[i].transform.Find("HuecoCaja").gameObject.SetActive(true);
                Cajas[i].transform.Find("InfoCaja").gameObject.SetActive(false);
                Cajas[i].transform.Find("AbriendoCaja").gameObject.SetActive(false);
                Cajas[i].transform.Find("CajaAbierta").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Puts a slot in one of three states and leaves exactly one of its four children active:
    /// opening (AbriendoCaja with a countdown), finished (CajaAbierta, ready to collect) or idle
    /// (InfoCaja with the wait time).
    /// </summary>
    void ActualizarCaja(GameObject obj, int posicionCaja)
    {
        if (controlador.GetAbriendoCaja(posicionCaja) == 1)
        {
            obj.transform.Find("HuecoCaja").gameObject.SetActive(false);
            obj.transform.Find("InfoCaja").gameObject.SetActive(false);

            // GetCajaTerminada of 0 means the opening box still has time left.
            if (controlador.GetCajaTerminada(posicionCaja) == 0)
            {
                obj.transform.Find("CajaAbierta").gameObject.SetActive(false);
                GameObject abriendoCaja = obj.transform.Find("AbriendoCaja").gameObject;
                abriendoCaja.SetActive(true);
                abriendoCaja.transform.Find("Caja").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(posicionCaja));
                abriendoCaja.transform.Find("TiempoRestante").GetComponent<Text>().text = "Open now: " + controlador.GetTiempoCaja(posicionCaja);
            }
            else
            {
                obj.transform.Find("AbriendoCaja").gameObject.SetActive(false);
                GameObject cajaAbierta = obj.transform.Find("CajaAbierta").gameObject;
                cajaAbierta.SetActive(true);
                cajaAbierta.transform.Find("Caja").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(posicionCaja));
            }
        }
        else
        {
            GameObject infoCaja = obj.transform.Find("InfoCaja").gameObject;
            infoCaja.SetActive(true);

            obj.transform.Find("HuecoCaja").gameObject.SetActive(false);
            obj.transform.Find("AbriendoCaja").gameObject.SetActive(false);
            obj.transform.Find("CajaAbierta").gameObject.SetActive(false);

            // While some box is opening, idle boxes are dimmed to 30% alpha, show the lock and
            // have their start button disabled. The button comes back only once no box is opening.
            if(controlador.GetAbriendoAlgunaCaja() == 1)
            {
                infoCaja.transform.Find("Caja").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(posicionCaja));
                // Only alpha changes; the image keeps its colour.
                infoCaja.transform.Find("Caja").GetComponent<Image>().color = new Color(
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.r, 
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.g, 
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.b, 
                    0.3f);
                infoCaja.transform.Find("Cerradura").gameObject.SetActive(true);
                infoCaja.transform.Find("EmpezarAbrirCaja").GetComponent<Button>().interactable = false;
                infoCaja.transform.Find("TiempoAbrirCaja").GetComponent<Text>().text = "Wait time: " 
                + controlador.GetTiempoCaja(posicionCaja);
            }
            else
            {
                infoCaja.transform.Find("Caja").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(posicionCaja));
                 // Alpha is reset to 1 because this same Image may have been dimmed by the branch
                 // above on an earlier refresh.
                 infoCaja.transform.Find("Caja").GetComponent<Image>().color = new Color(
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.r, 
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.g, 
                    infoCaja.transform.Find("Caja").GetComponent<Image>().color.b, 
                    1f);
                infoCaja.transform.Find("Cerradura").gameObject.SetActive(false);
                infoCaja.transform.Find("EmpezarAbrirCaja").GetComponent<Button>().interactable = true;
                infoCaja.transform.Find("TiempoAbrirCaja").GetComponent<Text>().text = "Wait time: " + controlador.GetTiempoCaja(posicionCaja);
            }
        }
    }

    /// <summary>
    /// Runs on each time tick while the HUD is open. It updates the countdown of every opening box
    /// and swaps a finished box from AbriendoCaja to CajaAbierta.
    /// </summary>
    void ActualizarCajaAbriendose()
    {
        for (int i = 0; i < Cajas.Length; i++)
        {
            if (controlador.GetIDCaja(i) != -1 && controlador.GetAbriendoCaja(i) == 1)
            {
                if (controlador.GetCajaTerminada(i) == 0)
                {
                    Cajas[i].transform.Find("AbriendoCaja").transform.Find("TiempoRestante").GetComponent<Text>().text =
                        "Open now: " + controlador.GetTiempoCaja(i);
                }
                else
                {
                    // The activeSelf check makes the swap run only on the first tick after the box
                    // finishes, not reload the sprite on every tick.
                    if (Cajas[i].transform.Find("AbriendoCaja").gameObject.activeSelf)
                    {
                        Cajas[i].transform.Find("AbriendoCaja").gameObject.SetActive(false);
                        Cajas[i].transform.Find("CajaAbierta").gameObject.SetActive(true);
                        Cajas[i].transform.Find("CajaAbierta").gameObject.transform.Find("Caja").GetComponent<Image>().sprite =
                            Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(i));

                        // Once a box is finished there is no time left to pay for, so the
                        // finish-time panel is closed.
                        if (PanelAcabarTiempoCaja.gameObject.activeSelf)
                        {
                            PanelAcabarTiempoCaja.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void ComprarCajas()
    {
        // PopUpAviso is shared by several prompts; without clearing, listeners from earlier
        // prompts would also fire on Aceptar.
        PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        PopUpAviso.SetActive(true);
        PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Do you want to buy a treasure box?";
        PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
    }
    /// <summary>
    /// Leaves the box HUD for the shop: it opens room salaTienda and its loot panel.
    /// </summary>
    void LlevarATienda()
    {
        PopUpAviso.SetActive(false);
        HUDCajas.SetActive(false);
        vistaTienda.SalaTiendaPulsada(salaTienda);
        vistaTienda.BotinAbrirPanel(true);
    }

    public void AbrirPanelEmpezarAbrirCaja(int posicionCaja)
    {
        PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        PopUpAviso.SetActive(true);
        PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "Do you want to open this box?";
        // The lambda captures posicionCaja, so the shared Aceptar button starts the slot that was
        // tapped.
        PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() =>
        {
            EmpezarAbrirCaja(posicionCaja);
        });
    }
    void EmpezarAbrirCaja(int posicionCaja)
    {
        PopUpAviso.SetActive(false);
        // The controller's coroutine runs on this MonoBehaviour; the slots refresh only through
        // later calls such as the tick or MostrarCajasCorrespondientes.
        StartCoroutine(controlador.EmpezarAbrirCaja(posicionCaja));
    }

    /// <summary>
    /// Remembers the slot so that the later payment, refresh and video steps act on the same box.
    /// </summary>
    public void AbrirPanelTerminarTiempoCaja(int posicionCaja)
    {
        posicionCajaActual = posicionCaja;

        PanelAcabarTiempoCaja.SetActive(true);
        PanelAcabarTiempoCaja.transform.Find("Caja").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathCajas + controlador.GetCalidadCaja(posicionCajaActual));
        PanelAcabarTiempoCaja.transform.Find("TiempoRestante").GetComponent<Text>().text = "Time left: " + controlador.GetTiempoCaja(posicionCajaActual);
        // The teeth price comes from GetDientesPorTiempo for this slot's remaining time.
        PanelAcabarTiempoCaja.transform.Find("PagarDientes").GetComponentInChildren<Text>().text = "Finish now: " +  controlador.GetDientesPorTiempo(posicionCajaActual).ToString();
    }
    /// <summary>
    /// Called on ticks while the panel is open, so the price and remaining time keep following the
    /// countdown.
    /// </summary>
    void ActualizarPanelAcabarTiempoCaja()
    {
        PanelAcabarTiempoCaja.transform.Find("PagarDientes").GetComponentInChildren<Text>().text = "Finish now: " +  controlador.GetDientesPorTiempo(posicionCajaActual).ToString();
        PanelAcabarTiempoCaja.transform.Find("TiempoRestante").GetComponent<Text>().text = "Time left: " + controlador.GetTiempoCaja(posicionCajaActual);
    }

    public void PagarDientesTerminarTiempoCaja()
    {
        // The price is read again at click time, so the charge matches the time left at the moment
        // of paying, not when the panel was last drawn.
        int dientes = controlador.GetDientesPorTiempo(posicionCajaActual);
        // The panel closes only when the player can afford the price; otherwise the shared popup
        // offers to go to the shop for teeth.
        if (controlador.PuedeAcabarTiempoCaja(dientes))
        {
            PanelAcabarTiempoCaja.SetActive(false);
            StartCoroutine(controlador.TerminarTiempoCaja(posicionCajaActual, dientes));
        }
        else
        {
            //Mostrar mensaje de si quieres comprar mas dientes y llevar a la tienda cuando aceptas
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough teeth. Do you want to buy some teeth?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }
    }

    public void EsperarCargarAnuncio()
    {
        StartCoroutine(controlador.EsperarTerminarCargarVideo());
    }
    public void VerAnuncioReducirTiempo(bool videoCargado)
    {
        // The video is tied to the ID of the box being opened, while EsperarTerminarVideo later
        // applies the reduction to posicionCajaActual.
        controlador.EmpezarVerVideoRecompensa(controlador.GetIDCajaAbriendose(), videoCargado);
        StartCoroutine(EsperarTerminarVideo());
    }

    /// <summary>
    /// Polls once per frame until the video is closed or fully watched. Only a watched video closes
    /// the panel and reduces the box time; closing it early leaves the panel open.
    /// </summary>
    IEnumerator EsperarTerminarVideo()
    {
        while (!controlador.GetVideoCerradoRecompensa() && !controlador.GetVideoVistoRecompensa())
        {
            yield return null;
        }

        if (controlador.GetVideoVistoRecompensa())
        {
            PanelAcabarTiempoCaja.SetActive(false);
            StartCoroutine(controlador.ActualizarReducirTiempoFinalCaja(posicionCajaActual));
        }
    }

    public void AbrirCaja(int posicionCaja)
    {
       StartCoroutine(controlador.AbrirCaja(posicionCaja));
    }

    /// <summary>
    /// Fills the fighter panel at posicionRecompensa. Quality 0 to 3 turns on the bronze, silver,
    /// gold or platinum badge; any other value shows none.
    /// </summary>
    public void MostrarRecompensaCajaLuchador(int idLuchador, int posicionRecompensa)
    {
        PanelRecompensaLuchador[posicionRecompensa].SetActive(true);
        PanelRecompensaLuchador[posicionRecompensa].transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(idLuchador);
        PanelRecompensaLuchador[posicionRecompensa].transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(idLuchador);
        PanelRecompensaLuchador[posicionRecompensa].transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(idLuchador).ToString();
        PanelRecompensaLuchador[posicionRecompensa].transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(idLuchador));
        PanelRecompensaLuchador[posicionRecompensa].transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(idLuchador));

        // This only switches badges on, so CerrarPanelRecompensaCaja must switch them off again or
        // a reused panel could show two badges.
        switch (controlador.GetCalidadLuchador(idLuchador))
        {
            case 0:
                PanelRecompensaLuchador[posicionRecompensa].transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;
            case 1:
                PanelRecompensaLuchador[posicionRecompensa].transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;
            case 2:
                PanelRecompensaLuchador[posicionRecompensa].transform.Find("CalidadOro").gameObject.SetActive(true);
                break;
            case 3:
                PanelRecompensaLuchador[posicionRecompensa].transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }
    }
    public void MostrarRecompensaCajaObjeto(int idObjeto, int posicionRecompensa)
    {
        PanelRecompensaObjeto[posicionRecompensa].SetActive(true);
        PanelRecompensaObjeto[posicionRecompensa].transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreObjeto(idObjeto);
        PanelRecompensaObjeto[posicionRecompensa].transform.Find("InfoObjeto").GetComponent<Text>().text = controlador.GetInfoObjeto(idObjeto);
        PanelRecompensaObjeto[posicionRecompensa].transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelObjeto(idObjeto).ToString();
        // The object's sprite file is named by its numeric ID.
        PanelRecompensaObjeto[posicionRecompensa].transform.Find("ImagenObjeto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathEquipamiento + idObjeto.ToString());
    }
    public void MostrarRecompensaCajaMovimiento(int naturalezaMovimiento, int idMovimiento, int posicionRecompensa)
    {
        PanelRecompensaMovimiento[posicionRecompensa].SetActive(true);
        PanelRecompensaMovimiento[posicionRecompensa].transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreMovimiento(naturalezaMovimiento, idMovimiento);
        PanelRecompensaMovimiento[posicionRecompensa].transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelMovimiento(naturalezaMovimiento, idMovimiento).ToString();
        PanelRecompensaMovimiento[posicionRecompensa].transform.Find("Tipo").GetComponent<Text>().text = controlador.GetTipoMovimiento(naturalezaMovimiento, idMovimiento);
        // "#,##0" groups thousands with the culture's separator, and commas are then turned into
        // dots. With a comma separator, 12345 becomes "12,345", then "12.345".
        PanelRecompensaMovimiento[posicionRecompensa].transform.Find("Poder").GetComponent<Text>().text = "Power " + controlador.GetPoderMovimiento(naturalezaMovimiento, idMovimiento).ToString("#,##0").Replace(',', '.');
        PanelRecompensaMovimiento[posicionRecompensa].transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaMovimiento(naturalezaMovimiento, idMovimiento));
    }
    public void MostrarRecompensaCajaDinero(int dinero, int posicionRecompensa)
    {
        PanelRecompensaDinero[posicionRecompensa].SetActive(true);
        PanelRecompensaDinero[posicionRecompensa].transform.Find("Dinero").GetComponent<Text>().text = dinero.ToString();
    }
    public void MostrarRecompensaCajaAvatar(int idAvatar, int posicionRecompensa)
    {
        PanelRecompensaAvatar[posicionRecompensa].SetActive(true);
        // The avatar sprite file is named by its numeric ID.
        PanelRecompensaAvatar[posicionRecompensa].transform.Find("Avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathAvatares + idAvatar.ToString());
    }

    /// <summary>
    /// Hides every reward panel and clears all four fighter badges so the next box starts clean,
    /// then gives camera control back.
    /// </summary>
    public void CerrarPanelRecompensaCaja()
    {
        foreach (GameObject panel in PanelRecompensaLuchador)
        {
            panel.transform.Find("CalidadBronce").gameObject.SetActive(false);
            panel.transform.Find("CalidadPlata").gameObject.SetActive(false);
            panel.transform.Find("CalidadOro").gameObject.SetActive(false);
            panel.transform.Find("CalidadPlatino").gameObject.SetActive(false);
            panel.SetActive(false);
        }
        foreach (GameObject panel in PanelRecompensaObjeto)
        {
            panel.SetActive(false);
        }
        foreach (GameObject panel in PanelRecompensaMovimiento)
        {
            panel.SetActive(false);
        }
        foreach(GameObject panel in PanelRecompensaDinero)
        {
            panel.SetActive(false);
        }
        foreach(GameObject panel in PanelRecompensaAvatar)
        {
            panel.SetActive(false);
        }
        PanelRecompensas.SetActive(false);
        controlCamara.enabled = true;
    }

    /// <summary>
    /// The box HUD is hidden while the rewards are shown; CerrarPanelRecompensaCaja closes the
    /// rewards and gives camera control back.
    /// </summary>
    public void AbrirPanelRecompensasCaja()
    {
        PanelRecompensas.SetActive(true);
        HUDCajas.SetActive(false);
        CofreAbierto.Play();
    }

    //ANIM CAJA ABERTURA
    public void ReproducirAnimCaja(int calidadCaja)
    {
        // Quality is used directly as an index into AnimacionCajas.
        AnimacionCajas[calidadCaja].SetActive(true);
    }

    //CAJA NUEVA AVISO

    public void ActivarAvisoCajaNueva()
    {
        AvisoCajaNueva.SetActive(true);
    }

    public void CerrarHUDCajas()
    {
        HUDCajas.SetActive(false);
        // Undoes the camera lock set in AbrirHUDCajas.
        controlCamara.enabled = true;
    }
    /// <summary>
    /// Observer callback for each time tick; it does nothing unless the box HUD is visible and a
    /// box is opening.
    /// </summary>
    public void ActualizarTiempoObservador()
    {
        if (HUDCajas.gameObject.activeSelf && controlador.GetAbriendoAlgunaCaja() == 1)
        {
            ActualizarCajaAbriendose();

            if (PanelAcabarTiempoCaja.gameObject.activeSelf)
            {
                ActualizarPanelAcabarTiempoCaja();
            }
        }
    }

    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "Boxes give random rewards, the rewards are better when the quality of the box is better.";
    }

}
