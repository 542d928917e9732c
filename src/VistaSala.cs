/*
 * Shows one room slot of the shelter and routes taps on it to the matching room window. Each
 * instance is tied to a room index, Sala, which it uses in every ControladorSala query. In Start
 * it registers itself as an observer of the shelter and of the player, asks for the room's info,
 * draws the occupant heads and, for a throne room, the three throne fighters. ActualizarSala sets
 * the room sprite from a Resources path built from the type's numeric value and, for some types,
 * the room level. It also sets the construction overlay and the throne layout. Taps go through the
 * controller, and AbrirVentana opens the window for the room's type.
 */
using UnityEngine;


[System.Serializable]
public class VistaSala : MonoBehaviour, IRefugioObservador, IJugadorObservador
{
    /// <summary>
    /// Resources folder prefixes. Room sprites load from "Salas/&lt;type number&gt;" or
    /// "Salas/&lt;type number&gt;/&lt;level&gt;".
    /// </summary>
    private static string PathSalas = "Salas/";
    private static string PathCabezas = "Cabezas/";
    private static string PathLuchadoresSprites = "FightersSprites/";

    /// <summary>
    /// Index of this room slot. It is passed to every controller query and is used to filter
    /// observer notifications.
    /// </summary>
    public int Sala;
    public VistaSalaEntrenamientoOcio VistaSalaEntrenOcio;
    public VistaCrearSala VistaCreacionSala;
	public VistaTiempoConstruirMejorarSala VistaTiempoConstrMejorarSala;

	public VistaSalaOperaciones VistaSalaOp;

	public VistaSalaFusion VistaSalaFusionar;

	public VistaSalaTienda VistaTienda;

    public VistaSalaTrono VistaTrono;

    public VistaSalaBar VistaBar;

    public VistaSalaEnfermeria VistaEnfermeria;

    private ControladorSala controlador;
    
    /*
     * Inicializa el controlador, se registra como observador y pide la info de la sala.
     */
    private void Start()
    {
        this.controlador = new ControladorSala (this);

        //Se coloca en el controlador de la sala como observador del refugio
        controlador.AñadirObservadorRefugio (this);

        //Se coloca en el controlador de la sala como observador del jugador
        controlador.AñadirObservadorJugador(this);

        //Obtiene la info de la sala
        controlador.GetInfoSala (this.Sala);

        //Actualiza caras luchadores
        ActualizarCabezasLuchadoresSala ();
        // Only throne rooms show the LuchadoresTrono group, and its positions 0, 1 and 2 are
        // filled right away.
        if (controlador.GetTipoSala (this.Sala) == TipoSala.Trono) {
            transform.Find ("LuchadoresTrono").gameObject.SetActive (true);
            ActualizarImagenLuchadorTrono (0);
            ActualizarImagenLuchadorTrono (1);
            ActualizarImagenLuchadorTrono (2);
        }
    }

    /**
     * Actualiza los datos de la sala para que su apariencia sea correcta.
     */
    public void ActualizarSala(TipoSala tipo)
    {
        // Resources.Load returns null for a path with no sprite, so a type missing from
        // GetPathImagenDefinitiva leaves the renderer with no sprite.
        GetComponent<SpriteRenderer> ().sprite = GetSpriteSala (tipo);
        // The EnObras overlay is set both ways on every update, so it disappears once construction
        // or upgrading ends.
        if(controlador.GetSalaEnConstruccionMejora (this.Sala)){
        	transform.Find ("EnObras").gameObject.SetActive (true);
        }else{
        	transform.Find ("EnObras").gameObject.SetActive (false);
        }
        if (tipo == TipoSala.Trono) {
                // Shelter level picks the throne background: level 7 gives FondoClaro and level 8
                // or more gives FondoOscuro. A second threshold at 13 swaps the Normal group for
                // Avanzado. For example, level 10 gets the dark background with the Normal group.
                if (controlador.GetNivelRefugio () < 8) { 
                    transform.Find ("LuchadoresTrono").Find ("FondoSala").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (PathSalas + ((int)tipo).ToString () + "/FondoClaro");
                } else {
                    transform.Find ("LuchadoresTrono").Find ("FondoSala").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (PathSalas + ((int)tipo).ToString () + "/FondoOscuro");
                }
                if (controlador.GetNivelRefugio () <13) { 
                    transform.Find ("LuchadoresTrono").Find ("Normal").gameObject.SetActive (true);
                    transform.Find ("LuchadoresTrono").Find ("Avanzado").gameObject.SetActive (false);
                } else {
                    transform.Find ("LuchadoresTrono").Find ("Normal").gameObject.SetActive (false);
                    transform.Find ("LuchadoresTrono").Find ("Avanzado").gameObject.SetActive (true);
                }
            // Refills the three throne images, because the visible group may have just switched
            // between Normal and Avanzado.
            ActualizarJugadorObservador ();
        }
    }

