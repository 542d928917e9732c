/*
 * Drives the bar room's menus: opening the room, picking one of three game modes, filling up to
 * three fighter slots and starting the fight through the controller. Each mode handler stores a
 * mode number in modo (0 quick fight, 1 club, 2 king of the streets), resets the three slots to -1
 * and shows their pick buttons. Picking a slot opens the shared scroll view list, and
 * LuchadorBarSeleccionado then fills that slot, counts it and may unlock the fight button.
 * EmpezarPelea and the close handlers branch on modo, so a mode handler must run before them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
//Vista de la sala del bar
public class VistaSalaBar : MonoBehaviour
{
    public GameObject HUDBar;
    public GameObject HUDScrollView;
    public Text Nombre;
    public GameObject Modos;
    
    //Referente al modo Club
    public GameObject SeleccionLuchadores;
    /// <summary>
    /// Fighter id for each of the three slots, where -1 marks an empty slot; it is created in
    /// Start, so the mode handlers depend on Start having run.
    /// </summary>
    private int[] idLuchadores;
    /// <summary>
    /// Picks made since the last reset; ActivarPelear compares it with 1 or 3 to unlock the fight
    /// button.
    /// </summary>
    private int luchadoresSeleccionados;
    public GameObject[] Luchadores;
    public Button Pelear;

    //referente al modo Club
    public GameObject DesplegableModoClub;
    public GameObject[] RetosModoClub;

    private ControladorSalaBar controlador;
    private int salaActual;
    /// <summary>
    /// 0 quick fight, 1 club, 2 king of the streets; read by ActivarPelear, EmpezarPelea and
    /// CerrarSeleccionLuchadores.
    /// </summary>
    private int modo;
    /// <summary>
    /// Challenge index from RetoModoClubPulsado, passed on only when club mode starts.
    /// </summary>
    private int retoModoClub;

    //Datos para mostrar mejor recompensa survival
    public Text RecordSurvival;

    //Comportamientos del script para añadir listener
    public VistaScrollView VistaScrollView;

    //Referencia al control de la camara
    public ControlCamara controlCamara;

    //Error de red
    public VistaErrorConexion vistaError;
    //Consejo para los usuario sobre las salas
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;

    /// <summary>
    /// Resources folder prefix; a fighter's sprite is loaded from this plus the image path the
    /// controller returns.
    /// </summary>
    private static string PathLuchadoresSprites = "FightersSprites/";

  
    void Start() {
        this.controlador = new ControladorSalaBar(this, this);
        idLuchadores = new int[] {-1,-1,-1};
    }


    /**
     * 
     * Métodos que se llaman en pulsación de ciertos botones
     * 
     * **/

    public void SalaBarPulsada(int sala) {
        salaActual = sala;
        HUDBar.SetActive(true);
        // Camera control stays off while the bar HUD is open and is turned back on in
        // CerrarHUDBar.
        controlCamara.enabled = false;

        // Shows the stored best survival score, or 0 if none has been saved.
        RecordSurvival.text = PlayerPrefs.GetInt("RecordSurvival", 0).ToString();

        // The hint face is set on every opening, so its state from an earlier visit does not
        // linger.
        if (controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        }
        else
        {
            ConsejoCara.SetActive(false);
        }

    }

    public void QuickFightPulsado() {
        modo = 0;

        Nombre.text = "Quick fight";
        // Locked until ActivarPelear sees the single pick this mode needs.
        Pelear.interactable = false;

        Modos.SetActive(false);

        SeleccionLuchadores.SetActive(true);

        // Quick fight uses only the first slot, so the other two are hidden.
        Luchadores[0].SetActive(true);
        Luchadores[1].SetActive(false);
        Luchadores[2].SetActive(false);


        this.idLuchadores[0] = -1;
        this.idLuchadores[1] = -1;
        this.idLuchadores[2] = -1;
        this.luchadoresSeleccionados = 0;

        this.ActivarDesactivarSeleccionarLuchador(Luchadores[0], true);


    }


    public void ClubModePulsado() {
        modo = 1;
        Nombre.text = "Club mode";

        Modos.SetActive(false);

        ActivarDesactivarRetosModoClub();
        DesplegableModoClub.SetActive(true);
    }

    /// <summary>
    /// Unlocks the first GetNivelRefugio challenges and locks the rest: with level 2 and five
    /// challenges, entries 0 and 1 get the available panel and an active select button, while
    /// entries 2 to 4 get the locked panel and unlock level. The second loop starts where the first
    /// stops, so each entry is set once.
    /// </summary>
    private void ActivarDesactivarRetosModoClub() {
        //En función del nivel del refugio podrá acceder a estar salas o no
        for(int i = 0; i < controlador.GetNivelRefugio(); i++) {
            RetosModoClub[i].transform.Find("PanelDisponible").gameObject.SetActive(true);
            RetosModoClub[i].transform.Find("PanelBloqueado").gameObject.SetActive(false);
            RetosModoClub[i].transform.Find("DesbloqueableNivel").gameObject.SetActive(false);
            RetosModoClub[i].transform.Find("Seleccionar").GetComponent<Button>().interactable = true;
        }

        for(int i = controlador.GetNivelRefugio(); i < RetosModoClub.Length; i++) {
            RetosModoClub[i].transform.Find("PanelDisponible").gameObject.SetActive(false);
            RetosModoClub[i].transform.Find("PanelBloqueado").gameObject.SetActive(true);
            RetosModoClub[i].transform.Find("DesbloqueableNivel").gameObject.SetActive(true);
            RetosModoClub[i].transform.Find("Seleccionar").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Leaves modo at the 1 set by ClubModePulsado and clears all three slots, since club mode
    /// needs three fighters.
    /// </summary>
    public void RetoModoClubPulsado(int reto) {
        retoModoClub = reto;

        Pelear.interactable = false;

        DesplegableModoClub.SetActive(false);

        SeleccionLuchadores.SetActive(true);

        Luchadores[0].SetActive(true);
        Luchadores[1].SetActive(true);
        Luchadores[2].SetActive(true);


        this.idLuchadores[0] = -1;
        this.idLuchadores[1] = -1;
        this.idLuchadores[2] = -1;
        this.luchadoresSeleccionados = 0;

        this.ActivarDesactivarSeleccionarLuchador(Luchadores[0], true);
        this.ActivarDesactivarSeleccionarLuchador(Luchadores[1], true);
        this.ActivarDesactivarSeleccionarLuchador(Luchadores[2], true);

    }

    public void KingOfStreetsPulsado() {
        modo = 2;
        Nombre.text = "King of the streets";

        Pelear.interactable = false;

        Modos.SetActive(false);

        SeleccionLuchadores.SetActive(true);

        Luchadores[0].SetActive(true);
        Luchadores[1].SetActive(true);
        Luchadores[2].SetActive(true);

        this.idLuchadores[0] = -1;
        this.idLuchadores[1] = -1;
        this.idLuchadores[2] = -1;

        this.luchadoresSeleccionados = 0;

        this.ActivarDesactivarSeleccionarLuchador(Luchadores[0], true);
        this.ActivarDesactivarSeleccionarLuchador(Luchadores[1], true);
        this.ActivarDesactivarSeleccionarLuchador(Luchadores[2], true);

    }

    /// <summary>
    /// Switches a slot between its empty state (pick button) and its filled state (fighter card);
    /// true means empty.
    /// </summary>
    private void ActivarDesactivarSeleccionarLuchador(GameObject obj, bool activar) {
        if (activar) {
            obj.transform.Find("Seleccionar").gameObject.SetActive(true);
            obj.transform.Find("Luchador").gameObject.SetActive(false);
        } else {
            obj.transform.Find("Seleccionar").gameObject.SetActive(false);
            obj.transform.Find("Luchador").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// All four rarity badges are cleared first because the same card is reused across picks; only
    /// the badge matching the cast rarity is turned back on, so an unlisted value leaves none
    /// shown.
    /// </summary>
    private void ActualizarInfoLuchador(GameObject obj, int luchador) {

        obj.transform.Find("CalidadBronce").gameObject.SetActive(false);
        obj.transform.Find("CalidadPlata").gameObject.SetActive(false);
        obj.transform.Find("CalidadOro").gameObject.SetActive(false);
        obj.transform.Find("CalidadPlatino").gameObject.SetActive(false);


        obj.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(luchador);
        obj.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(luchador).ToString();
        obj.transform.Find("Foto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(luchador));
        RarezaLuchador rareza = (RarezaLuchador)controlador.GetCalidadLuchador(luchador);
        switch (rareza) {
            case RarezaLuchador.Comun:
                obj.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;

            case RarezaLuchador.Raro:
                obj.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;

            case RarezaLuchador.Epico:
                obj.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;

            case RarezaLuchador.Legendario:
                obj.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
                

        }
    }

    /// <summary>
    /// Only ever enables the button; it is disabled when a mode or challenge is chosen. Quick fight
    /// needs one pick, while club and king of the streets need three.
    /// </summary>
    private void ActivarPelear() {
        switch (modo) {
            //Quick Fight
            case 0:
                //solo con la primera posicion es suficiente
                if (luchadoresSeleccionados == 1) {
                    Pelear.interactable = true;
                }
                break;

            //Club
            case 1:
                if (luchadoresSeleccionados == 3) {
                    Pelear.interactable = true;
                }
                break;

            //King of the Street
            case 2:
                if (luchadoresSeleccionados == 3) {
                    Pelear.interactable = true;
                }
                break;
               
        }
    }


    /// <summary>
    /// The back-button listener added here is removed in CerrarListaLuchadoresBar, so listeners do
    /// not pile up across openings.
    /// </summary>
    public void SeleccionarLuchadorBar(int posicion) {
        HUDBar.SetActive(false);
        HUDScrollView.SetActive(true);

        VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaLuchadoresBar);

        // The current picks are passed along with the slot number.
        VistaScrollView.MostrarLuchadoresBar(posicion, idLuchadores);
    }

    /// <summary>
    /// Stores the pick, flips the slot to its card, raises the count, fills the card and rechecks
    /// the button; in club mode the third pick brings the count to 3 and unlocks fighting.
    /// </summary>
    public void LuchadorBarSeleccionado(int luchador, int posicion) {
        idLuchadores[posicion] = luchador;

        this.ActivarDesactivarSeleccionarLuchador(Luchadores[posicion], false);
        luchadoresSeleccionados++;
        //Actualizar la información del luchador
        this.ActualizarInfoLuchador(Luchadores[posicion].transform.Find("Luchador").gameObject, idLuchadores[posicion]);
        //activar el boton
        this.ActivarPelear();
    }

    /// <summary>
    /// Each mode starts its controller coroutine on this component; quick fight passes only slot 0,
    /// and club mode also passes the chosen challenge.
    /// </summary>
    public void EmpezarPelea() {
        switch (modo) {
            case 0:
                StartCoroutine(controlador.EmpezarFastFight(idLuchadores[0]));
                break;
            case 1:
                StartCoroutine(controlador.EmpezarClubMode(idLuchadores[0], idLuchadores[1], idLuchadores[2], retoModoClub));
                break;
            case 2:
                StartCoroutine(controlador.EmpezarKingOfTheStreets(idLuchadores[0], idLuchadores[1], idLuchadores[2]));
                break;

        }
    }

    /// <summary>
    /// Passes through to the network error view.
    /// </summary>
    public int GetCargaSinOpacidadOn() {
        return vistaError.GetCargaSinOpacidadOn();
    }

    /***
     * 
     * Cerrar las ventanas actuales
     * 
     ***/

    public void CerrarListaLuchadoresBar() {
        this.HUDScrollView.SetActive(false);
        VistaScrollView.EliminarObjetosScroll();

        // Detached so the next SeleccionarLuchadorBar does not attach a second copy.
        VistaScrollView.GetBotonVolver().onClick.RemoveListener(CerrarListaLuchadoresBar);

        this.HUDBar.SetActive(true);
    }

    /// <summary>
    /// Going back from fighter selection returns quick fight and king of the streets to the mode
    /// list, and club mode to its challenge list.
    /// </summary>
    public void CerrarSeleccionLuchadores() {
        switch (modo) {

            case 0:
                this.SeleccionLuchadores.SetActive(false);
                this.Modos.SetActive(true);
                break;

            case 1:
                this.SeleccionLuchadores.SetActive(false);
                this.DesplegableModoClub.SetActive(true);
                break;

            case 2:
                this.SeleccionLuchadores.SetActive(false);
                this.Modos.SetActive(true);
                break;
        }
    }

    public void CerrarHUDBar() {
        HUDBar.SetActive(false);
        controlCamara.enabled = true;
    }

    /*****
     * 
     * Consejo Sala
     *
     * 
     * 
     * 
     * **/

    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "Here you can play the fast fight, club and survival modes.";
    }
}
