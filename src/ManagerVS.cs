/*
 * Builds the versus screen and preloads the fight scene. Start picks the tutorial path or the
 * normal path. That path makes PantallaVS the active scene, unloads leftover scenes, fills the
 * player (and sometimes rival) panel, and spawns fighter prefabs at the hero and rival anchors.
 * The normal path picks its fighters by the game mode in ModosManager. Meanwhile ComienzoBatalla
 * loads "Combate" asynchronously and holds its activation until loading is ready plus five
 * seconds. All game data comes from the JugadorManager, ModosManager and LuchadoresManager
 * singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerVS : MonoBehaviour
{
    /// <summary>
    /// Rival name, level and avatar panel; only the multiplayer mode (4) turns it on.
    /// </summary>
    public GameObject panelRival;
    public Text nombreJugador, nombreRival, nivelJugador, nivelRival;
    public Image imagenJugador, imagenRival;

    /// <summary>
    /// Only the positions of these anchors are read; each spawned prefab is moved to one but is not
    /// parented to it.
    /// </summary>
    public Transform heroe1, heroe2, heroe3;
    public Transform rival1, rival2, rival3;

    /// <summary>
    /// Written only in club mode (2), as "current/total" battles.
    /// </summary>
    public Text textoCombate;
    /// <summary>
    /// Shown in survival mode (3), which spawns no rival prefabs.
    /// </summary>
    public GameObject rivalesSurvival;
    /// <summary>
    /// Active only when the player's sound setting equals 1.
    /// </summary>
    public GameObject SonidoVS;

    /// <summary>
    /// StartCoroutine runs a coroutine's body at once up to its first yield. Both loaders yield
    /// only at their end, so all spawning and scene unloading finish before ComienzoBatalla starts
    /// loading "Combate".
    /// </summary>
    private void Start()
    {
        // Only a tutorial flag of 0 takes the normal path; any other value takes the tutorial
        // path.
        if(JugadorManager.GetInstancia().GetEsTutorial() == 0)
        {
            StartCoroutine(CargarAssets());
        }
        else
        {
            StartCoroutine(CargarAssetsTutorial());
        }


        StartCoroutine(ComienzoBatalla());
    }

    /// <summary>
    /// Tutorial versus screen: the player's fighters come from the first three IDs of the throne
    /// team, and the three rivals come from fixed prefab paths. It shows no rival panel.
    /// </summary>
    IEnumerator CargarAssetsTutorial()
    {
        // Instantiate puts new objects in the active scene, so PantallaVS is made active before
        // spawning. That keeps the fighters out of the scene about to be unloaded.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("PantallaVS"));

        Scene escenaAEliminar = SceneManager.GetSceneByName("RefugioTutorial");
        // IsValid is false when the scene is not loaded, so unloading only happens if the tutorial
        // refuge is still present.
        if(escenaAEliminar.IsValid())
        {
            SceneManager.UnloadScene(escenaAEliminar.buildIndex);
        }

        string directorioAvatar = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
        imagenJugador.sprite = Resources.Load<Sprite>(directorioAvatar);
        nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
        nivelJugador.text = string.Empty + JugadorManager.GetInstancia().GetNivelRefugio();

        // Prefab paths follow "Fighters/<nature as int>/<json id>". GetEquipoTrono must hold at
        // least three IDs. Resources.Load returns null when no prefab exists at the path, and
        // Instantiate then throws.
        string directorioPrefab = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[0]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[0]).GetIdJson();
        Debug.Log(directorioPrefab);
        GameObject tipoPersonaje = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        tipoPersonaje.transform.position = heroe1.position;

        directorioPrefab = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[1]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[1]).GetIdJson();
        GameObject tipoPersonaje1 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        tipoPersonaje1.transform.position = heroe2.position;

        directorioPrefab = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[2]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[2]).GetIdJson();
        GameObject tipoPersonaje2 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        tipoPersonaje2.transform.position = heroe3.position;

        directorioPrefab = "Fighters/1/0";
        GameObject enemy1 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        enemy1.transform.position = rival1.position;
        // Negating localScale.x mirrors the rival horizontally against the heroes while keeping
        // its size, e.g. an x scale of 1.5 becomes -1.5.
        enemy1.transform.localScale = new Vector3(enemy1.transform.localScale.x * -1, enemy1.transform.localScale.y, enemy1.transform.localScale.z);

        directorioPrefab = "Fighters/2/0";
        GameObject enemy2 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        enemy2.transform.position = rival2.position;
        enemy2.transform.localScale = new Vector3(enemy2.transform.localScale.x * -1, enemy2.transform.localScale.y, enemy2.transform.localScale.z);

        directorioPrefab = "Fighters/3/0";
        GameObject enemy3 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
        enemy3.transform.position = rival3.position;
        enemy3.transform.localScale = new Vector3(enemy3.transform.localScale.x * -1, enemy3.transform.localScale.y, enemy3.transform.localScale.z);

        // The VS sound object follows the player's sound setting: 1 enables it, any other value
        // disables it.
        if(JugadorManager.GetInstancia().GetSonido() == 1)
        {
            SonidoVS.SetActive(true);
        }
        else
        {
            SonidoVS.SetActive(false);
        }

        // This is the only yield, at the very end, so the whole method runs during the
        // StartCoroutine call in Start.
        yield return null;

    }

    /// <summary>
    /// Normal versus screen. It unloads "Refugio" and "Combate" if either is loaded, then spawns
    /// fighters according to ModosManager.GetModo(). Modes 1 to 4 are handled; any other mode
    /// spawns nothing and sets no names, but still applies the sound setting.
    /// </summary>
    IEnumerator CargarAssets()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("PantallaVS"));

        Scene escenaAEliminar = SceneManager.GetSceneByName("Refugio");
        Scene escenaAEliminar2 = SceneManager.GetSceneByName("Combate");
        if(escenaAEliminar.IsValid())
        {
            SceneManager.UnloadScene(escenaAEliminar.buildIndex);
        }
        if(escenaAEliminar2.IsValid())
        {
            SceneManager.UnloadScene(escenaAEliminar2.buildIndex);
        }

        // Modes 1 to 3 read fighters through the NaturalezaReal and Id members. Mode 4 reads the
        // player's team through GetNaturalezaOriginal (cast to int) and GetIdJson, and reads
        // rivals in either form.
        switch (ModosManager.GetInstancia().GetModo())
        {
            // One-on-one mode: only heroe1 and rival1 are used, with the chosen individual fighter
            // against the fast-fight rival.
            case 1:

                //Cargamos el avatar del jugador
                string directorioAvatar = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
                imagenJugador.sprite = Resources.Load<Sprite>(directorioAvatar);
                nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
                nivelJugador.text = string.Empty + JugadorManager.GetInstancia().GetNivelRefugio();

                //Cargamos el luchador principal elegido
                string directorioPrefab = "Fighters/" + ModosManager.GetInstancia().GetLuchadorIndividual().NaturalezaReal + "/" + ModosManager.GetInstancia().GetLuchadorIndividual().Id;
                GameObject tipoPersonaje = Instantiate(Resources.Load(directorioPrefab) as GameObject);
                tipoPersonaje.transform.position = heroe1.position;

                //Cargamos el rival elegido
                directorioPrefab = "Fighters/" + ModosManager.GetInstancia().GetFastFight().GetRival().NaturalezaReal + "/" + ModosManager.GetInstancia().GetFastFight().GetRival().Id;
                GameObject enemy1 = Instantiate(Resources.Load(directorioPrefab) as GameObject);
                enemy1.transform.position = rival1.position;
                enemy1.transform.localScale = new Vector3(enemy1.transform.localScale.x * -1, enemy1.transform.localScale.y, enemy1.transform.localScale.z);

                break;

            // Club mode: three team fighters face the three rivals from GetRivales(). For example,
            // battle 2 of 5 shows "2/5".
            case 2:

                //Controlamos el texto combate que vamos a combatir
                textoCombate.text = ModosManager.GetInstancia().GetClubMode().GetBatallaActual() + "/" + ModosManager.GetInstancia().GetClubMode().GetTotalBatalla();


                //Cargamos el avatar del jugador
                string directorioAvatar1 = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
                imagenJugador.sprite = Resources.Load<Sprite>(directorioAvatar1);
                nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
                nivelJugador.text = string.Empty + JugadorManager.GetInstancia().GetNivelRefugio();

                // Cargamos a todos los personajes del club
                string directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[0].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[0].Id;
                GameObject tipoPersonaje1 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje1.transform.position = heroe1.position;

                directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[1].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[1].Id;
                GameObject tipoPersonaje2 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje2.transform.position = heroe2.position;

                directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[2].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[2].Id;
                GameObject tipoPersonaje3 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje3.transform.position = heroe3.position;

                //Cargamos los rivales que nos vamos a enfrentar

                directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[0].NaturalezaReal + "/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[0].Id;
                GameObject tipoPersonaje4 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje4.transform.position = rival1.position;
                tipoPersonaje4.transform.localScale = new Vector3(tipoPersonaje4.transform.localScale.x * -1, tipoPersonaje4.transform.localScale.y, tipoPersonaje4.transform.localScale.z);

                directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[1].NaturalezaReal + "/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[1].Id;
                GameObject tipoPersonaje5 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje5.transform.position = rival2.position;
                tipoPersonaje5.transform.localScale = new Vector3(tipoPersonaje5.transform.localScale.x * -1, tipoPersonaje5.transform.localScale.y, tipoPersonaje5.transform.localScale.z);

                directorioPrefab1 = "Fighters/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[2].NaturalezaReal + "/" + ModosManager.GetInstancia().GetClubMode().GetRivales()[2].Id;
                GameObject tipoPersonaje6 = Instantiate(Resources.Load(directorioPrefab1) as GameObject);
                tipoPersonaje6.transform.position = rival3.position;
                tipoPersonaje6.transform.localScale = new Vector3(tipoPersonaje6.transform.localScale.x * -1, tipoPersonaje6.transform.localScale.y, tipoPersonaje6.transform.localScale.z);

                break;

            // Survival mode: it spawns the three team fighters only; rivalesSurvival stands in for
            // rival prefabs, and textoCombate is left unchanged.
            case 3:

                //Cargamos el avatar del jugador
                string directorioAvatar2 = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
                imagenJugador.sprite = Resources.Load<Sprite>(directorioAvatar2);
                nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
                nivelJugador.text = string.Empty + JugadorManager.GetInstancia().GetNivelRefugio();

                // Cargamos a todos los personajes del equipo
                string directorioPrefab2 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[0].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[0].Id;
                GameObject tipoPersonaje7 = Instantiate(Resources.Load(directorioPrefab2) as GameObject);
                tipoPersonaje7.transform.position = heroe1.position;

                directorioPrefab2 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[1].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[1].Id;
                GameObject tipoPersonaje8 = Instantiate(Resources.Load(directorioPrefab2) as GameObject);
                tipoPersonaje8.transform.position = heroe2.position;

                directorioPrefab2 = "Fighters/" + ModosManager.GetInstancia().GetEquipoLuchadores()[2].NaturalezaReal + "/" + ModosManager.GetInstancia().GetEquipoLuchadores()[2].Id;
                GameObject tipoPersonaje9 = Instantiate(Resources.Load(directorioPrefab2) as GameObject);
                tipoPersonaje9.transform.position = heroe3.position;
                rivalesSurvival.SetActive(true);

                break;

            // Multiplayer mode: the rival panel is filled from the multiplayer data and activated.
            // The player's side comes from the throne team, as in the tutorial.
            case 4:

                //Cargamos el avatar del jugador
                string directorioAvatar3 = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
                imagenJugador.sprite = Resources.Load<Sprite>(directorioAvatar3);

                // The rival avatar uses the same "Avatars/" folder as the player's avatar.
                string directorioAvatarRival = "Avatars/" + ModosManager.GetInstancia().GetMultiplayer().Avatar;
                imagenRival.sprite = Resources.Load<Sprite>(directorioAvatarRival);

                nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
                nivelJugador.text = string.Empty + JugadorManager.GetInstancia().GetNivelRefugio();

                nombreRival.text = ModosManager.GetInstancia().GetMultiplayer().Nombre;
                nivelRival.text = string.Empty + ModosManager.GetInstancia().GetMultiplayer().Nivel;
                panelRival.SetActive(true);

                //Cargamos el luchador principal elegido
                string directorioPrefab3 = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[0]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[0]).GetIdJson();
                Debug.Log(directorioPrefab3);
                GameObject tipoPersonaje10 = Instantiate(Resources.Load(directorioPrefab3) as GameObject);
                tipoPersonaje10.transform.position = heroe1.position;

                directorioPrefab3 = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[1]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[1]).GetIdJson();
                GameObject tipoPersonaje11 = Instantiate(Resources.Load(directorioPrefab3) as GameObject);
                tipoPersonaje11.transform.position = heroe2.position;

                directorioPrefab3 = "Fighters/" + (int)LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[2]).GetNaturalezaOriginal() + "/" + LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[2]).GetIdJson();
                GameObject tipoPersonaje12 = Instantiate(Resources.Load(directorioPrefab3) as GameObject);
                tipoPersonaje12.transform.position = heroe3.position;

                // Cargamos a todos los rivales 

                if (ModosManager.GetInstancia().GetMultiplayer().RivalesRandom() == false)
                {
                    // When RivalesRandom() is false, rivals come from Luchadores and are addressed
                    // by original nature and json id. Otherwise they come from EnemigosCombate,
                    // addressed by NaturalezaReal and Id. Either list needs at least three
                    // entries.
                    string directorioPrefab5 = "Fighters/" + (int)ModosManager.GetInstancia().GetMultiplayer().Luchadores[0].GetNaturalezaOriginal() + "/" + ModosManager.GetInstancia().GetMultiplayer().Luchadores[0].GetIdJson();
                    GameObject rivalUno = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalUno.transform.position = rival1.position;
                    // Writing -x has the same effect as multiplying by -1 in the other modes.
                    rivalUno.transform.localScale = new Vector3(-rivalUno.transform.localScale.x, rivalUno.transform.localScale.y, rivalUno.transform.localScale.z);

                    directorioPrefab5 = "Fighters/" + (int)ModosManager.GetInstancia().GetMultiplayer().Luchadores[1].GetNaturalezaOriginal() + "/" + ModosManager.GetInstancia().GetMultiplayer().Luchadores[1].GetIdJson();
                    GameObject rivalDos = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalDos.transform.position = rival2.position;
                    rivalDos.transform.localScale = new Vector3(-rivalDos.transform.localScale.x, rivalDos.transform.localScale.y, rivalDos.transform.localScale.z);

                    directorioPrefab5 = "Fighters/" + (int)ModosManager.GetInstancia().GetMultiplayer().Luchadores[2].GetNaturalezaOriginal() + "/" + ModosManager.GetInstancia().GetMultiplayer().Luchadores[2].GetIdJson();
                    GameObject rivalTres = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalTres.transform.position = rival3.position;
                    rivalTres.transform.localScale = new Vector3(-rivalTres.transform.localScale.x, rivalTres.transform.localScale.y, rivalTres.transform.localScale.z);

                }
                else
                {
                    string directorioPrefab5 = "Fighters/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[0].NaturalezaReal + "/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[0].Id;
                    GameObject rivalUno = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalUno.transform.position = rival1.position;
                    rivalUno.transform.localScale = new Vector3(-rivalUno.transform.localScale.x, rivalUno.transform.localScale.y, rivalUno.transform.localScale.z);

                    directorioPrefab5 = "Fighters/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[1].NaturalezaReal + "/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[1].Id;
                    GameObject rivalDos = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalDos.transform.position = rival2.position;
                    rivalDos.transform.localScale = new Vector3(-rivalDos.transform.localScale.x, rivalDos.transform.localScale.y, rivalDos.transform.localScale.z);

                    directorioPrefab5 = "Fighters/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[2].NaturalezaReal + "/" + ModosManager.GetInstancia().GetMultiplayer().EnemigosCombate[2].Id;
                    GameObject rivalTres = Instantiate(Resources.Load(directorioPrefab5) as GameObject);
                    rivalTres.transform.position = rival3.position;
                    rivalTres.transform.localScale = new Vector3(-rivalTres.transform.localScale.x, rivalTres.transform.localScale.y, rivalTres.transform.localScale.z);
                }
                break;
        }

        // This runs after the switch, so it applies to every mode value, including unhandled ones.
        if (JugadorManager.GetInstancia().GetSonido() == 1)
        {
            SonidoVS.SetActive(true);
        }
        else
        {
            SonidoVS.SetActive(false);
        }

        // As in the tutorial loader, this single final yield means the work finishes synchronously
        // when Start calls the coroutine.
        yield return null;
    }

    /// <summary>
    /// It loads "Combate" in the background but shows it only after loading is ready and five more
    /// seconds have passed. The versus screen therefore stays for the load time plus five seconds.
    /// </summary>
    IEnumerator ComienzoBatalla()
    {
        // Low priority lets Unity spend less time per frame on background loading, which favours
        // smooth frames on the VS screen over load speed.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // It uses the default single load mode, so activating "Combate" replaces the scenes loaded
        // now, PantallaVS included.
        AsyncOperation AO = SceneManager.LoadSceneAsync("Combate");
        // With activation disabled, Unity stops reporting progress at 0.9 until activation is
        // allowed. That is why the loop below waits for 0.9 rather than 1.
        AO.allowSceneActivation = false;

        while(AO.progress < 0.9f)
        {
            yield return null;
        }

        // The five seconds start only once loading is ready, e.g. a 2-second load keeps the VS
        // screen for about 7 seconds.
        yield return new WaitForSeconds(5f);
        // Setting this lets the already loaded scene finish activating and take over.
        AO.allowSceneActivation = true;
    }
}