    /**
     * Obtiene el sprite de la sala pasada por parametro, cargado desde Resources.
     */
	private Sprite GetSpriteSala(TipoSala tipo)
    {
        return Resources.Load<Sprite> (GetPathImagenDefinitiva(tipo));
	}

    /**
     * Devuelve el path de la sala pulsada para cargar la imágen por parámetros
     */
    private string GetPathImagenDefinitiva(TipoSala tipo)
    {
        // Any type not listed in the switch leaves this empty, which makes Resources.Load find
        // nothing.
        string resultado = string.Empty;
        switch (tipo) {
            case TipoSala.Bloqueada:
                // Bloqueada, SinConstruir, Fusion, Faccion, Bar, Enfermeria and Tienda use one
                // sprite per type. The remaining cases add the room level as a subfolder.
                resultado = PathSalas + ((int)tipo).ToString ();
                break;

            case TipoSala.SinConstruir:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;

            case TipoSala.Pesas:
                // Level-dependent path: a type whose numeric value is 2, at level 3, gives
                // "Salas/2/3".
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;

            case TipoSala.Cardio:
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;

            case TipoSala.Meditacion:
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;

            case TipoSala.Resistencia:
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;

		case TipoSala.Operaciones:
		    resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
		break;

            case TipoSala.Fusion:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;

            case TipoSala.Ocio:
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;

            case TipoSala.Faccion:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;

            case TipoSala.Bar:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;
            case TipoSala.Enfermeria:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;
            case TipoSala.Trono:
                resultado = PathSalas + ((int)tipo).ToString () + "/" + controlador.GetNivelSala (this.Sala).ToString ();
                break;
            case TipoSala.Tienda:
                resultado = PathSalas + ((int)tipo).ToString ();
                break;

        }
        return resultado;
    }

    /*
     * Gestiona las acciones de la sala pulsada llamando al controlador para abrir una determinada ventana, o bien
     * al controlador de la de entrenamiento para empezar una mision.
     */
    public void SalaPulsada()
    {
        // Only passes the room index on; the controller decides what a tap does.
        controlador.SalaPulsada(this.Sala);
    }

