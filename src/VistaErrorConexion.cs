using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;


[System.Serializable]
public class VistaErrorConexion : MonoBehaviour, IGameSparksObservador
{

    public GameObject PopUpErrorConexion;
    public GameObject Carga;
    public GameObject CargaSinOpacidad;

    private ControladorErrorConexion controlador; //Controlador MVC de esta vista
    private int estado;
    /// <summary>
    /// Counts open requests that are shown with the transparent overlay; each state 3 adds one and
    /// each state 4 removes one, never going below zero.
    /// </summary>
    private int cargaSinOpacidadOn;
    // Use this for initialization
    void Start()
    {
        controlador = new ControladorErrorConexion(this);
        controlador.AñadirGameSparksManagerObservador(this);
        // -1 stands for "no state received yet", which no case of GestionarEstado handles.
        estado = -1;
    }

    /* COMENTARIO: Implementación del patrón observador. Este metodo se llama cuando el control de controladorGames lo estima
     * necesario y te introduce el estado de las peticiones de GameSparks (toma valores desde 0 a 4 que sirven para indicarle a la vista que carga tiene que mostrar)
     */
    public void ActualizarGameSparksObservador(int estado)
    {
        // States: 0 shows the loading overlay, 1 hides it, 2 shows the connection error, 3 and 4
        // open and close the transparent overlay. Other values are ignored.
        this.estado = estado;
        GestionarEstado();
    }
    /* COMENTARIO: Este metodo segun el estado de GameSparksManager muestra un panel, aviso de error en la peticion en caso de que se haya envaido al sistema
     * de carga sin opacidad y ha sufrido un error la comunicacion con servidor
     * 
     */
    private void GestionarEstado()
    {
        switch (estado)
        {
            case 0:
                //GameSparks: Manteniendo conexión con servidor
                Carga.SetActive(true);
                break;
            case 1:
                //GameSparks: Desconectado del servidor
                Carga.SetActive(false);
                break;
            case 2:
                //GameSparks: Error conexión con servidor
                if (CargaSinOpacidad.activeSelf)
                {
                    CargaSinOpacidad.SetActive(false);
                }
                if (Carga.activeSelf)
                {
                    Carga.SetActive(false);
                }
                Debug.Log("Error de conexion");
                PopUpErrorConexion.SetActive(true);
                PopUpErrorConexion.transform.Find("Mensaje").GetComponent<Text>().text = "A connection error ocurred. Plase check your internet connection.";
                break;
            case 3:
                CargaSinOpacidad.SetActive(true);
                cargaSinOpacidadOn++;
                break;
            case 4:
                if (cargaSinOpacidadOn > 0)
                {
                    cargaSinOpacidadOn--;
                }
                // The transparent overlay stays while a request it was opened for is still open.
                if (cargaSinOpacidadOn == 0)
                {
                    CargaSinOpacidad.SetActive(false);
                }
                break;
        }
    }
    /* COMENTARIO: Este metodo se llama cuando el jugador pulsa en el botón de aceptar, envia al jugador a la splash screen para que vuelva a identificarse.
    */
    public void IrSplashScreen()
    {
        Debug.Log("Enviamos al jugador a la splash screen para que se autentifique de nuevo");
        // Observers are cleared before the scene load, so objects being destroyed by the load are
        // not notified.
        controlador.LimpiarObservadores();
        SceneManager.LoadScene("SplashScreen");
    }

    public int GetCargaSinOpacidadOn()
    {
        return cargaSinOpacidadOn;
    }
}
