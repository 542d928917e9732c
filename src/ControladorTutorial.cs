using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class ControladorTutorial
{
    private VistaTutorial vista;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly JugadorManager modeloJugador;
    private readonly ModosManager modeloModos;
    private readonly GameSparksManager modeloGameSparks;
    private readonly RefugioManager modeloRefugio;
    private readonly TiempoManager modeloTiempo;
    private readonly MonedaManager modeloMoneda;
    private readonly IAPManager modeloIAP;
    private readonly MonoBehaviour mono;

    public ControladorTutorial(VistaTutorial vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloLuchadores = LuchadoresManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
        this.modeloModos = ModosManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloTiempo = TiempoManager.GetInstancia();
        this.modeloMoneda = MonedaManager.GetInstancia();
        this.modeloIAP = IAPManager.GetInstancia();
        this.mono = mono;
    }

    /// <summary>
    /// Devuelve el paso del tutorial
    /// </summary>
    /// <returns>El paso</returns>
    public int GetPasoTutorial()
    {
        return this.modeloJugador.GetPasoTutorialActual();
    }

    /// <summary>
    /// Siguiente paso tutorial
    /// </summary>
    public void SiguientePasoTutorial()
    {
        this.modeloJugador.SiguientePasoTutorial();
    }

    /// <summary>
    /// Carga el paso de tutorial
    /// </summary>
    public void CargarPasoTutorial()
    {
        this.modeloJugador.CargarPasoTutorial();
    }

    /// <summary>
    /// Guarda el paso de tutorial
    /// </summary>
    public void GuardarPasoTutorial()
    {
        this.modeloJugador.GuardarPasoTutorial();
    }

    /// <summary>
    /// Devuelve el paso de diálogo del tutorial
    /// </summary>
    /// <returns>El paso</returns>
    public int GetPasoDialogoTutorial()
    {
        return this.modeloJugador.GetPasoDialogoTutorialActual();
    }

    /// <summary>
    /// Siguiente paso dialogo
    /// </summary>
    public void SiguientePasoDialogoTutorial()
    {
        this.modeloJugador.SiguientePasoDialogoTutorial();
    }

    /// <summary>
    /// Carga el paso de dialogo
    /// </summary>
    public void CargarPasoDialogoTutorial()
    {
        this.modeloJugador.CargarPasoDialogoTutorial();
    }
    /// <summary>
    /// Guarda el paso de dialogo
    /// </summary>
    public void GuardarPasoDialogoTutorial()
    {
        this.modeloJugador.GuardarPasoDialogoTutorial();
    }

    /// <summary>
    /// Devuelve la cadena del dialogo tutorial
    /// </summary>
    /// <returns>La cadena</returns>
    public string GetDialogoTutorial()
    {
        return this.modeloJugador.GetDialogoTutorial();
    }

    public void GuardarSalaTutorial(int value)
    {
        this.modeloJugador.GuardarSalaTutorial(value);
    }

    public int CargarSalaTutorial()
    {
        return this.modeloJugador.CargarSalaTutorial();
    }

    public string GetNombreLuchador(int idLuchador)
    {
        Luchador luchador = this.modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNombre();
    }

    public string GetApodoLuchador(int idLuchador)
    {
        Luchador luchador = this.modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetApodo();
    }

    /// <param name="idLuchador">La id del luchador</param>
    /// <returns>El nivel del luchador necesyo</returns>
    public int GetNivelLuchador(int idLuchador)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNivelActual();
    }

    /// <param name="idLuchador">La id del luchador</param>
    /// <returns>La calidad del luchador necesyo</returns>
    public int GetCalidadluchador(int idLuchador)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetCalidad();
    }

    /// <param name="idLuchador">La id del luchador</param>
    /// <returns>La naturaleza del luchador necesyo</returns>
    public Naturaleza GetNaturalezaLuchador(int idLuchador)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNaturaleza();
    }

    /// <param name="idLuchador">La id del luchador</param>
    /// <returns>El path de la imagen del luchador necesyo</returns>
    public string GetPathImagenLuchador(int idLuchador)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
    }

    public void SetEsTutorial(int value)
    {
        this.modeloJugador.SetEsTutorial(value);
    }

    /// <summary>
    /// Waits for the tutorial fight to load, then for the loading overlay to finish, before
    /// clearing observers and activating the scene. Activating any earlier would swap scenes while
    /// the overlay is still showing.
    /// </summary>
    public IEnumerator CargarCombateTutorial()
    {
        yield return this.mono.StartCoroutine(this.modeloModos.StartTutorial());

        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }

        this.modeloModos.LimpiarObservadores();

        this.modeloModos.SetActivarEscena(true);
    }

    /// <summary>
    /// Also stops the timers. This keeps ticking timers from calling objects of the scene being
    /// left.
    /// </summary>
    public void LimpiarObservadores()
    {
        this.modeloLuchadores.LimpiarObservadores();
        this.modeloRefugio.LimpiarObservadores();
        this.modeloTiempo.LimpiarObservadores();
        this.modeloTiempo.PararTemporizadores();
        this.modeloMoneda.LimpiarObservadores();
        this.modeloGameSparks.LimpiarObservadores();
        this.modeloJugador.LimpiarObservadores();
        this.modeloIAP.LimpiarObservadores();
    }
}
