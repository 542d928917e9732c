/*
 * Connects the avatar view to the shared JugadorManager. The getters read the player's name,
 * shelter level and current avatar, and the scroll is sized by how many avatars the player owns.
 * CambiarAvatar turns a scroll position into an avatar id, waits for the player model to save it,
 * and then refreshes the view.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller for the profile window: the player's name, level and avatar, and the owned avatars to
/// choose from.
/// </summary>
[System.Serializable]
public class ControladorAvatar
{
    private readonly VistaAvatar vista;
    private readonly JugadorManager modeloJugador;
    private readonly MonoBehaviour mono;

    public ControladorAvatar(VistaAvatar vista, MonoBehaviour mono)
    {
        this.vista = vista;
        modeloJugador = JugadorManager.GetInstancia();
        this.mono = mono;
    }

    public int GetAvatarUsuario()
    {
        return modeloJugador.GetAvatar();
    }

    public string GetNombreUsuario()
    {
        return modeloJugador.GetNombre();
    }

    public int GetNivelUsuario()
    {
        return modeloJugador.GetNivelRefugio();
    }

    public void MostrarScrollAvatares()
    {
        vista.MostrarScroll(modeloJugador.GetListaAvatares().Count);
    }

    public int GetIDAvatar(int elementoActual)
    {
        return modeloJugador.GetListaAvatares()[elementoActual];
    }

    public IEnumerator CambiarAvatar(int posicion)
    {
        yield return mono.StartCoroutine(modeloJugador.SetAvatar(GetIDAvatar(posicion), mono));
        // This runs only after SetAvatar's coroutine has ended, so the view reads the avatar that
        // was just saved.
        vista.ActualizarInfoUsuario();
    }
}
