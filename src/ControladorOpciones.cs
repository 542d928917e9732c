/*
 * Drives the options screen: loading and showing a news item, checking and answering the player's
 * survey through GameSparks, native sharing, and toggling the sound and room tip settings kept in
 * JugadorManager. Network steps run as coroutines and are wrapped in Loading and Loaded broadcasts
 * before the view is told to show the result. The news and share objects are created only by
 * CargarNoticia and CrearShare. Their getters and CompartirApp therefore depend on those calls
 * having run first.
 */
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using UnityEngine;

public class ControladorOpciones 
{
    //Reference a nuetsro modelo
    private readonly VistaOpciones vista;
    private readonly GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;
    private MonoBehaviour mono;
    /// <summary>
    /// Null until CargarNoticia runs. GetTituloNoticia, GetMensajeNoticia and AbrirURL all
    /// dereference it.
    /// </summary>
    private Noticias noticias;
    /// <summary>
    /// Starts false. It is written by HaContestadoEncuesta's response callback and read afterwards
    /// by UsuarioContestadoEncuesta.
    /// </summary>
    private bool contestadoEncuesta;
    private NativeShare share;

    public ControladorOpciones (VistaOpciones vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
        this.mono = mono;
        contestadoEncuesta = false;
    }
    public IEnumerator CargarNoticia()
    {
        noticias = new Noticias();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return noticias.CargarNoticia(mono);
        AnaliticasManager.GetInstancia().EntrarNoticias();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.MostrarNoticia();
    }

    public string GetTituloNoticia()
    {
        return noticias.GetTituloNoticia();
    }
    public string GetMensajeNoticia()
    {
        return noticias.GetMensajeNoticia();
    }
    public void AbrirURL()
    {
        Application.OpenURL(noticias.GetUrlNoticia());
    }

    public IEnumerator UsuarioContestadoEncuesta()
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return HaContestadoEncuesta();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.AbrirHUDEncuesta(contestadoEncuesta);

    }
    private IEnumerator HaContestadoEncuesta()
    {
        yield return null;
        // The request answers asynchronously. This local flag is set at the end of the callback,
        // on success and on error alike, so the loop below can wait one frame at a time until the
        // reply arrives.
        bool descargaCompletada = false;
        new LogEventRequest().SetEventKey("HE_CONTESTADO").Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Received Luchadores Data From GameSparks...");
                bool condicion = true;
                
                // contestadoEncuesta becomes true only when the heRespondido object exists and its
                // contestado value equals true. A missing object or any other value sets it false.
                if (response.ScriptData.GetGSData("heRespondido") != null)
                {
                    GameSparks.Core.GSData data = response.ScriptData.GetGSData("heRespondido");
                    if(data.GetBoolean("contestado") == condicion)
                    {
                        this.contestadoEncuesta = true;
                    }
                    else
                    {
                        this.contestadoEncuesta = false;
                    }
                }
                else
                {
                    this.contestadoEncuesta = false;
                }
            }
            else
            {
                Debug.Log("Error Saving Construcciones Data...");
                modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Error);
                // On error, the Error state is broadcast and every coroutine running on mono is
                // stopped. A caller running on mono therefore never reaches its Loaded broadcast
                // or AbrirHUDEncuesta. On this path contestadoEncuesta keeps its previous value.
                mono.StopAllCoroutines();
            }
            descargaCompletada = true;
        });
            while (!descargaCompletada)
            {
                yield return null;
            }
        yield return null;
    }

    public IEnumerator ContestarEncuesta(int respuesta)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return mono.StartCoroutine(modeloGameSparks.ContestarEncuesta(respuesta, mono));
        AnaliticasManager.GetInstancia().VotarEncuesta();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.EncuestaContestada();
    }
    /// <summary>
    /// Only configures and stores the share. CompartirApp uses it, so this must be called first.
    /// </summary>
    public void CrearShare(string sujeto,string mensaje,string titulo)
    {
        share = new NativeShare();
        share.SetSubject( sujeto ).SetText( mensaje ).SetTitle( titulo);
    }
    public void CompartirApp()
    {                
        share.Share();
    }
    public bool HaySonido()
    {
        int sonido = modeloJugador.GetSonido();
        // Sound counts as on only for the stored value 1.
        if (sonido == 1)
        {            
            return true;
        }
        return false;
    }
    public void CambiarSonido()
    {
        // Any stored value other than 1 is treated as off, so toggling it writes 1.
        int sonido = modeloJugador.GetSonido();
        // Sonido encendido, apagamos
        if (sonido == 1)
        {            
            modeloJugador.SetSonido(0);            
        }
        // Sonido apagado, encendemos
        else
        {
            modeloJugador.SetSonido(1);
        }
    }
     public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {            
            return true;
        }
        return false;
    }
    public void CambiarConsejosSala()
    {
        // Flips between Consejos and SinConsejos. An unexpected stored value is treated as off and
        // becomes Consejos.
        int consejosSalas = modeloJugador.GetConsejosSalas();
        // Consejos encendidos, apagamos
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {            
            modeloJugador.SetConsejosSalas((int)SiguientePantallaSalas.SinConsejos);            
        }
        // Consejos apagados, encendemos
        else
        {
            modeloJugador.SetConsejosSalas((int)SiguientePantallaSalas.Consejos);
        }

    }
    public int GetEsTutorial()
    {
        return modeloJugador.GetEsTutorial();
    }
    public void AbrirTwitterUB()
    {
        Application.OpenURL("https://twitter.com/example_account");
    }
}
