using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase que se encarga de probar luchadores y objetos
/// </summary>
[System.Serializable]
public class Prueba : MonoBehaviour
{
    public Text luchadoresActuales;
    public Text infoPersonaje;
    public InputField experiencia;
    public InputField puntosFuerza;
    public InputField puntosTecnica;
    public InputField puntosAgilidad;
    public InputField puntosDefensa;
    private LuchadoresManager manager;
    private int posicion;
    private List<int> luchadoresID;

    /// <summary>
    /// Recoge la intancia de LuchadoresManager y gasta las variables y muestra el primer personaje
    /// </summary>
    void Start ()
    {
        // The first fighter is shown at once, so this assumes the manager already holds at least
        // one; an empty list would throw on index 0.
        posicion = 0;
        manager = LuchadoresManager.GetInstancia();
        luchadoresID = manager.GetLuchadoresID();
        MostrarEstadisticas(manager.GetLuchadorID(luchadoresID[0]));

    }

    /// <summary>
    /// Muestra los datos de el siguiente luchador si existe
    /// </summary>
    public void Siguiente()
    {
        //Si la posicion mas 1 es igual o mayor q el numero de luchadores de la lista, no hacer nada, sino aumenatar la posicion y mostrar los datos del luchador
        if(posicion + 1 < luchadoresID.Count)
        {
            posicion++;
            Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
            MostrarEstadisticas(luchador);
        }
    }

    /// <summary>
    /// Muestra los datos del luchador anterior si existe
    /// </summary>
    public void Anterior()
    {
        //Si la posicion es igual a 0 el luchador es el primero de la lista de ID, sino reduce la posicion y muestra los datos del luchador
        if(posicion > 0)
        {
            posicion--;
            Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
            MostrarEstadisticas(luchador);
        }
    }

    /// <summary>
    /// Intenta crear un luchador con una naturaleza aleatoria, si se puede crearlo y muestra sus datos, sino no hacer nada
    /// </summary>
    public void CrearLuchador()
    {
        StartCoroutine(CrearLuchadorAleatorio());
    }

    IEnumerator CrearLuchadorAleatorio()
    {
        //Si la funcion la cumple significa que el numero de luchadores es menor 
        if (manager.PuedeCrearLuchador())
        {
            Luchador luchador = null;
            // Random.Range with int arguments excludes the upper bound, so this draws 1 to 4, one
            // per case below.
            int random = Random.Range(1, 5);
            switch (random)
            {
                case 1:
                    yield return StartCoroutine(manager.CrearLuchador(Naturaleza.Azul, this));
                    break;
                case 2:
                    yield return StartCoroutine(manager.CrearLuchador(Naturaleza.Rojo, this));
                    break;
                case 3:
                    yield return StartCoroutine(manager.CrearLuchador(Naturaleza.Verde, this));
                    break;
                case 4:
                    yield return StartCoroutine(manager.CrearLuchador(Naturaleza.Amarillo, this));
                    break;
            }
            // The new fighter is the id that was not in the list before; the manager has sorted its
            // list, so posicion is moved to where that id now stands and browsing continues from it.
            List<int> idsActuales = manager.GetLuchadoresID();
            posicion = idsActuales.FindIndex(id => !luchadoresID.Contains(id));
            luchadoresID = idsActuales;
            luchador = manager.GetLuchadorID(luchadoresID[posicion]);
            MostrarEstadisticas(luchador);

        }
        else
        {
            Debug.Log("No puedes añadir un nuevo luchador a la lista");
        }
    }

    /// <summary>
    /// Intenta Eliminar un luchador de la lista si se puede eliminar, sino no hacer nada
    /// </summary>
    public void EliminarLuchador()
    {
        StartCoroutine(EliminarLuchadorActual());
    }

    IEnumerator EliminarLuchadorActual()
    {
        Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
        //Si se cumlple la condicion, el luchador se puede eliminar
        if (manager.PuedeEliminarLuchador(luchador))
        {
            yield return StartCoroutine(manager.EliminarLuchador(luchador, this));
            //Si la posicion es mayor 0 y hay luchadores la posicion se reduce para mostrar un luchador
            if(posicion > 0)
            {
                posicion--;
            }
            luchadoresID = manager.GetLuchadoresID();
            Luchador luchder = manager.GetLuchadorID(luchadoresID[posicion]);
            MostrarEstadisticas(luchder);
        }
        else
        {
            Debug.Log("No puedes eliminar al luchador");
        }
    }