    public void AbrirVentana(TipoSala tipo)
    {
        // Training, leisure, operations and fusion rooms first check for construction. Tienda,
        // Trono, Bar and Enfermeria open their windows with no such check. Any other type, such as
        // Bloqueada or Faccion, does nothing.
        switch (tipo) {
            case TipoSala.SinConstruir:
                VistaCreacionSala.AbrirVentanaCrearSala (this.Sala);
                break;
            case TipoSala.Resistencia:
                // While the room is being built or upgraded, the tap opens the timer window
                // instead of the room window.
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaEntrenOcio.SalaEntrenamientoOcioPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;
            case TipoSala.Pesas:
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaEntrenOcio.SalaEntrenamientoOcioPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;
            case TipoSala.Cardio:
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaEntrenOcio.SalaEntrenamientoOcioPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;
            case TipoSala.Meditacion:
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaEntrenOcio.SalaEntrenamientoOcioPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;
            case TipoSala.Ocio:
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaEntrenOcio.SalaEntrenamientoOcioPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;

		case TipoSala.Operaciones:
			if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
				VistaSalaOp.SalaOperacionesPulsada (this.Sala);
			} else {
				VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
			}
			break;
            
            case TipoSala.Fusion:
                if (!controlador.GetSalaEnConstruccionMejora (this.Sala)) {
                    VistaSalaFusionar.SalaFusionPulsada (this.Sala);
                } else {
                    VistaTiempoConstrMejorarSala.AbrirVentanaTiempoCrearMejorarSala (this.Sala);
                }
                break;

		case TipoSala.Tienda:
			VistaTienda.SalaTiendaPulsada (this.Sala);
			break;
        case TipoSala.Trono:
            VistaTrono.SalaTronoPulsada (this.Sala);
            break;
        case TipoSala.Bar:
            VistaBar.SalaBarPulsada (this.Sala);
            break;
        case TipoSala.Enfermeria:
            VistaEnfermeria.SalaEnfermeriaPulsada (this.Sala);
            break;
        }
    }


    private void ActualizarCabezasLuchadoresSala()
    {
        //Desactiva las imagenes de los luchadores de la sala
        for (int i = 1; i <= 4; i++) {
            transform.Find ("Cabezas").gameObject.transform.Find (i.ToString ()).gameObject.SetActive (false);
        }

        //Activa las imagenes de los luchadores que haya en la sala si los hay
        int cabezasLuchadores = controlador.GetPersonasSala (this.Sala);
        if (cabezasLuchadores > 0 ) {
            transform.Find ("Cabezas").gameObject.transform.Find (cabezasLuchadores.ToString ()).gameObject.SetActive (true);
            // A Fusion room fills children "0" and "1" from the two fusion fighters, chosen by the
            // true or false argument, whatever the count.
            if (controlador.GetTipoSala (this.Sala) == TipoSala.Fusion) {
                transform.Find ("Cabezas").gameObject.transform.Find (cabezasLuchadores.ToString ()).gameObject.transform.Find ("0").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> (PathCabezas + controlador.GetPathImagenLuchadorFusion(this.Sala, true));
                transform.Find ("Cabezas").gameObject.transform.Find (cabezasLuchadores.ToString ()).gameObject.transform.Find ("1").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> (PathCabezas + controlador.GetPathImagenLuchadorFusion(this.Sala, false));
            }
            else {
                // Other rooms get one head per occupant, looked up by occupant position.
                for (int i = 0; i < cabezasLuchadores; i++) {
                    transform.Find ("Cabezas").gameObject.transform.Find (cabezasLuchadores.ToString ()).gameObject.transform.Find (i.ToString ()).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (PathCabezas + controlador.GetPathImagenLuchador (this.Sala, i));
                }
            }
        }
    }


    /*
     * Busca el luchador que ha de ser actualizado actualmente en la sala y lo cambia
     */
    private void ActualizarImagenLuchadorTrono(int posicionActualizar)
    {
        // Uses the same level-13 threshold as ActualizarSala, so the sprite goes into whichever
        // group is visible.
        if (controlador.GetNivelRefugio () < 13) { 
            transform.Find ("LuchadoresTrono").Find ("Normal").Find (posicionActualizar.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> (PathLuchadoresSprites + controlador.GetPathImagenLuchadorTrono(posicionActualizar));
        } else {
            transform.Find ("LuchadoresTrono").Find ("Avanzado").Find (posicionActualizar.ToString()).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite> (PathLuchadoresSprites + controlador.GetPathImagenLuchadorTrono(posicionActualizar));
        }
    }

    /**
     * Actualiza la info o las cabezas de los luchadores de la sala que se pasa por
     * parámetros.
     */
    public void ActualizarRefugioObservador(int sala, bool actualizarCabezasLuchadores)
    {
        // Each room view checks the index and ignores notifications meant for other rooms.
        if (this.Sala == sala) {
            // False asks the controller for the full room info again; true only redraws the
            // occupant heads.
            if (!actualizarCabezasLuchadores) {
                controlador.GetInfoSala (this.Sala);
            } else {
                ActualizarCabezasLuchadoresSala ();
            }
        }
    }

    public void ActualizarJugadorObservador()
    {
        // Positions 0 to 2, the same three set up in Start for throne rooms.
        for (int i = 0; i < 3; i++) {
            ActualizarImagenLuchadorTrono (i);
        }
    }
}
