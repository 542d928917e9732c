// Scenes PantallaVS and Combate.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>
    /// Builds the versus screen on the ManagerVS from Vista. The rival's name text, level text and
    /// image are created under panelRival and kept in vs fields for filling later.
    /// </summary>
    static void EscenaPantallaVS()
    {
        // The rival's panel (online only), the survival rivals' silhouettes and the music start hidden.
        ManagerVS vs = Vista<ManagerVS>();
        // The following lines read vs.rivalesSurvival and vs.panelRival, so both must be set once
        // this call returns.
        Ocultos(vs, "panelRival", "rivalesSurvival", "SonidoVS");
        Texto(vs.rivalesSurvival.transform, "Texto", "? ? ?");
        vs.nombreRival = Texto(vs.panelRival.transform, "nombreRival", "");
        vs.nivelRival = Texto(vs.panelRival.transform, "nivelRival", "");
        vs.imagenRival = Hijo(vs.panelRival.transform, "imagenRival", true).AddComponent<Image>();
    }

    /// <summary>
    /// Builds the combat scene on ManagerCombate. It hides the panels, places the fighters, wires
    /// the move, target and cancel buttons to c's input methods, and creates the health bars and
    /// the result and reward panels for each mode.
    /// </summary>
    static void EscenaCombate()
    {
        ManagerCombate c = Vista<ManagerCombate>();
        Transform t = c.transform;
        // This has to run first, because every panel read later through c (panelManualAuto,
        // hudBotones, barraRival and the others) must already be set.
        Ocultos(c, "flash", "barraRival", "hudBotones", "nombreAtaques", "botonCancelar", "opacidad", "panelManualAuto",
            "tapToContinue", "ManagerMusica", "fondoFastFight", "fondoSurvival", "fondoClubMode", "fondoCompetitive",
            "panelRecompensa", "panelFracaso", "panelRecompensasClubMode", "PanelRecompensaCajaSurvival",
            "panelVictoriaMultiplayer", "CambioLigaMultiplayerVictoria", "PanelDerrotaMultiplayer",
            "CambioLigaMultiplayerDerrota", "PanelRecompensaCajaMultiplayer", "panelVictoriaLiga");

        // Three places a side: where each fighter stands and where an attacker stands to hit it.
        c.heroesTransforms = Lugares(t, "Heroe", -3);
        // Rival places get x = 3 and y = 1, 0, -1 for slots 0, 1 and 2; heroes mirror them at x =
        // -3.
        c.rivalesTransforms = Lugares(t, "Rival", 3);
        // The attack spots sit at x = -1 and x = 1, between the two lines, at the same heights as
        // the slots they pair with.
        c.ataqueHeroesTransforms = Lugares(t, "AtaqueHeroe", -1);
        c.ataqueRivalesTransforms = Lugares(t, "AtaqueRival", 1);
        c.iconosIzquierda = Sprites("Naturalezas/Izquierda");
        c.iconosDerecha = Sprites("Naturalezas/Derecha");
        c.botonesCentro = Sprites("Botones/Centro");
        c.botonesLaterales = Sprites("Botones/Lateral");
        Texto(c.panelManualAuto.transform, "Manual", "Manual");
        Texto(c.panelManualAuto.transform, "Auto", "Auto");
        Texto(c.tapToContinue.transform, "Texto", "Tap to continue");
        Campos(c, c.nombreAtaques, true, "textoNombreAtaques");
        Campos(c, c.barraRival, true, "nombreRival", "avatarRival", "nivelRival");

        // These lists are created before the button loop, which appends two marks per button in
        // button order. Indexes 2i and 2i+1 belong to button i, six in all.
        c.listaPuntosRojos = new List<GameObject>();
        c.listaPuntosVerdes = new List<GameObject>();
        (c.barrasVidaHeroes, c.barrasVidaEnemigos) = (new List<Slider>(), new List<Slider>());
        (c.naturalezaHeroes, c.naturalezaEnemigos) = (new List<Image>(), new List<Image>());
        (c.textoHeroes, c.textoEnemigos) = (new List<Text>(), new List<Text>());

        // The three move buttons, with two cooldown marks each (red: the cooldown, green: how far it is).
        Campos(c, c.hudBotones, true, "boton1", "boton2", "boton3");
        // The array copies c.boton1 to c.boton3 as they are now, so the Campos call above must
        // fill them first.
        GameObject[] botones = { c.boton1, c.boton2, c.boton3 };
        Text[] nombres = new Text[3], poderes = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy is needed because the lambda would otherwise capture the shared loop variable
            // i and see 3 on every click.
            int boton = i;
            botones[i].AddComponent<Button>().onClick.AddListener(() => c.InputMovimiento(boton));
            nombres[i] = Texto(botones[i].transform, "Nombre", "");
            poderes[i] = Texto(botones[i].transform, "Poder", "");
            foreach (GameObject p in Hijos(botones[i].transform, "Rojo", 2, false)) Marca(p, c.listaPuntosRojos);
            foreach (GameObject p in Hijos(botones[i].transform, "Verde", 2, false)) Marca(p, c.listaPuntosVerdes);
        }
        (c.textoBoton1, c.textoBoton2, c.textoBoton3) = (nombres[0], nombres[1], nombres[2]);
        (c.poderBoton1, c.poderBoton2, c.poderBoton3) = (poderes[0], poderes[1], poderes[2]);

        // Targets: one button over each rival, and Cancel.
        c.botonesRival = Hijos(t, "Objetivo", 3, false).ToList();
        for (int i = 0; i < 3; i++)
        {
            // This is the same per-iteration copy, so target button i calls InputObjetivo(i).
            int objetivo = i;
            c.botonesRival[i].AddComponent<Button>().onClick.AddListener(() => c.InputObjetivo(objetivo));
        }
        c.botonCancelar.AddComponent<Button>().onClick.AddListener(c.CancelarRivales);
        Texto(c.botonCancelar.transform, "Texto", "Cancel");
        c.flechas = new List<GameObject>();
        // Each arrow's trailing digits are trimmed by Marca, so all three load the sprite
        // Combate/Flecha.
        foreach (GameObject f in Hijos(t, "Flecha", 3, false)) Marca(f, c.flechas);

        // Health bars (with their "hp/max" text and nature icon) and damage texts, shown when the fight starts.
        for (int lado = 0; lado < 2; lado++)
        {
            for (int i = 0; i < 3; i++)
            {
                // lado 0 is the heroes and lado 1 the rivals. With lado 1 and i 2 the names are
                // VidaRival2 and DamageRival2, and each of the three lists gets that slot at index
                // 2.
                string nombre = (lado == 0 ? "VidaHeroe" : "VidaRival") + i;
                Slider barra = Hijo(t, nombre, false).AddComponent<Slider>();
                // TextoVida receives its bar and its hp text explicitly, since both are created
                // here.
                TextoVida vida = barra.gameObject.AddComponent<TextoVida>();
                vida.barra = barra;
                vida.textoVida = Texto(barra.transform, "Vida", "");
                Image naturaleza = Hijo(barra.transform, "Naturaleza", true).AddComponent<Image>();
                // The damage text is a child of the scene root, not of the bar, so it stays
                // visible when the bar is hidden.
                Text damage = Hijo(t, (lado == 0 ? "DamageHeroe" : "DamageRival") + i, false).AddComponent<Text>();
                damage.gameObject.AddComponent<TextoDamage>();
                (lado == 0 ? c.barrasVidaHeroes : c.barrasVidaEnemigos).Add(barra);
                (lado == 0 ? c.naturalezaHeroes : c.naturalezaEnemigos).Add(naturaleza);
                (lado == 0 ? c.textoHeroes : c.textoEnemigos).Add(damage);
            }
        }
        // The FlashSurvival receiver is evaluated first and then the Image is added, so both
        // components sit on the same flash object.
        c.flash.AddComponent<FlashSurvival>().flash = c.flash.AddComponent<Image>();
        c.flash.GetComponent<Image>().sprite = Resources.Load<Sprite>("Combate/Flash");

        // The results: fighter one on panelRecompensa, two and three on panel2 and panel3.
        Campos(c, c.panelRecompensa, true, "textoCabecera", "textoDinero", "BonusDinero", "textoExpTodos");
        // The loop below finds a child named Luchador on every panel. Transform.Find returns null
        // for a missing child, so panel2 and panel3 must already have one.
        Hijo(c.panelRecompensa.transform, "Luchador", true);
        // paneles copies these field values, so c.panel2 and c.panel3 must be set before the array
        // is built.
        Campos(c, c.panelRecompensa, false, "panel2", "panel3");
        // Row i lists the eight per-fighter fields for fighter i + 1, filled from that fighter's
        // own Luchador object.
        string[][] luchadores = {
            new[] { "textoLuchadorUno", "experienciaUno", "nivelUno", "slider1", "expTotalUno", "BonusExpUno", "tipo1", "avatarFinal1" },
            new[] { "textoLuchadorDos", "experienciaDos", "nivelDos", "slider2", "expTotalDos", "BonusExpDos", "tipo2", "avatarFinal2" },
            new[] { "textoLuchadorTres", "experienciaTres", "nivelTres", "slider3", "expTotalTres", "BonusExpTres", "tipo3", "avatarFinal3" } };
        GameObject[] paneles = { c.panelRecompensa, c.panel2, c.panel3 };
        string[] sube = { "subeNivelUno", "subeNivelDos", "subeNivelTres" };
        string[] estrellas = { "estrellas1", "estrellas2", "estrellas3" };
        for (int i = 0; i < 3; i++)
        {
            GameObject luchador = paneles[i].transform.Find("Luchador").gameObject;
            Campos(c, luchador, true, luchadores[i]);
            Campos(c, luchador, false, sube[i]);
            // GetField by name finds only public fields, and a missing name makes GetValue throw.
            // The field must already hold the GameObject set by the Campos call just above.
            Texto(((GameObject)c.GetType().GetField(sube[i]).GetValue(c)).transform, "Texto", "Level up!");
            EstrellasRecompensa e = Hijo(luchador.transform, "Estrellas", true).AddComponent<EstrellasRecompensa>();
            Ocultos(e, "bronce", "plata", "oro", "platino");
            // Each child of the stars object gets an Image loaded by its own name; a child named
            // oro loads Estrellas/oro.
            foreach (Transform estrella in e.transform) estrella.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Estrellas/" + estrella.name);
            // This stores the component in the public field estrellas1, estrellas2 or estrellas3
            // by reflection, matching the fighter's panel.
            c.GetType().GetField(estrellas[i]).SetValue(c, e);
        }
        Texto(c.panelFracaso.transform, "Texto", "DEFEAT");

        // Club: the final reward card (an item or a move, and the coins).
        Campos(c, c.panelRecompensasClubMode, false, "tarjetaObjeto", "tarjetaMovimiento");
        // tarjetaObjeto, tarjetaMovimiento and tarjetaDinero are read on the next lines, so these
        // two calls must run first.
        Campos(c, c.panelRecompensasClubMode, true, "tarjetaDinero");
        Campos(c, c.tarjetaObjeto, true, "textoNombreObjeto", "textoNivelObjeto", "spriteObjeto");
        Campos(c, c.tarjetaMovimiento, true, "textoNombreMovimiento", "textoTipoMovimiento", "textoPoderMovimiento",
            "textoNivelMovimiento", "imagenNaturalezaMovimiento");
        Campos(c, c.tarjetaDinero, true, "textoCantidadDinero");

        // Survival: the box after five rounds, one picture a box quality.
        Campos(c, c.PanelRecompensaCajaSurvival, true, "NombreCajaSurvival");
        Cajas(c.PanelRecompensaCajaSurvival.transform);

        // Competitive: points, league, the ten match marks (-1 not played, 0 lost, 1 won, the arrow on this one).
        Campos(c, c.panelVictoriaMultiplayer, true, "textoVictoriaMultiplayer", "sliderVictoriaMultiplayer", "LigaVictoriaMultiplayer");
        Campos(c, c.PanelDerrotaMultiplayer, true, "sliderDerrotaMultiplayer", "LigaDerrotaMultiplayer");
        Texto(c.panelVictoriaMultiplayer.transform, "Texto", "VICTORY");
        Texto(c.PanelDerrotaMultiplayer.transform, "Texto", "DEFEAT");
        // Each result panel gets its own ten slots, so a victory and a defeat show separate mark
        // rows.
        c.PartidasVictoriaMultiplayer = Partidas(c.panelVictoriaMultiplayer.transform);
        c.PartidasDerrotaMultiplayer = Partidas(c.PanelDerrotaMultiplayer.transform);
        // The victory side has three league outcomes, while the defeat side has no promotion
        // panel.
        Campos(c, c.CambioLigaMultiplayerVictoria, false, "MantenerseMultiplayerVictoria", "AscensoMultiplayerVictoria", "DescensoMultiplayerVictoria");
        Campos(c, c.CambioLigaMultiplayerDerrota, false, "MantenerseMultiplayerDerrota", "DescensoMultiplayerDerrota");
        Texto(c.MantenerseMultiplayerVictoria.transform, "Texto", "You stay in your league");
        Texto(c.AscensoMultiplayerVictoria.transform, "Texto", "Promoted!");
        Texto(c.DescensoMultiplayerVictoria.transform, "Texto", "Relegated");
        Texto(c.MantenerseMultiplayerDerrota.transform, "Texto", "You stay in your league");
        Texto(c.DescensoMultiplayerDerrota.transform, "Texto", "Relegated");
        // The box reward panel has three layouts: coins only, box only, or both. Each carries its
        // own empty text to fill.
        Transform caja = c.PanelRecompensaCajaMultiplayer.transform;
        Hijo(caja, "FondoVictoria", false);
        Hijo(caja, "FondoDerrota", false);
        Texto(Hijo(caja, "SoloDinero", false).transform, "Texto", "");
        GameObject soloCaja = Hijo(caja, "SoloCaja", false);
        Cajas(soloCaja.transform);
        Texto(soloCaja.transform, "Texto", "");
        GameObject ambos = Hijo(caja, "Ambos", false);
        // Under Ambos, the Caja child holds the three box pictures and its text, and Dinero holds
        // the coin text.
        GameObject cajaAmbos = Hijo(ambos.transform, "Caja", true);
        Cajas(cajaAmbos.transform);
        Texto(cajaAmbos.transform, "Texto", "");
        Texto(Hijo(ambos.transform, "Dinero", true).transform, "Texto", "");
        Texto(c.panelVictoriaLiga.transform, "Texto", "VICTORY");

        // Attack animations, effects and their five sounds.
        ManagerEfectos efectos = Vista<ManagerEfectos>();
        // Five clips carrying only the names Sonidos/Ataque0 to Sonidos/Ataque4.
        efectos.sonidos = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "Sonidos/Ataque" + i }).ToList();
        c.managerEfectos = efectos;

        static List<Transform> Lugares(Transform padre, string nombre, float x)
        {
            GameObject[] lugares = Hijos(padre, nombre, 3);
            // The height drops by one per slot: i = 0, 1, 2 gives y = 1, 0, -1.
            for (int i = 0; i < 3; i++) lugares[i].transform.position = new Vector3(x, 1 - i, 0);
            return lugares.Select(g => g.transform).ToList();
        }

        // One picture a box quality (0 simple, 1 strong, 2 golden), hidden.
        static void Cajas(Transform padre)
        {
            // The sprite path is Cajas/ followed by each child's own name.
            foreach (GameObject caja in Hijos(padre, "", 3, false)) caja.AddComponent<Image>().sprite = Resources.Load<Sprite>("Cajas/" + caja.name);
        }

        static void Marca(GameObject marca, List<GameObject> lista)
        {
            // TrimEnd removes every trailing 0, 1 or 2, so Rojo1 loads Combate/Rojo, and a name
            // like Verde12 would too.
            marca.AddComponent<Image>().sprite = Resources.Load<Sprite>("Combate/" + marca.name.TrimEnd('0', '1', '2'));
            lista.Add(marca);
        }

        // Loads the five sprites carpeta/0 to carpeta/4. Resources.Load gives null for a missing
        // path, leaving a null entry.
        static List<Sprite> Sprites(string carpeta) =>
            Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>(carpeta + "/" + i)).ToList();

        // Ten match slots, each with its marks and arrow hidden.
        static GameObject[] Partidas(Transform padre)
        {
            GameObject[] partidas = Hijos(padre, "Partida", 10);
            foreach (GameObject p in partidas)
            {
                // The slot marks -1, 0 and 1 get the texts "-", "lost" and "won".
                foreach (string marca in new[] { "-1", "0", "1" }) Texto(p.transform, marca, marca == "1" ? "won" : marca == "0" ? "lost" : "-");
                Hijo(p.transform, "Flecha", true).AddComponent<Text>().text = "^";
                // This hides every child just created, including the arrow, so each slot starts
                // blank until its mark is shown.
                foreach (Transform m in p.transform) m.gameObject.SetActive(false);
            }
            return partidas;
        }
    }
}
