using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Records the game's analytics events (modes played, rooms built, teeth spent, videos watched,
/// shop purchases, news and survey) as custom events of the analytics service.
/// </summary>
[System.Serializable]
public class AnaliticasManager
{
    private static AnaliticasManager instancia;

    private AnaliticasManager()
    {
    }

    public static AnaliticasManager GetInstancia()
    {
        if (instancia == null)
        {
            instancia = new AnaliticasManager();
        }
        return instancia;
    }

    public void JugarFastFight()
    {
        Analytics.CustomEvent("JugarFastFight", null);
    }

    public void JugarClubMode()
    {
        Analytics.CustomEvent("JugarClubMode", null);
    }

    public void JugarSurvival()
    {
        Analytics.CustomEvent("JugarSurvival", null);
    }

    public void JugarMultiplayer()
    {
        Analytics.CustomEvent("JugarMultiplayer", null);
    }

    public void ConstruirSala(TipoSala tipo)
    {
        Analytics.CustomEvent("ConstruirSala", new Dictionary<string, object> { { "tipo", tipo.ToString() } });
    }

    /// <summary>
    /// Teeth spent to finish a timer: 0 building, 1 upgrade, 2 infirmary, 3 box, 4 fusion.
    /// </summary>
    public void PagoGemas(int tipo)
    {
        Analytics.CustomEvent("PagoGemas", new Dictionary<string, object> { { "tipo", tipo } });
    }

    public void VideoVisto()
    {
        Analytics.CustomEvent("VideoVisto", null);
    }

    /// <summary>
    /// Shop purchase option: 0 a worker, 1 to 4 a red, green, yellow or blue fighter.
    /// </summary>
    public void LuchadorComprado(int opcion)
    {
        Analytics.CustomEvent("LuchadorComprado", new Dictionary<string, object> { { "opcion", opcion } });
    }

    public void EntrarNoticias()
    {
        Analytics.CustomEvent("EntrarNoticias", null);
    }

    public void VotarEncuesta()
    {
        Analytics.CustomEvent("VotarEncuesta", null);
    }
}
