using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaMejorarDestruirSala : MonoBehaviour
{
    public GameObject PopUpAvisoPagar;
    public GameObject PopUpInfo;
    public VistaSalaEntrenamientoOcio VistaSalaEntrOcio;
    public VistaSalaOperaciones VistaSalaOp;
    public VistaSalaFusion VistaSalaFusionar;
    public VistaSalaTrono VistaTrono;
    public AudioSource ConstruirSonido;

    private ControladorMejorarDestruirSala controlador;
    private int salaActual;
    private int modoActual; //0 -> Entrenamiento y Ocio; 1 -> Operaciones; 2 -> Fusion; 3 -> Trono

    private void Start()
    {
        // The controller gets this view twice, likely once as view and once as the object that
        // runs its coroutines; this must stay in Start so the controller exists before any popup
        // button can call in.
        this.controlador = new ControladorMejorarDestruirSala (this, this);
    }

    /***************************************************************************************************
     * DESTRUIR SALAS REFUGIO
     ***************************************************************************************************/

    /**
     * Abre el Popup de aviso de destruir una sala del refugio.
     */
    public void AbrirPopUpDestruirSala(int sala, int modo)
    {
        // Sala and mode are kept in fields because the accept button's listener takes no arguments
        // and reads them later.
        this.salaActual = sala;
        this.modoActual = modo;
        // Only an empty room can be destroyed; any fighter inside shows the info popup instead.
        if (controlador.GetNumeroPersonasEnSala (this.salaActual) == 0) {
            ReiniciarPopUpAvisoPagar ();


            PopUpAvisoPagar.SetActive (true);
            PopUpAvisoPagar.transform.Find ("Mensaje3").gameObject.SetActive (false);
            PopUpAvisoPagar.transform.Find ("Mensaje1").GetComponent<Text> ().text = "Destroy";
            PopUpAvisoPagar.transform.Find ("Mensaje2").GetComponent<Text> ().text = controlador.GetNombreSala (this.salaActual) + "?";
            // Listeners are cleared by ReiniciarPopUpAvisoPagar first, so one accept click never
            // runs both destroy and upgrade.
            PopUpAvisoPagar.transform.Find ("Aceptar").GetComponent<Button> ().onClick.AddListener (DestruirSalaRefugio);
        } else {
            this.PopUpInfo.SetActive(true);
            this.PopUpInfo.transform.Find ("Mensaje").GetComponent<Text> ().text = "Rooms cannot be destroyed while there are fighters in them.";
        }
    }

    /**
     * Destruye una sala del refugio.
     */
    private void DestruirSalaRefugio()
    {
        PopUpAvisoPagar.SetActive (false);
        StartCoroutine (controlador.DestruirSala (salaActual));
    }

    /**
     * Llamado por el controlador cuando termina de destruir la sala; cierra
     * la ventana correspondiente al tipo de sala.
     */
    public void DestruidaSalaRefugio()
    {
        // Only modes 0 to 2 close a window here; the throne (mode 3) has no destroy branch, so
        // nothing closes for it.
        switch (modoActual) 
        {
            case 0: //Sala de Entrenamiento y Ocio
                VistaSalaEntrOcio.CerrarVentanaSala();
                break;
            case 1: //Sala de Operaciones
                VistaSalaOp.CerrarVentanaSala();
                break;
            case 2: //Sala de Fusion
                VistaSalaFusionar.CerrarVentanaSala();
                break;
        }
    }

    /***************************************************************************************************
     * MEJORAR SALAS REFUGIO
     ***************************************************************************************************/

    /**
     * Abre el Popup de aviso de mejorar una sala del refugio.
     */
    public void AbrirPopUpMejorarSala(int sala, int modo, int dinero)
    {
        this.salaActual = sala;
        this.modoActual = modo;
        if (controlador.PuedeMejorarSala (this.salaActual)) {
            ReiniciarPopUpAvisoPagar ();
            PopUpAvisoPagar.SetActive (true);
            PopUpAvisoPagar.transform.Find ("ImagenDinero").gameObject.SetActive (true);
            PopUpAvisoPagar.transform.Find ("Mensaje1").GetComponent<Text> ().text = "Upgrade";
            PopUpAvisoPagar.transform.Find ("Mensaje2").GetComponent<Text> ().text = controlador.GetNombreSala (this.salaActual) + "?";
            // The cost is shown with dots as thousand separators, e.g. 1234567 becomes
            // "1.234.567".
            PopUpAvisoPagar.transform.Find ("Mensaje3").GetComponent<Text> ().text = dinero.ToString ("#,##0").Replace (',', '.');
            PopUpAvisoPagar.transform.Find ("Aceptar").GetComponent<Button> ().onClick.AddListener (MejorarSalaRefugio);
        } else {
            // The info popup's accept listeners are cleared so an earlier handler does not run
            // when the message is closed.
            this.PopUpInfo.transform.Find ("Aceptar").GetComponent<Button> ().onClick.RemoveAllListeners ();
            this.PopUpInfo.SetActive(true);
            this.PopUpInfo.transform.Find ("Mensaje").GetComponent<Text> ().text = "You haven't got enough currency to upgrade this room.";
        }
    }

    /**
     * Mejora una sala del refugio.
     */
    private void MejorarSalaRefugio()
    {
        PopUpAvisoPagar.SetActive (false);
        // Occupancy is checked again at confirm time, after the cost check, since fighters may
        // have entered while the popup was open.
        if (controlador.GetNumeroPersonasEnSala (this.salaActual) == 0) 
        {
            StartCoroutine (controlador.MejorarSala (salaActual));
        } else 
        {
            this.PopUpInfo.transform.Find ("Aceptar").GetComponent<Button> ().onClick.RemoveAllListeners ();
            this.PopUpInfo.SetActive(true);
            this.PopUpInfo.transform.Find ("Mensaje").GetComponent<Text> ().text = "Rooms cannot be upgraded while there are fighters in them.";
        }
    }

    /**
     * Llamado por el controlador cuando termina de mejorar la sala; cierra o
     * actualiza la ventana correspondiente al tipo de sala.
     */
    public void MejoradaSalaRefugio()
    {
        // Mode 2 (fusion) is not handled after an upgrade, so no window changes for it; the build
        // sound still plays for every mode.
        switch (modoActual) 
        {
            case 0: //Sala de Entrenamiento y Ocio
                VistaSalaEntrOcio.CerrarVentanaSala();
                break;
            case 1: //Sala de Operaciones
                VistaSalaOp.CerrarVentanaSala();
                break;
            case 3: //Sala de Trono
                VistaTrono.ActualizarInfoSala ();
                break;
        }
        ConstruirSonido.Play();
    }

    /*
     * Reinicia el popup de pagar, borrando los listeners del boton de aceptar
     * y desactivando las cosas que no sirven.
     */
    private void ReiniciarPopUpAvisoPagar()
    {
        // Every caller runs this before showing the popup: it drops old accept handlers and hides
        // the money and tooth images, which each caller turns back on as it needs.
        PopUpAvisoPagar.transform.Find ("Aceptar").GetComponent<Button> ().onClick.RemoveAllListeners ();
        PopUpAvisoPagar.transform.Find ("ImagenDinero").gameObject.SetActive (false);
        PopUpAvisoPagar.transform.Find ("ImagenDiente").gameObject.SetActive (false);
        PopUpAvisoPagar.transform.Find ("Mensaje3").gameObject.SetActive (true);
    }
}
