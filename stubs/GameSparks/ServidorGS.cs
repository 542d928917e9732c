// Stand-in for the game's GameSparks backend (its accounts, its event scripts and its player store),
// answering in-process. Every account and its player document, plus the leagues the players share,
// live in one JSON file (env GAMESPARKS_DATOS, default GameSparks.json in the working directory),
// read and written on every request. Server time is the player's virtual clock (StandInPlayer.Now),
// carried on from all the game time the last run played (kept in the file when a run ends), as real time would.
// The game's current version and news come from GameSparks/servidor.json next to the build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    internal static class ServidorGS
    {
        private const string ClaveDispositivo = "GSDeviceId";
        private const long DuracionLigaMs = 2L * 24 * 60 * 60 * 1000;
        private static readonly System.Random azar = new System.Random();

        private static string Ruta => Environment.GetEnvironmentVariable("GAMESPARKS_DATOS") ?? "GameSparks.json";

        private static DateTime inicioPartida;
        private static string rutaPartida;
        private static TimeSpan desfase;
        private static DateTime ahora;

        static ServidorGS() => StandInPlayer.RunEnded += GuardarReloj;

        private static long AhoraMs => (long)(ahora - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

        private static void Reloj(JObject raiz)
        {
            if (StandInPlayer.startUtc != inicioPartida)
            {
                inicioPartida = StandInPlayer.startUtc;
                rutaPartida = Ruta;
                desfase = TimeSpan.FromTicks(Math.Max(0, ((long?)raiz["reloj"] ?? 0) - StandInPlayer.Now.Ticks));
            }
            ahora = StandInPlayer.Now + desfase;
            raiz["reloj"] = ahora.Ticks;
        }

        /// <summary>At the end of a run, keeps in its server file all the game time it played.</summary>
        private static void GuardarReloj()
        {
            if (inicioPartida != StandInPlayer.startUtc || !File.Exists(rutaPartida)) return;
            JObject raiz = Leer(File.ReadAllText(rutaPartida));
            Reloj(raiz);
            File.WriteAllText(rutaPartida, raiz.ToString());
        }

        internal static JObject Cargar()
        {
            if (!File.Exists(Ruta))
                return new JObject { ["jugadores"] = new JObject(), ["ligas"] = new JObject() };
            return Leer(File.ReadAllText(Ruta));
        }

        private static JObject Leer(string json)
        {
            // Dates stay text, as the client wrote them.
            var lector = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(lector);
        }

        private static void Guardar(JObject raiz) => File.WriteAllText(Ruta, raiz.ToString());

        /// <summary>Runs a response callback on the next frame; an exception in it is logged, as Unity does.</summary>
        internal static void Responder(Action callback) =>
            StandInPlayer.Later(() =>
            {
                try { callback(); }
                catch (Exception e) { StandInPlayer.LogException(e); }
            });

        private static string Dispositivo(bool crear)
        {
            string id = PlayerPrefs.GetString(ClaveDispositivo, "");
            if (id == "" && crear)
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(ClaveDispositivo, id);
            }
            return id;
        }

        /// <summary>The account bound to this device, or null.</summary>
        internal static JObject Jugador(JObject raiz)
        {
            string dispositivo = Dispositivo(false);
            return ((JObject)raiz["jugadores"]).Properties().Select(p => (JObject)p.Value)
                .FirstOrDefault(j => dispositivo != "" && (string)j["dispositivo"] == dispositivo);
        }

        internal static AuthenticationResponse Autenticar(string nombre)
        {
            JObject raiz = Cargar();
            string dispositivo = Dispositivo(true);
            JObject jugador = Jugador(raiz);
            bool nuevo = jugador == null;
            if (nuevo)
            {
                string id = Guid.NewGuid().ToString("N").Substring(0, 24);
                jugador = new JObject { ["id"] = id, ["dispositivo"] = dispositivo, ["nombre"] = nombre ?? "", ["datos"] = new JObject() };
                raiz["jugadores"][id] = jugador;
                Guardar(raiz);
            }
            // A real GameSparks authentication response also carries the player's user id, display
            // name and auth token, but only NewPlayer is set here.
            return new AuthenticationResponse { NewPlayer = nuevo };
        }

        /// <summary>Runs the script of an event key for the signed-in player; null means an error response.</summary>
        internal static GSData Evento(string clave, Dictionary<string, object> atributos)
        {
            try
            {
                var p = new Peticion { atributos = atributos, respuesta = new JObject() };
                if (clave == "VERSION_JUEGO" || clave == "NOTICIAS")
                {
                    JObject servidor = Leer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSparks", "servidor.json")));
                    p.respuesta[clave == "VERSION_JUEGO" ? "version" : "noticia"] = servidor[clave == "VERSION_JUEGO" ? "version" : "noticia"];
                    return new GSData(p.respuesta);
                }
                p.raiz = Cargar();
                Reloj(p.raiz);
                p.jugador = Jugador(p.raiz) ?? throw new InvalidOperationException("no account on this device");
                if (!scripts.TryGetValue(clave ?? "", out Action<Peticion> script))
                    throw new InvalidOperationException("unknown event key");
                script(p);
                Guardar(p.raiz);
                return new GSData(p.respuesta);
            }
            catch (Exception e)
            {
                Debug.Log("GameSparks stand-in: " + clave + " failed: " + e.Message);
                return null;
            }
        }

        private class Peticion
        {
            internal JObject raiz, jugador, respuesta;
            internal Dictionary<string, object> atributos;

            internal string Id => (string)jugador["id"];
            internal int Int(string nombre) => Convert.ToInt32(atributos[nombre]);
            internal long Long(string nombre) => Convert.ToInt64(atributos[nombre]);
            internal string Texto(string nombre) => Convert.ToString(atributos[nombre]);
            internal JObject Json(string nombre) => Leer(Texto(nombre));
            internal JObject Parte(string parte) => ServidorGS.Parte(jugador, parte);
            internal JObject Ligas => (JObject)raiz["ligas"];
        }

        /// <summary>A part of a player's document, created with the game's starting values on first use.</summary>
        private static JObject Parte(JObject jugador, string parte)
        {
            JObject datos = (JObject)jugador["datos"];
            if (datos[parte] is JObject existente) return existente;
            JObject nueva;
            switch (parte)
            {
                case "jugador":
                    nueva = new JObject
                    {
                        ["rivalNOMBRE"] = jugador["nombre"], ["rivalAVATAR"] = 0, ["rivalPUNTOS"] = 0, ["rivalLIGA"] = 10,
                        ["rivalNIVEL"] = 1, ["rivalPODER"] = 0, ["rivalLUCHADOR1"] = 0, ["rivalLUCHADOR2"] = 0, ["rivalLUCHADOR3"] = 0,
                        ["rivalPARTIDAS"] = new JArray(Enumerable.Repeat(-1, 10)),
                        ["cajas"] = new JObject { ["0"] = -1, ["1"] = -1, ["2"] = -1, ["3"] = -1 },
                        ["avisoCaja"] = 0, ["abriendoCaja"] = 0
                    };
                    break;
                case "luchadores":
                    nueva = new JObject { ["idActualLuchador"] = 0, ["luchadores"] = new JObject(), ["objetosDisponibles"] = new JObject(), ["inventarioMovimientos"] = new JObject() };
                    break;
                case "refugio":
                    nueva = new JObject { ["idRecompensa"] = 0, ["obreros"] = 0, ["salas"] = new JArray() };
                    break;
                case "monedas":
                    nueva = new JObject { ["dinero"] = 0, ["dientes"] = 0 };
                    break;
                default:
                    nueva = new JObject();
                    break;
            }
            datos[parte] = nueva;
            return nueva;
        }

        private static JObject Hijo(JObject padre, string clave)
        {
            if (!(padre[clave] is JObject hijo))
            {
                hijo = new JObject();
                padre[clave] = hijo;
            }
            return hijo;
        }

        private static void Sumar(JObject contador, string clave, int cantidad)
        {
            int total = (int?)contador[clave] ?? 0;
            total += cantidad;
            if (total > 0) contador[clave] = total;
            else contador.Remove(clave);
        }

        private static JObject Sala(Peticion p)
        {
            JArray salas = (JArray)p.Parte("refugio")["salas"];
            int posicion = p.Int("POSICION");
            while (salas.Count <= posicion) salas.Add(new JObject { ["recompensas"] = new JObject() });
            return (JObject)salas[posicion];
        }

        private static readonly Dictionary<string, string> listasTiempos = new Dictionary<string, string>
        {
            ["CONSTRUCCION"] = "tiemposConstruccion", ["MEJORA"] = "tiemposMejoraSala", ["ENTRENAMIENTO"] = "tiemposEntrenamiento",
            ["ENFERMERIA"] = "tiemposEnfermeria", ["FUSION"] = "tiemposFusion", ["CAJA"] = "tiemposCajas", ["VIDEO"] = "tiemposVideo"
        };

        private static JObject Tiempos(Peticion p, string tipo) => Hijo(p.Parte("tiempos"), listasTiempos[tipo]);

        /// <summary>Sets a field of a saved timer; a timer that is not saved is left alone.</summary>
        private static void CampoTiempo(Peticion p, string tipo, string campo, JToken valor)
        {
            if (Tiempos(p, tipo)[p.Int("ID").ToString()] is JObject tiempo) tiempo[campo] = valor;
        }

        private static readonly Dictionary<string, Action<Peticion>> scripts = CrearScripts();

        private static Dictionary<string, Action<Peticion>> CrearScripts()
        {
            var s = new Dictionary<string, Action<Peticion>>
            {
                ["CARGAR_DATOS"] = p => p.respuesta = (JObject)p.jugador["datos"].DeepClone(),
                ["GET_TIEMPO"] = p => p.respuesta["tiempo"] = ahora.Ticks,

                // Jugador
                ["ACTUALIZAR_AVATAR"] = p => p.Parte("jugador")["rivalAVATAR"] = p.Int("AVATAR"),
                ["AGREGAR_AVATAR"] = p => Hijo(p.Parte("jugador"), "listaAvatares")[p.Int("AVATAR").ToString()] = 1,
                ["ACTUALIZAR_PUNTOS"] = p => p.Parte("jugador")["rivalPUNTOS"] = p.Int("PUNTOS"),
                ["ACTUALIZAR_PODER"] = p => p.Parte("jugador")["rivalPODER"] = p.Int("PODER"),
                ["ACTUALIZAR_LIGA"] = p => p.Parte("jugador")["rivalLIGA"] = p.Int("LIGA"),
                ["ACTUALIZAR_NIVEL"] = p => p.Parte("jugador")["rivalNIVEL"] = p.Int("NIVEL"),
                ["ACTUALIZAR_LUCHADOR_TRONO"] = p => p.Parte("jugador")["rivalLUCHADOR" + p.Int("POSICION")] = p.Int("ID"),
                ["ACTUALIZAR_PARTIDA"] = p => p.Parte("jugador")["rivalPARTIDAS"][p.Int("INDICE")] = p.Int("VALOR"),
                ["REINICIAR_COMBATES"] = p =>
                {
                    p.Parte("jugador")["rivalPARTIDAS"] = new JArray(Enumerable.Repeat(-1, 10));
                    p.Parte("jugador")["rivalPUNTOS"] = 0;
                },
                ["ACTUALIZAR_CAJA"] = p => p.Parte("jugador")["cajas"][p.Int("INDICE").ToString()] = p.Int("ID"),
                ["ACTUALIZAR_AVISO_CAJA"] = p => p.Parte("jugador")["avisoCaja"] = p.Int("VALOR"),
                ["ACTUALIZAR_ABRIENDO_CAJA"] = p => p.Parte("jugador")["abriendoCaja"] = p.Int("VALOR"),

                // Luchadores
                ["GUARDAR_LUCHADOR"] = GuardarLuchador,
                ["ACTUALIZAR_LUCHADOR"] = GuardarLuchador,
                ["BORRAR_LUCHADOR"] = p => ((JObject)p.Parte("luchadores")["luchadores"]).Remove(p.Int("ID").ToString()),
                ["AGREGAR_OBJETO"] = p => Sumar(Hijo(p.Parte("luchadores"), "objetosDisponibles"), p.Int("ID").ToString(), 1),
                ["ELIMINAR_OBJETO"] = p => Sumar(Hijo(p.Parte("luchadores"), "objetosDisponibles"), p.Int("ID").ToString(), -1),
                ["AGREGAR_MOVIMIENTO"] = p => Sumar(Hijo(Hijo(p.Parte("luchadores"), "inventarioMovimientos"), p.Int("NATURALEZA").ToString()), p.Int("ID").ToString(), 1),
                ["ELIMINAR_MOVIMIENTO"] = p =>
                {
                    JObject movimientos = Hijo(p.Parte("luchadores"), "inventarioMovimientos");
                    string naturaleza = p.Int("NATURALEZA").ToString();
                    Sumar(Hijo(movimientos, naturaleza), p.Int("ID").ToString(), -1);
                    if (!((JObject)movimientos[naturaleza]).HasValues) movimientos.Remove(naturaleza);
                },

                // Refugio
                ["GUARDAR_REFUGIO"] = p => p.jugador["datos"]["refugio"] = p.Json("REFUGIO"),
                ["SALA_NUEVA"] = p => Sala(p).Replace(p.Json("SALA")),
                ["ACTUALIZAR_CONSTRUIDA_SALA"] = p => Sala(p)["estaSiendoConstruida"] = p.Int("VALOR"),
                ["ACTUALIZAR_MEJORADA_SALA"] = p => Sala(p)["estaSiendoMejorada"] = p.Int("VALOR"),
                ["ACTUALIZAR_NIVEL_SALA"] = p => Sala(p)["nivel"] = p.Int("VALOR"),
                ["ACTUALIZAR_PERSONAS_SALA"] = p => Sala(p)["numeroPersonas"] = p.Int("VALOR"),
                ["AGREGAR_RECOMPENSA_SALA"] = p =>
                {
                    JObject recompensas = Hijo(Sala(p), "recompensas");
                    int siguiente = recompensas.Properties().Select(r => int.Parse(r.Name) + 1).DefaultIfEmpty(0).Max();
                    recompensas[siguiente.ToString()] = p.Int("ID");
                },
                ["BORRAR_RECOMPENSA_SALA"] = p =>
                {
                    foreach (JProperty r in Hijo(Sala(p), "recompensas").Properties().Where(r => (int)r.Value == p.Int("ID")).ToList())
                        r.Remove();
                },
                ["ACTUALIZAR_ID_RECOMPENSA"] = p => p.Parte("refugio")["idRecompensa"] = p.Int("ID"),
                ["ACTUALIZAR_OBREROS"] = p => p.Parte("refugio")["obreros"] = p.Int("OBREROS"),

                // Tiempos (the AGREGAR_TIEMPO_* and BORRAR_TIEMPO_* scripts are added below)
                ["ACTUALIZAR_TIEMPO_CAJA"] = p => Tiempos(p, "CAJA")[p.Int("ID").ToString()] = p.Json("JSON"),
                ["ACTUALIZAR_TIEMPO_FINAL_ENFERMERIA"] = p => CampoTiempo(p, "ENFERMERIA", "tiempoFinalRecompensa", p.Long("TIEMPO")),
                ["ACTUALIZAR_TIEMPO_FINAL_ENTRENAMIENTO"] = p => CampoTiempo(p, "ENTRENAMIENTO", "tiempoFinalRecompensa", p.Long("TIEMPO")),
                ["ACTUALIZAR_FUSION_TERMINADA"] = p => CampoTiempo(p, "FUSION", "fusionTerminada", p.Int("VALOR")),

                // Monedas
                ["ACTUALIZAR_DINERO"] = p => p.Parte("monedas")["dinero"] = p.Int("DINERO"),
                ["ACTUALIZAR_DIENTES"] = p => p.Parte("monedas")["dientes"] = p.Int("DIENTES"),

                // Notificaciones: kept, nothing pushes them here
                ["CREAR_NOTIFICACION"] = p => Hijo(p.jugador, "notificaciones")[p.Int("ID").ToString()] =
                    new JObject { ["tipo"] = p.Texto("TIPO"), ["fecha"] = AhoraMs + p.Long("SEGUNDOS") * 1000 },
                ["BORRAR_NOTIFICACION"] = p => Hijo(p.jugador, "notificaciones").Remove(p.Int("ID").ToString()),

                // Encuesta
                ["CONTESTAR_ENCUESTA"] = p => p.jugador["encuesta"] = new JObject { ["contestado"] = true, ["respuesta"] = p.Int("RESPUESTA") },
                ["HE_CONTESTADO"] = p =>
                {
                    if (p.jugador["encuesta"] != null) p.respuesta["heRespondido"] = new JObject { ["contestado"] = true };
                },

                // Rivales
                ["BUSCAR_RIVAL"] = p =>
                {
                    List<JObject> candidatos = Otros(p).Where(o => TieneEquipo(o) && (int)Parte(o, "jugador")["rivalPODER"] == p.Int("PODER")).ToList();
                    if (candidatos.Count > 0) Rival(p.respuesta, candidatos[azar.Next(candidatos.Count)]);
                },
                ["GET_EQUIPO_RIVAL_LIGA"] = p =>
                {
                    JObject rival = p.raiz["jugadores"][p.Texto("ID")] as JObject;
                    if (rival == null || !TieneEquipo(rival)) throw new InvalidOperationException("no such rival");
                    Rival(p.respuesta, rival);
                },

                // Ligas
                ["CREAR_LIGA"] = p =>
                {
                    SalirDeLiga(p);
                    const string letras = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                    string codigo;
                    do codigo = new string(Enumerable.Range(0, 6).Select(_ => letras[azar.Next(letras.Length)]).ToArray());
                    while (p.Ligas[codigo] != null);
                    p.Ligas[codigo] = new JObject
                    {
                        ["nombre"] = p.Texto("NOMBRE"), ["fecha"] = AhoraMs,
                        ["participantes"] = new JArray(), ["victorias"] = new JObject(), ["peleas"] = new JObject()
                    };
                    EntrarEnLiga(p, codigo);
                },
                ["UNIRSE_LIGA"] = p =>
                {
                    string codigo = p.Texto("ID").Trim().ToUpperInvariant();
                    if (p.Ligas[codigo] == null) return;
                    if ((string)p.jugador["liga"] != codigo) SalirDeLiga(p);
                    EntrarEnLiga(p, codigo);
                },
                ["SALIR_LIGA"] = SalirDeLiga,
                ["VICTORIA_LIGA"] = p =>
                {
                    string codigo = (string)p.jugador["liga"];
                    JObject liga = codigo == null ? null : p.Ligas[codigo] as JObject;
                    string rival = p.Texto("ID");
                    if (liga == null || !liga["participantes"].Values<string>().Contains(rival)) return;
                    liga["peleas"][Par(p.Id, rival)] = p.Id;
                    Sumar((JObject)liga["victorias"], p.Id, 1);
                },
                ["GET_LIGAS"] = p =>
                {
                    string codigo = (string)p.jugador["liga"];
                    if (codigo == null || p.Ligas[codigo] == null) return;
                    JObject vista = VistaLiga(p, codigo);
                    // Once the two days are over the player gets the reward once and is left without a league.
                    if (AhoraMs >= (long)p.Ligas[codigo]["fecha"] + DuracionLigaMs)
                    {
                        vista["hayRecompensa"] = 1;
                        p.jugador.Remove("liga");
                    }
                    p.respuesta["liga"] = vista;
                }
            };
            foreach (string tipo in listasTiempos.Keys)
            {
                s["AGREGAR_TIEMPO_" + tipo] = p => Tiempos(p, tipo)[p.Int("ID").ToString()] = p.Json("JSON");
                s["BORRAR_TIEMPO_" + tipo] = p => Tiempos(p, tipo).Remove(p.Int("ID").ToString());
            }
            return s;
        }

        private static void GuardarLuchador(Peticion p)
        {
            JObject parte = p.Parte("luchadores");
            int id = p.Int("ID");
            Hijo(parte, "luchadores")[id.ToString()] = p.Json("LUCHADOR");
            // Kept above every saved fighter's id, as LuchadoresManager.CargarDatos needs.
            parte["idActualLuchador"] = Math.Max((int)parte["idActualLuchador"], id + 1);
        }

        private static IEnumerable<JObject> Otros(Peticion p) =>
            ((JObject)p.raiz["jugadores"]).Properties().Select(o => (JObject)o.Value).Where(o => (string)o["id"] != p.Id);

        private static JToken LuchadorTrono(JObject jugador, int posicion) =>
            Parte(jugador, "luchadores")["luchadores"][(string)Parte(jugador, "jugador")["rivalLUCHADOR" + posicion]];

        private static bool TieneEquipo(JObject jugador) =>
            Enumerable.Range(1, 3).All(i => LuchadorTrono(jugador, i) is JObject);

        /// <summary>What a rival search answers: the rival's profile and its three throne fighters.</summary>
        private static void Rival(JObject respuesta, JObject rival)
        {
            JObject datos = Parte(rival, "jugador");
            respuesta["player_Rival"] = new JObject
            {
                ["rivalAVATAR"] = datos["rivalAVATAR"], ["rivalNOMBRE"] = datos["rivalNOMBRE"],
                ["rivalNIVEL"] = datos["rivalNIVEL"], ["rivalLIGA"] = datos["rivalLIGA"]
            };
            for (int i = 1; i <= 3; i++) respuesta["luchador" + i] = LuchadorTrono(rival, i).DeepClone();
        }

        private static string Par(string a, string b) => string.CompareOrdinal(a, b) < 0 ? a + "|" + b : b + "|" + a;

        private static void EntrarEnLiga(Peticion p, string codigo)
        {
            JObject liga = (JObject)p.Ligas[codigo];
            if (!liga["participantes"].Values<string>().Contains(p.Id))
            {
                ((JArray)liga["participantes"]).Add(p.Id);
                liga["victorias"][p.Id] = 0;
            }
            p.jugador["liga"] = codigo;
            p.respuesta["liga"] = VistaLiga(p, codigo);
        }

        private static void SalirDeLiga(Peticion p)
        {
            string codigo = (string)p.jugador["liga"];
            p.jugador.Remove("liga");
            if (codigo == null || !(p.Ligas[codigo] is JObject liga)) return;
            liga["participantes"].Where(t => (string)t == p.Id).ToList().ForEach(t => t.Remove());
            ((JObject)liga["victorias"]).Remove(p.Id);
        }

        /// <summary>
        /// The league as the asking player sees it; each participant's result: 0 the player, 1 not fought
        /// yet, 2 beaten by the player, 3 beat the player (the last fight between the two counts).
        /// </summary>
        private static JObject VistaLiga(Peticion p, string codigo)
        {
            JObject liga = (JObject)p.Ligas[codigo];
            var participantes = new JArray();
            foreach (string id in liga["participantes"].Values<string>())
            {
                string ganador = (string)liga["peleas"][Par(p.Id, id)];
                JObject otro = (JObject)p.raiz["jugadores"][id];
                participantes.Add(new JObject
                {
                    ["id"] = id,
                    ["nombre"] = otro["datos"]["jugador"]?["rivalNOMBRE"] ?? otro["nombre"],
                    ["resultado"] = id == p.Id ? 0 : ganador == null ? 1 : ganador == p.Id ? 2 : 3,
                    ["victorias"] = liga["victorias"][id] ?? 0
                });
            }
            return new JObject
            {
                ["_id"] = codigo, ["nombre"] = liga["nombre"], ["fecha"] = liga["fecha"], ["miID"] = p.Id,
                ["indice"] = liga["participantes"].Values<string>().ToList().IndexOf(p.Id),
                ["participantes"] = participantes, ["hayRecompensa"] = 0
            };
        }
    }
}
