using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Controller for the sign-in screen: the version check, signing in an existing account or creating
/// a new one with its starting data, and downloading the player's data before the shelter loads.
/// </summary>
[System.Serializable]
public class ControladorAutentificacion
{
    private const int LigaInicial = 10;
    private const int DineroInicial = 5000;
    private const int DientesInicial = 100;
    private static readonly Naturaleza[] NaturalezasIniciales = { Naturaleza.Azul, Naturaleza.Rojo, Naturaleza.Verde };

    private readonly VistaAutentificacion vista;
    private readonly MonoBehaviour mono;

    public ControladorAutentificacion(VistaAutentificacion vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.mono = mono;
    }

    /// <summary>
    /// Checks the game's version first; a known account then signs in and downloads its data, and a
    /// device with no account is asked whether to use Game Center.
    /// </summary>
    public void ComprarExisteCuenta()
    {
        vista.ConseguirVersionJuegoGameSparks();
    }

    public IEnumerator ConseguirVersionJuegoGameSparks(MonoBehaviour mono)
    {
        bool completado = false;
        string version = null;
        new LogEventRequest().SetEventKey("VERSION_JUEGO").Send((response) =>
        {
            if (!response.HasErrors)
            {
                version = response.ScriptData.GetString("version");
            }
            completado = true;
        });
        while (!completado)
        {
            yield return null;
        }

        if (version == null)
        {
            vista.ErrorAutentificacion(0);
        }
        else if (version != Application.version)
        {
            vista.AbrirPopUpActualizarJuego();
        }
        else if (GS.Authenticated)
        {
            vista.MostrarQuitarCarga(true);
            new DeviceAuthenticationRequest().Send((response) =>
            {
                if (response.HasErrors)
                {
                    vista.ErrorAutentificacion(0);
                }
                else
                {
                    vista.EmpezarDescargasUsuario();
                }
            });
        }
        else
        {
            vista.MostrarMensajeAvisoGameCenter();
        }
    }

    /// <summary>
    /// tipoCuenta 1 signs in with Game Center first, 2 goes straight to choosing a nickname.
    /// </summary>
    public void RegistrarUsuario(int tipoCuenta)
    {
        vista.DesactivarMensajeAvisoGameCenter();
        if (tipoCuenta == 1)
        {
            Social.localUser.Authenticate((correcto) =>
            {
                if (correcto)
                {
                    vista.CrearUsuario();
                }
                else
                {
                    vista.ErrorAutentificacion(1);
                }
            });
        }
        else
        {
            vista.CrearUsuario();
        }
    }

    public IEnumerator CrearUsuarioGameSparks(string nick, int tipoCuenta)
    {
        bool completado = false;
        new DeviceAuthenticationRequest().SetDisplayName(nick).Send((response) =>
        {
            if (response.HasErrors)
            {
                vista.ErrorAutentificacion(tipoCuenta == 1 ? 1 : 0);
            }
            else if (response.NewPlayer)
            {
                vista.CrearDatosUsuario();
            }
            else
            {
                vista.EmpezarDescargasUsuario();
            }
            completado = true;
        });
        while (!completado)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The new player's starting data: league, empty match slots, three starter fighters on the
    /// throne, the shelter, coins and teeth, all saved before the downloads start.
    /// </summary>
    public IEnumerator CrearDatosUsuario()
    {
        JugadorManager modeloJugador = JugadorManager.GetInstancia();
        LuchadoresManager modeloLuchadores = LuchadoresManager.GetInstancia();
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        MonedaManager modeloMoneda = MonedaManager.GetInstancia();

        int[] luchadores = new int[NaturalezasIniciales.Length];
        for (int i = 0; i < luchadores.Length; i++)
        {
            luchadores[i] = modeloLuchadores.CrearLuchadorGetID(NaturalezasIniciales[i]);
            yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(modeloLuchadores.GetLuchadorID(luchadores[i]), mono));
        }

        int[] partidas = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        modeloJugador.SetDatosIniciales(vista.Nick.text, 0, 0, LigaInicial, luchadores[0], luchadores[1], luchadores[2], partidas);
        yield return mono.StartCoroutine(modeloJugador.SetAvatar(modeloJugador.GetAvatar(), mono));
        yield return mono.StartCoroutine(modeloGameSparks.AñadirAvatarListaMultiplayer(modeloJugador.GetAvatar(), mono));
        yield return mono.StartCoroutine(modeloGameSparks.ActualizarLigaMultiplayer(LigaInicial, mono));
        yield return mono.StartCoroutine(modeloJugador.ReiniciarPartidas(mono));
        for (int i = 0; i < luchadores.Length; i++)
        {
            yield return mono.StartCoroutine(modeloJugador.CambiarLuchadorTrono(i, luchadores[i], mono));
        }
        yield return mono.StartCoroutine(modeloJugador.SetPoderUsuario(mono));

        yield return mono.StartCoroutine(modeloGameSparks.GuardarRefugio(RefugioManager.GetInstancia().CrearRefugio(), mono));

        yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(DineroInicial, mono));
        yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDientes(DientesInicial, mono));

        // A new player is offered the tutorial
        modeloJugador.SetEsTutorial(1);
        vista.EmpezarDescargasUsuario();
    }

    /// <summary>
    /// Loads every part of the player, activates the managers that need the loaded data and goes to
    /// the shelter, offering the tutorial while it is not finished.
    /// </summary>
    public IEnumerator EmpezarDescargas()
    {
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        yield return mono.StartCoroutine(modeloGameSparks.CargarDatosJugador(mono));

        vista.ActivarManagers();
        CargarManagers();

        vista.EmpezarCargaEscenaRefugio(JugadorManager.GetInstancia().GetEsTutorial() == 1);
    }

    /// <summary>
    /// Hands each part of the downloaded player to its manager; TiempoManager must be awake.
    /// </summary>
    public static void CargarManagers()
    {
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        LuchadoresManager.GetInstancia().CargarDatos(modeloGameSparks.GetDatosJugador("luchadores"));
        RefugioManager.GetInstancia().CargarDatos(modeloGameSparks.GetDatosJugador("refugio"));
        JugadorManager.GetInstancia().CargarDatos(modeloGameSparks.GetDatosJugador("jugador"));
        MonedaManager.GetInstancia().CargarDatos(modeloGameSparks.GetDatosJugador("monedas"));
        TiempoManager.GetInstancia().CargarDatos(modeloGameSparks.GetDatosJugador("tiempos"));
    }

    public void CambiarTutorialTerminado()
    {
        JugadorManager.GetInstancia().SetEsTutorial(0);
    }

    private Luchador GetLuchador(int posicion)
    {
        return LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[posicion]);
    }

    public string GetNombreLuchador(int posicion)
    {
        return GetLuchador(posicion).GetNombre();
    }

    public string GetApodoLuchador(int posicion)
    {
        return GetLuchador(posicion).GetApodo();
    }

    public int GetNivelLuchador(int posicion)
    {
        return GetLuchador(posicion).GetNivelActual();
    }

    public string GetPathImagenLuchador(int posicion)
    {
        return ((int)GetLuchador(posicion).GetNaturalezaOriginal()).ToString() + "/" + GetLuchador(posicion).GetIdJson().ToString();
    }

    public Naturaleza GetNaturalezaLuchador(int posicion)
    {
        return GetLuchador(posicion).GetNaturaleza();
    }

    public int GetCalidadluchador(int posicion)
    {
        return GetLuchador(posicion).GetCalidad();
    }
}