    ///<summary>
    ///Intenta sumar experiencia al luchador
    ///</summary>
    public void AñadirExp()
    {
        Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
        //Comprueba si se puede sumar experiencia sin subir de nivel
        if (luchador.ComprobarSubirNivel())
        {
            luchador.SumarExp(int.Parse(experiencia.text));
        }
        MostrarEstadisticas(luchador);
    }

    /// <summary>
    /// Intenta alñadir puntos de estadisticas al luchador
    /// </summary>
    /// <param name="estadistica">
    /// Parametro que indica la estadistica o los puntos a evaluar
    /// </param>
    public void AñadirPuntosEstadisticas(int estadistica)
    {
        Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
        // The values 0 to 3 stand for fuerza, tecnica, agilidad and defensa; any other value
        // changes nothing but still refreshes the display.
        switch (estadistica)
        {
            case 0:
                //Comprueba si se pueden añadir puntos de estadistica sin subir de nivel
                if (luchador.ComprobarSubirFuerza())
                {
                    StartCoroutine(luchador.SubirFuerza(int.Parse(puntosFuerza.text), this));
                }
                break;
            case 1:
                //Comprueba si se pueden añadir puntos de estadistica sin subir de nivel
                if (luchador.ComprobarSubirTecnica())
                {
                    StartCoroutine(luchador.SubirTecnica(int.Parse(puntosTecnica.text),this));
                }
                break;
            case 2:
                //Comprueba si se pueden añadir puntos de estadistica sin subir de nivel
                if (luchador.ComprobarSubirAgilidad())
                {
                    StartCoroutine(luchador.SubirAgilidad(int.Parse(puntosAgilidad.text), this));
                }
                break;
            case 3:
                //Comprueba si se pueden añadir puntos de estadistica sin subir de nivel
                if (luchador.ComprobarSubirDefensa())
                {
                    StartCoroutine(luchador.SubirDefensa(int.Parse(puntosDefensa.text), this));
                }
                break;
        }
        MostrarEstadisticas(luchador);
    }

    /// <summary>
    /// Intenta añadir un objeto aleatorio al luchador
    /// </summary>
    public void AñadirObjetoAleatorioLuchador()
    {
        Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
        List<Objeto> objetosEquipables = manager.GetObjetosDisponibles();
        //Comprueba si hay objetos disponibles
        if (objetosEquipables.Count > 0)
        {
            // This local posicion hides the field of the same name and is an index into the list
            // of available objects, not into the fighters.
            int posicion = Random.Range(0, objetosEquipables.Count);
            //Si el nivel del luchdaor es el igual al del objeto o el nivel del luchador es mayo que el nivel del objeto el luchador puede equiap el objeto
            if(manager.PuedeEquiparObjetoAlLuchador(posicion, luchador))
            {
                StartCoroutine(manager.EquiparObjetoAlLuchador(posicion, luchador, this));
                MostrarEstadisticas(luchador);
            }
            else
            {
                // The index is used here on objetosEquipables, the same list the random draw was
                // taken from.
                Debug.Log("El luchador no tiene el nivel necesario para usar el objeto. Nivel del usuario: " + luchador.GetNivelActual() + ", Nivel del objeto: " + objetosEquipables[posicion].GetNivel());
            }
        }
        else
        {
            Debug.Log("No hay ningun objeto disponible que añadir al luchador");
        }
    }

    /// <summary>
    /// Intenta eliminar un objeto al luchador
    /// </summary>
    public void EliminarObjetoLuchador()
    {
        StartCoroutine(QuitarObjetoLuchadorActual());
    }

    IEnumerator QuitarObjetoLuchadorActual()
    {
        Luchador luchador = manager.GetLuchadorID(luchadoresID[posicion]);
        //Comprueba si el usuario tiene un objeto equipado con nivel mayor de 0
        if(manager.PuedeQuitarObjetoAlLuchador(luchador))
        {
            yield return StartCoroutine(manager.QuitarObjetoAlLuchador(luchador, this));
            MostrarEstadisticas(luchador);
        }
        else
        {
            Debug.Log("El luchador no tiene ningun objeto que poder quitar");
        }
    }

    ///<summary>
    ///Añade 5 objetos aleatorios en la lista de objetos disponibles de LuchadoresManager
    /// </summary>
    public void AñadirObjetoAleatorios()
    {
        List<Objeto> objetos = manager.GetObjetos();
        // Draws five times with repetition, so the same object may be added more than once; an
        // empty object list would throw.
        for(int i =0; i < 5;i++)
        {
            // The upper bound is excluded, so each index drawn lies between 0 and Count - 1.
            int posicion = Random.Range(0, objetos.Count);
            StartCoroutine(manager.AñadirObjetoNuevoDisponible(objetos[posicion], this));
        }
    }

