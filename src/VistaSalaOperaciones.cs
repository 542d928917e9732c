/*
 * Shows the info window for one operations room: SalaOperacionesPulsada stores the chosen room
 * index, fills level, bonus, upgrade cost and time from ControladorSalaOperaciones, then opens the
 * HUD and locks the camera. The upgrade and destroy buttons pass the stored index to
 * VistaMejorarDestruirSala, so the index must be set by a room press before they are used. Closing
 * the window re-enables the camera.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class VistaSalaOperaciones : MonoBehaviour
{
    private ControladorSalaOperaciones controlador;

    public GameObject HUDSalaOperaciones;
    public Text Nivel;
    public Text BonificacionRecursos;

    public GameObject TiempoMejora;
    public Button MejorarSala;
    public Text DineroMejorarSala;

    /// <summary>
    /// Index of the room last pressed; every later query and popup uses it until another room is
    /// pressed.
    /// </summary>
    private int salaActual;

    public VistaMejorarDestruirSala VistaMejDestrSala;
    public ControlCamara controlCamara;

    public GameObject ConsejoSala;

    public GameObject ConsejoCara;

    // Use this for initialization
    void Start()
    {
        controlador = new ControladorSalaOperaciones(this);
    }

    //Cada vez que se pulse una sala, actualizar la información
    public void SalaOperacionesPulsada(int sala)
    {
        salaActual = sala;
        this.ActualizarInfoSala();
        this.HUDSalaOperaciones.SetActive(true);
        this.controlCamara.enabled = false;
        if (controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        } else
        {
            ConsejoCara.SetActive(false);
        }
    }

    private void ActualizarInfoSala()
    {
        this.Nivel.text = "Lv " + controlador.GetNivelSala(salaActual);
        this.BonificacionRecursos.text = controlador.GetBonificacionRecursosSala(salaActual) + "%";
        // A room at maximum level hides both the upgrade button and its time, so no cost or time
        // is requested for it.
        if (controlador.EstaSalaMaximoNivel(salaActual))
        {
            this.MejorarSala.gameObject.SetActive(false);
            this.TiempoMejora.SetActive(false);
        }
        else
        {
            this.MejorarSala.gameObject.SetActive(true);
            this.TiempoMejora.SetActive(true);
            this.DineroMejorarSala.text = controlador.GetCosteMejorarSala(salaActual) + "";
            this.TiempoMejora.GetComponentInChildren<Text>().text = controlador.GetTiempoMejora(salaActual);
        }
    }

    public void AbrirPopUpDestruirSala()
    {
        this.VistaMejDestrSala.AbrirPopUpDestruirSala(salaActual, 1);
    }

    public void AbrirPopUpMejorarSala()
    {
        // The cost is read from the controller again here rather than taken from the label, so the
        // popup gets the number value.
        this.VistaMejDestrSala.AbrirPopUpMejorarSala(salaActual, 1, controlador.GetCosteMejorarSala(salaActual));
    }

    public void CerrarVentanaSala()
    {
        this.HUDSalaOperaciones.SetActive(false);
        this.controlCamara.enabled = true;
    }

    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "This room gives a bonus to all the money rewards, the most rooms you have the bigger the bonus."; 
    }

}
