using UnityEngine;
using UnityEngine.UI;

/*
 * COMENTARIO: Clase que hace de controlador de la vista HUDPrincipal
 */
[System.Serializable]
public class VistaHUDPrincipal : MonoBehaviour, IMonedaObservador
{
    public GameObject HUDPrincipal;
    public GameObject HUDScrollView;
    public Text InfoDinero;
    public Text InfoDientes;
    public Text InfoObreros;
    public VistaScrollView VistaScrollView;
    public VistaSalaTienda vistaTienda;
    public int salaTienda;
    public ControlCamara controlCamara;
    private ControladorHUDPrincipal controlador;

    // Use this for initialization
    void Start()
    {
        controlador = new ControladorHUDPrincipal(this);
        // Registered before the first read, so a change made in between still triggers a refresh.
        controlador.AñadirObservadorMoneda(this);
        GetInfoMonedas();
        EmpezarTemporizadoresTiempoManager();
        
    }

    /* COMENTARIO: Comienza los temporizadores de los personajes
    */
    private void EmpezarTemporizadoresTiempoManager()
    {
        controlador.EmpezarTemporizadoresTiempoManager();
    }
    /* COMENTARIO: Obtiene la informacion del dinero, dientes y obreros que tiene el jugador actualmente
   */
    private void GetInfoMonedas()
    {
        controlador.GetInfoMonedas();
    }
    /* COMENTARIO: Actualiza la informacion de las monedas que muestra el jugador en la pantalla.
   */
    public void ActualizarInfoMonedas(int dinero,int dientes, int obreros)
    {
        // Same format as the cost label: thousands grouped and shown with dots, e.g. 25000 becomes
        // "25.000".
        InfoDinero.text = dinero.ToString("#,##0").Replace(',', '.');
        InfoDientes.text = dientes.ToString("#,##0").Replace(',', '.');
        InfoObreros.text = obreros.ToString("#,##0").Replace(',', '.');
    }
    /* COMENTARIO: Implementación del método del observador, este actualiza las monedas cuando una moneda es modificada
  */
    public void ActualizarMonedaObservador()
    {
        GetInfoMonedas();
    }

    /* COMENTARIO: Método que muestra la lista de todos los luchadores
   */
    public void AbrirListaTodosLuchadores()
    {
        HUDScrollView.SetActive(true);
        // The listener added here is removed in CerrarListaTodosLuchadores; opening twice without
        // closing adds it twice and only one copy is removed per close.
        this.VistaScrollView.GetBotonVolver().onClick.AddListener(CerrarListaTodosLuchadores);
        this.VistaScrollView.MostrarTodosLuchadores();
        controlCamara.enabled = false;
    }
    /* COMENTARIO: Método que cierra la lista de todos los luchadores
    */
    public void CerrarListaTodosLuchadores()
    {
        HUDScrollView.SetActive(false);
        this.VistaScrollView.EliminarObjetosScroll();
        this.VistaScrollView.GetBotonVolver().onClick.RemoveListener(CerrarListaTodosLuchadores);
        controlCamara.enabled = true;
    }
    /* COMENTARIO: Método que envia al jugador a la tienda donde podrá comprar dinero y dientes. El botin se abrirá automaticamente.
   */
    public void IrComprarDineroYDientes()
    {
        // An already open shop panel is closed first so it is not left open under the one opened
        // next.
        if (vistaTienda.HUDTiendaActivo())
        {
            vistaTienda.CerrarPanelScroll(true);
        }
        vistaTienda.SalaTiendaPulsada(salaTienda);
        vistaTienda.BotinAbrirPanel(true);
        controlCamara.enabled = false;
    }
    /* COMENTARIO: Método que envia al jugador a la tienda donde podrá comprar obreros. El botin se abrirá automaticamente.
    */
    public void IrComprarObreros()
    {
        // Both buy buttons open the same shop room and loot panel; only the button that calls them
        // differs.
        if (vistaTienda.HUDTiendaActivo())
        {
            vistaTienda.CerrarPanelScroll(true);
        }
        vistaTienda.SalaTiendaPulsada(salaTienda);
        vistaTienda.BotinAbrirPanel(true);
        controlCamara.enabled = false;
    }
}
