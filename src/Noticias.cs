/*
 * Downloads the current news item with a NOTICIAS event and keeps its title, message and url for
 * the getters. Callers must yield on CargarNoticia before reading them; otherwise they see the
 * values from before.
 */
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// The news shown in the options window, asked to the server on each load.
/// </summary>
[System.Serializable]
public class Noticias
{
    private string titulo = string.Empty;
    private string mensaje = string.Empty;
    private string url = string.Empty;

    public IEnumerator CargarNoticia(MonoBehaviour mono)
    {
        bool descargaCompletada = false;

        new LogEventRequest().SetEventKey("NOTICIAS").Send((response) =>
        {
            // An answer with no errors but no "noticia" is treated as a failure: observers receive
            // EstadoConexion.Error, and the fields keep their earlier values.
            if (!response.HasErrors && response.ScriptData.GetGSData("noticia") != null)
            {
                GSData noticia = response.ScriptData.GetGSData("noticia");
                titulo = noticia.GetString("titulo");
                mensaje = noticia.GetString("mensaje");
                url = noticia.GetString("url");
            }
            else
            {
                GameSparksManager.GetInstancia().ActualizarGameSparksObservadores((int)EstadoConexion.Error);
            }
            descargaCompletada = true;
        });

        while (!descargaCompletada)
        {
            yield return null;
        }
    }

    public string GetTituloNoticia()
    {
        return titulo;
    }

    public string GetMensajeNoticia()
    {
        return mensaje;
    }

    public string GetUrlNoticia()
    {
        return url;
    }
}
