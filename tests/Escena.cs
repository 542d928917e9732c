using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game as the start program does: its scenes, typed input, and the player's files in a
/// folder of the test's own.
/// </summary>
public static class Escena
{
    /// <summary>A new device (its own PlayerPrefs) on the server file of the folder, at the given scene.</summary>
    public static void Abrir(string carpeta, string escena, string dispositivo = "PlayerPrefs")
    {
        Directory.CreateDirectory(carpeta);
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", Path.Combine(carpeta, "GameSparks.json"));
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(carpeta, dispositivo + ".json"));
        NuevoArranque();
        Program.RegistrarEscenas();
        SceneManager.LoadScene(escena);
    }

    /// <summary>A new start of the app: no object, and no manager singleton, survives from an earlier one.</summary>
    public static void NuevoArranque()
    {
        StandInPlayer.Reset();
        foreach (Type tipo in typeof(JugadorManager).Assembly.GetTypes())
        {
            tipo.GetField("instancia", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        }
    }

    /// <summary>Runs typed input, one command a line, and returns what the game printed.</summary>
    public static string Jugar(params string[] comandos)
    {
        TextWriter consola = Console.Out;
        StringWriter salida = new StringWriter();
        Console.SetOut(salida);
        try
        {
            StandInPlayer.RunInput(new StringReader(string.Join("\n", comandos)));
        }
        finally
        {
            Console.SetOut(consola);
        }
        return salida.ToString();
    }

    /// <summary>A new player signs in with the given nick, skips the tutorial and reaches Refugio.</summary>
    public static string NuevoJugador(string carpeta, string nick)
    {
        Abrir(carpeta, "SplashScreen");
        return Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick " + nick,
            "tap VistaAutentificacion/ContinuarCreacionUsuario", "wait 3",
            "VistaAutentificacion.MostrarLuchadoresIniciales", "VistaAutentificacion.CargarRefugio", "wait 1");
    }
}