    /// <summary>
    /// Muestra todos los objetos
    /// </summary>
    public void VerTodosObjetos()
    {
        List<Objeto> objetos = manager.GetObjetos();
        infoPersonaje.text = string.Empty;
        int numObjeto = 0;
        foreach (Objeto o in objetos)
        {
            numObjeto++;
            string aux;
            // Numbering starts at 1 for display, not at the list index.
            aux = numObjeto.ToString() + "- Nombre del objeto: " + o.GetNombre() +"         Nivel: "+ o.GetNivel() +"\n";
            infoPersonaje.text += aux;
        }
    }

    /// <summary>
    /// Muestra los objetos disponibles
    /// </summary>
    public void VerObjetosDisponibles()
    {
        List<Objeto> objetos = manager.GetObjetosDisponibles();
        infoPersonaje.text = string.Empty;
        //Comprueba si hay algun objeto disponible
        if (objetos.Count > 0)
        {
            int numObjeto = 0;
            foreach (Objeto o in objetos)
            {
                numObjeto++;
                string aux;
                aux = numObjeto.ToString() + "- Nombre del objeto: " + o.GetNombre() +"         Nivel: "+ o.GetNivel() +"\n";
                infoPersonaje.text += aux;
            }
        }
        else
        {
            infoPersonaje.text = "No hay objetos disponibles";
        }
    }

    /// <summary>
    /// Muestra los todos los datos del luchador actual
    /// </summary>
    /// <param name="luchador">
    /// Luchador del que mostrar los datos
    /// </param>
    void MostrarEstadisticas(Luchador luchador)
    {
        luchadoresActuales.text = "Luchadores actuales del usuario: " + luchadoresID.Count;
        infoPersonaje.text = "Nombre: " + luchador.GetNombre() +
        "\nNivel: " + luchador.GetNivelActual().ToString() +
        "\nExperiencia actual: " + luchador.GetExperienciaActual().ToString() +
        "\nExperiencia para subir al siguiente nivel: " + luchador.GetExperienciaMaxima().ToString() +
        "\nVida:" +
        "\n   Valor maximo al nivel " + luchador.GetNivelActual().ToString() + ": " + luchador.GetValorMaximoNivelVida().ToString() +
        "\n   Valor maximo de la estadistica: " + luchador.GetValorMaximoEstadisticaVida().ToString() +
        "\nFuerza:" +
        "\n   Valor actual: " + luchador.GetValorActualFuerza().ToString() +
        "\n   Valor maximo al nivel: " + luchador.GetNivelActual().ToString() + ": " + luchador.GetValorMaximoNivelFuerza().ToString() +
        "\n   Valor maximo de la estadistica: " + luchador.GetValorMaximoEstadisticaFuerza().ToString() +
        "\nTecnica:" +
        "\n   Valor actual: " + luchador.GetValorActualTecnica().ToString() +
        "\n   Valor maximo al nivel: " + luchador.GetNivelActual().ToString() + ": " + luchador.GetValorMaximoNivelTecnica().ToString() +
        "\n   Valor maximo de la estadistica: " + luchador.GetValorMaximoEstadisticaTecnica().ToString() +
        "\nAgilidad:" +
        "\n   Valor actual: " + luchador.GetValorActualAgilidad().ToString() +
        "\n   Valor maximo al nivel: " + luchador.GetNivelActual().ToString() + ": " + luchador.GetValorMaximoNivelAgilidad().ToString() +
        "\n   Valor maximo de la estadistica: " + luchador.GetValorMaximoEstadisticaAgilidad().ToString() +
        "\nDefensa:" +
        "\n   Valor actual: " + luchador.GetValorActualDefensa().ToString() + 
        " \n   Valor maximo al nivel: " + luchador.GetNivelActual().ToString() + ": " + luchador.GetValorMaximoNivelDefensa().ToString() + 
        "\n   Valor maximo de la estadistica: " + luchador.GetValorMaximoEstadisticaDefensa().ToString() +
        "\nNaturaleza: " + luchador.GetNaturaleza().ToString() +
        "\nEstado: " + luchador.GetEstado().ToString() +
        "\n";
        // An object of level 0 is shown as having no object, so GetObjeto is expected to return a
        // non-null object even when nothing is equipped.
        if (luchador.GetObjeto().GetNivel() == 0)
        {
            infoPersonaje.text += "Objeto: Ninguno";
        }
        else
        {
            infoPersonaje.text += "Objeto: " + luchador.GetObjeto().GetNombre();
        }
    }

}
