using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clase que se encarga de controlar la vista de la sala de la tienda.
/// </summary>
[System.Serializable]
public class VistaSalaTienda : MonoBehaviour, IAPObservador
{
    public GameObject HUDSalaTienda;
    public GameObject PanelTienda;
    public GameObject PanelScroll;
    public ScrollRect scroll;
    public Image PanelContenedor;
    public Text InfoScroll;
    public Button CerrarScroll;
    public float NumeroElementosPorPrefab;
    public float ValorInicialScroll;
    public float EspacioEntrePrefabs;
    public ControlCamara controlCamara;
    public AudioSource CajaSonido;
    public GameObject ConsejoSala;
    public GameObject ConsejoCara;
    private static string PathNaturalezas = "Naturalezas/";
    private static string PathEquipamiento = "Equipamiento/";
    private static string PathLuchadoresSprites = "FightersSprites/";


    [Header("Recursos Humanos")]
    public Sprite PanelRecursosHumanos;
    public RectTransform ContentRecursosHumanos;
    public GameObject Obrero;
    public GameObject LuchadorRojo;
    public GameObject LuchadorVerde;
    public GameObject LuchadorAmarillo;
    public GameObject LuchadorAzul;
    public GameObject PanelLuchadorCompradoTienda;

    [Header("Equipamiento")]
    public Sprite PanelEquipamiento;
    public RectTransform ContentEquipamiento;
    public GameObject PrefabEquipamiento;

    [Header("Movimientos")]
    public Sprite PanelMovimientos;
    public RectTransform ContentMovimientos;
    public GameObject PrefabMovimiento;
    public GameObject BotonesScrollMovimientos;

    [Header("Botin")]
    public Sprite PanelBotin;
    public RectTransform ContentBotin;
    public GameObject[] Dinero;
    public GameObject[] Dientes;
    public GameObject[] Cajas;
    public VistaCajas vistaCaja;

    [Header("PopUps")]
    public GameObject PopUpAvisoPagar;
    public GameObject PopUpAviso;
    public GameObject PopUpInfo;
    public GameObject PopUpCompraOnline;

    private ControladorSalaTienda controlador;
    private int modo;
    private int salaActual;
    private int dineroCompra;
    private bool eliminarElementosLista;
    private Coroutine corrutinaScroll;
    private Vector3 posicionOriginalScroll;

    private int tipoMovimiento;

    // Use this for initialization
    void Start()
    {
        // The view is passed to the controller twice and is then registered as the in-app purchase
        // observer, so ActualizarIAPObservador receives purchase results.
        controlador = new ControladorSalaTienda(this, this);
        controlador.AñadirIAPObservador(this);
        // Only the equipment content's position is saved. EliminarObjetosScroll resets both the
        // equipment and the movement content to this same position.
        posicionOriginalScroll = ContentEquipamiento.position;
    }

    /// <summary>
    /// Marca que se ha pulsado una sala de la tienda.
    /// </summary>
    /// <param name="sala">Sala pulsada.</param>
    public void SalaTiendaPulsada(int sala)
    {
        salaActual = sala;
        HUDSalaTienda.SetActive(true);
        // Camera control is turned off while the shop is open, so touches on the UI do not move
        // the camera. The close paths turn it back on.
        controlCamara.enabled = false;
        if (controlador.HayConsejosSalas())
        {
            ConsejoCara.SetActive(true);
        }
        else
        {
            ConsejoCara.SetActive(false);
        }
    }

    /// <summary>
    /// Método que se llama cuando se pulsa en los recursos humanos.
    /// </summary>
    public void RecursosHumanosAbrirPanel(bool vieneDeOtraSala)
    {
        PanelTienda.SetActive(false);
        CerrarScroll.onClick.RemoveAllListeners();
        // Old listeners are removed first, so the close button runs one handler, and that handler
        // uses the vieneDeOtraSala value of the most recent opening.
        CerrarScroll.onClick.AddListener(() => CerrarPanelScroll(vieneDeOtraSala));
        scroll.content = ContentRecursosHumanos;
        PanelContenedor.sprite = PanelRecursosHumanos;
        InfoScroll.text = "Fighters";
        modo = 0;
        ActualizarRecursosHumanos();
        ContentRecursosHumanos.gameObject.SetActive(true);
        PanelScroll.SetActive(true);
        controlCamara.enabled = false;
    }

    /// <summary>
    /// Método que se llama cuando se pulsa en el equipamiento.
    /// </summary>
    public void EquipamientoAbrirPanel(bool vieneDeOtraSala)
    {
        PanelTienda.SetActive(false);
        CerrarScroll.onClick.RemoveAllListeners();
        CerrarScroll.onClick.AddListener(() => CerrarPanelScroll(vieneDeOtraSala));
        scroll.content = ContentEquipamiento;
        PanelContenedor.sprite = PanelEquipamiento;
        InfoScroll.text = "Equipment";
        modo = 1;
        controlador.ScrollEquipamiento();
        ContentEquipamiento.gameObject.SetActive(true);
        PanelScroll.SetActive(true);
        controlCamara.enabled = false;
    }

    /// <summary>
    /// Método que se llama cuando se pulsa en los movimientos.
    /// </summary>
    public void MovimientosAbrirPanel(bool vieneDeOtraSala)
    {
        PanelTienda.SetActive(false);
        CerrarScroll.onClick.RemoveAllListeners();
        CerrarScroll.onClick.AddListener(() => CerrarPanelScroll(vieneDeOtraSala));
        scroll.content = ContentMovimientos;
        PanelContenedor.sprite = PanelMovimientos;
        InfoScroll.text = "Movements";
        modo = 2;
        // Blue (1) is the default movement type. ActualizarTipoMovimiento(1) right after opening
        // does not reload the list.
        tipoMovimiento = (int)Naturaleza.Azul;
        controlador.ScrollMovimientosAzul();
        BotonesScrollMovimientos.SetActive(true);
        ContentMovimientos.gameObject.SetActive(true);
        PanelScroll.SetActive(true);
        controlCamara.enabled = false;
    }

    /// <summary>
    /// Método que se llama cuando se pulsa en el botín.
    /// </summary>
    public void BotinAbrirPanel(bool vieneDeOtraSala)
    {
        PanelTienda.SetActive(false);
        CerrarScroll.onClick.RemoveAllListeners();
        CerrarScroll.onClick.AddListener(() => CerrarPanelScroll(vieneDeOtraSala));
        scroll.content = ContentBotin;
        PanelContenedor.sprite = PanelBotin;
        InfoScroll.text = "Resources";
        modo = 3;
        ContentBotin.gameObject.SetActive(true);
        PanelScroll.SetActive(true);
        // The loot panel refreshes the worker's price label as well. If no more workers can be
        // bought, it reads "OUT OF STOCK".
        ActualizarInfoObreroLuchadorRecursosHumanos(this.Obrero, false);
        for (int i = 0; i < Dinero.Length; i++)
        {
            Dinero[i].transform.Find("Coste").GetComponent<Text>().text = controlador.GetCosteDinero(i).ToString();
            Dinero[i].transform.Find("Ganancia").GetComponent<Text>().text = controlador.GetGananciaDinero(i).ToString();
        }
        for (int i = 0; i < Dientes.Length; i++)
        {
            // Teeth are priced with a "$" prefix and the other items are not. Teeth are the item
            // bought with real money.
            Dientes[i].transform.Find("Coste").GetComponent<Text>().text = "$" + controlador.GetCosteDiente(i).ToString();
            Dientes[i].transform.Find("Ganancia").GetComponent<Text>().text = controlador.GetGananciaDiente(i).ToString();
        }
        for (int i = 0; i < Cajas.Length; i++)
        {
            Cajas[i].transform.Find("Coste").GetComponent<Text>().text = controlador.GetCosteCaja(i).ToString();
        }
        controlCamara.enabled = false;
    }

    /// <summary>
    /// Método que actualiza la información de los luchadores en la tienda.
    /// </summary>
    public void ActualizarRecursosHumanos()
    {
        ActualizarInfoObreroLuchadorRecursosHumanos(LuchadorRojo, true);
        ActualizarInfoObreroLuchadorRecursosHumanos(LuchadorVerde, true);
        ActualizarInfoObreroLuchadorRecursosHumanos(LuchadorAmarillo, true);
        ActualizarInfoObreroLuchadorRecursosHumanos(LuchadorAzul, true);
    }

    /// <summary>
    /// Método que actualiza la información de los obreros y luchadores en la tienda.
    /// </summary>
    /// <param name="obj">Obreo en el que se debe actualizar la información.</param>
    /// <param name="esLuchador">Marca si el elemento es luchador.</param>
    private void ActualizarInfoObreroLuchadorRecursosHumanos(GameObject obj, bool esLuchador)
    {
        if (esLuchador)
        {
            // Formats with group separators and then turns commas into dots. With a comma group
            // separator, 1234567 becomes "1.234.567".
            obj.transform.Find("Dinero").GetComponent<Text>().text = controlador.GetCosteDineroLuchador().ToString("#,##0").Replace(',', '.');
        }
        else
        {
            if (controlador.PuedeComprarUnObrero())
            {
                obj.transform.Find("Dinero").GetComponent<Text>().text = controlador.GetCosteDineroObrero().ToString("#,##0").Replace(',', '.');
            }
            else
            {
                obj.transform.Find("Dinero").GetComponent<Text>().text = "OUT OF STOCK";
            }
        }
    }

    /// <summary>
    /// Método que muestra el pop up de comprar o no comprar algún luchador/obrero.
    /// </summary>
    public void AbrirPopUpRecursosHumanos(int opcion)
    {
        // Option 0 is the worker and options 1 to 4 are the red, green, yellow and blue fighters.
        // Each is checked against its own stock limit before any popup opens.
        if (opcion == 0)
        {
            if (controlador.PuedeComprarUnObrero())
            {
                AbrirPopUpCompraRecursosHumanos(opcion);
            }
            else
            {
                NoPuedeComprarMasObrerosLuchadores(opcion);
            }
        }
        else
        {
            if (controlador.PuedeComprarUnLuchador())
            {
                AbrirPopUpCompraRecursosHumanos(opcion);
            }
            else
            {
                NoPuedeComprarMasObrerosLuchadores(opcion);
            }
        }
    }

    private void AbrirPopUpCompraRecursosHumanos(int opcion)
    {
        // Clears the Aceptar listeners left from the previous popup, so confirming runs only the
        // purchase set up below.
        ReiniciarPopUpAvisoPagar();
        PopUpAvisoPagar.SetActive(true);
        PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(true);
        PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Buy";
        string luchador = string.Empty;
        // An option outside 0 to 4 leaves the name empty, and the message shows only "?".
        switch (opcion)
        {
            case 0:
                luchador = this.Obrero.transform.Find("ObreroInfo").GetComponent<Text>().text;
                break;
            case 1:
                luchador = LuchadorRojo.transform.Find("LuchadorRojoInfo").GetComponent<Text>().text;
                break;
            case 2:
                luchador = LuchadorVerde.transform.Find("LuchadorVerdeInfo").GetComponent<Text>().text;
                break;
            case 3:
                luchador = LuchadorAmarillo.transform.Find("LuchadorAmarilloInfo").GetComponent<Text>().text;
                break;
            case 4:
                luchador = LuchadorAzul.transform.Find("LuchadorAzulInfo").GetComponent<Text>().text;
                break;
        }
        PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = luchador + "?";

        if (opcion == 0)
        {
            // The price is kept in the field so the later confirm handler charges the amount shown
            // in the popup.
            dineroCompra = controlador.GetCosteDineroObrero();
            PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
        }
        else
        {
            dineroCompra = controlador.GetCosteDineroLuchador();
            PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
        }

        // The confirm listener is attached only when the player can afford the item. Otherwise the
        // pay popup is hidden and replaced with an offer to go to the coin shop.
        if (controlador.PuedeComprarConDinero(dineroCompra))
        {
            PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => ComprarRecursosHumanos(opcion));
        }
        else
        {
            PopUpAvisoPagar.SetActive(false);
            // Old listeners are removed so the popup's Aceptar does not collect LlevarATienda
            // again each time the player cannot pay.
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough money. Do you want to buy some money?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }
    }

    private void ComprarRecursosHumanos(int opcion)
    {
        PopUpAvisoPagar.SetActive(false);

        // The purchase runs as a coroutine started by this view, using the price stored when the
        // popup was opened.
        StartCoroutine(controlador.ComprarRecursosHumanosDinero(dineroCompra, opcion));
    }

    /// <summary>
    /// Método que muestra los datos de un luchador que se ha comprado.
    /// </summary>
    /// <param name="idLuchador">Identificador del luchador comprado.</param>
    public void MostrarPanelLuchadorComprado(int idLuchador)
    {
        // All quality badges are hidden first, so a quality value other than 0 to 3 shows no
        // badge, not the badge from the previous fighter.
        PanelLuchadorCompradoTienda.transform.Find("CalidadBronce").gameObject.SetActive(false);
        PanelLuchadorCompradoTienda.transform.Find("CalidadPlata").gameObject.SetActive(false);
        PanelLuchadorCompradoTienda.transform.Find("CalidadOro").gameObject.SetActive(false);
        PanelLuchadorCompradoTienda.transform.Find("CalidadPlatino").gameObject.SetActive(false);
        PanelLuchadorCompradoTienda.SetActive(true);
        PanelLuchadorCompradoTienda.transform.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreLuchador(idLuchador);
        PanelLuchadorCompradoTienda.transform.Find("Apodo").GetComponent<Text>().text = controlador.GetApodoLuchador(idLuchador);
        PanelLuchadorCompradoTienda.transform.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelLuchador(idLuchador).ToString();
        PanelLuchadorCompradoTienda.transform.Find("ImagenLuchador").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(PathLuchadoresSprites + controlador.GetPathImagenLuchador(idLuchador));
        PanelLuchadorCompradoTienda.transform.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaLuchador(idLuchador));
        switch (controlador.GetCalidadluchador(idLuchador))
        {
            case 0:
                PanelLuchadorCompradoTienda.transform.Find("CalidadBronce").gameObject.SetActive(true);
                break;
            case 1:
                PanelLuchadorCompradoTienda.transform.Find("CalidadPlata").gameObject.SetActive(true);
                break;
            case 2:
                PanelLuchadorCompradoTienda.transform.Find("CalidadOro").gameObject.SetActive(true);
                break;
            case 3:
                PanelLuchadorCompradoTienda.transform.Find("CalidadPlatino").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Método que se llama cuando el jugador intenta comprar un obrero o luchador y ya no se pueden comprar más.
    /// </summary>
    private void NoPuedeComprarMasObrerosLuchadores(int opcion)
    {
        PopUpInfo.SetActive(true);
        if (opcion == 0)
        {
            PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You can't have more construction workers.";
        }
        else
        {
            PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You reached the maximum number of fighters for your current base level.";
        }

    }

    /// <summary>
    /// Método que se llama cuando se necesta mostrar el scroll con elementos.
    /// </summary>
    /// <param name="capacidadlista">Marca el número total de elementos que pueden haber.</param>
    public void MostrarScroll(int capacidadlista)
    {
        if (capacidadlista > 0)
        {
            // Rounds up so a partly filled last prefab still gets built. For example, a capacity
            // of 10 with 4 elements per prefab gives ceil(2.5) = 3 prefabs. The last one shows 2
            // items and hides 2. A capacity of 0 or less builds nothing and leaves the content as
            // it was.
            int cantidadPrefabs = (int)System.Math.Ceiling(capacidadlista / NumeroElementosPorPrefab);
            // A list still being built by an earlier call stops, so its rows do not join the new list.
            if (corrutinaScroll != null)
            {
                StopCoroutine(corrutinaScroll);
            }
            corrutinaScroll = StartCoroutine(ScrollViewEquipamientoYMovimientos(capacidadlista, cantidadPrefabs));
        }
    }

    private IEnumerator ScrollViewEquipamientoYMovimientos(int capacidadLista, int cantidadPrefabs)
    {
        // Cleared at the start of every build. A stop request from an earlier clear must not
        // cancel this new list.
        eliminarElementosLista = false;
        float incrementoValor = GetIncrementoValorInicialScroll();
        CambiarSizeDeltaContent(cantidadPrefabs);
        int elementoActual = 0;
        for (int i = 0; i < cantidadPrefabs; i++)
        {
            // EliminarObjetosScroll sets this flag while the coroutine is between frames. Breaking
            // here stops a cleared list from being refilled with prefabs whose content has just
            // been reset.
            if (eliminarElementosLista)
            {
                break;
            }
            // The y offset grows more negative with each prefab, so the list stacks downward from
            // the top of the content.
            GameObject obj = CrearPrefabScroll(incrementoValor);   //Creación de un objeto y su posicionamiento.
            incrementoValor = incrementoValor + GetIncrementoValor();
            foreach (Transform t in obj.transform)
            {
                // Checked again per child. A clear can arrive during the same frame as the loop.
                if (eliminarElementosLista)
                {
                    break;
                }
                // Children past the last real index are hidden, not destroyed. The prefab layout
                // stays intact when the capacity is not a multiple of NumeroElementosPorPrefab.
                if (elementoActual > capacidadLista - 1)
                {
                    t.gameObject.SetActive(false);
                }
                else
                {
                    ActualizarInfoPrefab(t, elementoActual);
                    elementoActual++;
                }

            }
            // One prefab is built per frame, which spreads the instantiation and text lookups of a
            // long list over several frames.
            yield return null;
        }
    }

    /// <summary>
    /// Método que se encarga de eliminar los elementos de los scrolls.
    /// </summary>
    public void EliminarObjetosScroll()
    {
        // Set before destroying, so a build coroutine still running stops at its next check
        // instead of adding prefabs to the emptied content.
        eliminarElementosLista = true;
        //El número de modo determina de dónde se deben eliminar objetos.
        //Esto es así, porque todos los prefabs se deben generar en un solo content.
        switch (modo)
        {
            case 1:
                foreach (RectTransform t in ContentEquipamiento)
                {
                    Destroy(t.gameObject);
                }
                // The height goes back to zero and the position to the saved start, so the next
                // build begins at the top.
                ContentEquipamiento.sizeDelta = new Vector2(ContentEquipamiento.sizeDelta.x, 0);
                ContentEquipamiento.position = posicionOriginalScroll;
                break;
            case 2:
                foreach (RectTransform t in ContentMovimientos)
                {
                    Destroy(t.gameObject);
                }
                ContentMovimientos.sizeDelta = new Vector2(ContentMovimientos.sizeDelta.x, 0);
                ContentMovimientos.position = posicionOriginalScroll;
                break;
        }
    }

    /// <summary>
    /// Método que calcula el valor con el que comenzará la lista.
    /// </summary>
    private float GetIncrementoValorInicialScroll()
    {
        float incrementoValor = 0;
        switch (modo)
        {
            case 1:
                // The start is half a prefab's height below the top plus ValorInicialScroll, made
                // negative because the list grows downward. For example, a height of 200 and
                // ValorInicialScroll of 20 give -120.
                incrementoValor = (PrefabEquipamiento.GetComponent<RectTransform>().sizeDelta.y / 2 + ValorInicialScroll) * -1;
                break;
            case 2:
                incrementoValor = (PrefabMovimiento.GetComponent<RectTransform>().sizeDelta.y / 2 + ValorInicialScroll) * -1;
                break;
        }
        return incrementoValor;
    }

    /// <summary>
    /// Método que calcula el espacio en altura que hay que incrementar a cada prefab del scroll.
    /// </summary>
    private float GetIncrementoValor()
    {
        float incrementoValor = 0;
        switch (modo)
        {
            case 1:
                // One step is a full prefab height plus the gap. A height of 200 and a gap of 10
                // move each later prefab by -210, so with the example start the prefabs sit at
                // -120, -330 and -540.
                incrementoValor = (PrefabEquipamiento.GetComponent<RectTransform>().sizeDelta.y + (EspacioEntrePrefabs)) * -1;
                break;
            case 2:
                incrementoValor = (PrefabMovimiento.GetComponent<RectTransform>().sizeDelta.y + (EspacioEntrePrefabs)) * -1;
                break;
        }
        return incrementoValor;
    }

    /// <summary>
    /// Método que actualiza la altura del content del scroll.
    /// </summary>
    private void CambiarSizeDeltaContent(int cantidadPrefabs)
    {
        switch (modo)
        {
            case 1:
                // Only the height is multiplied by cantidadPrefabs: 3 prefabs of 200 with a gap of
                // 10 give 630. The width stays.
                ContentEquipamiento.sizeDelta = new Vector2(ContentEquipamiento.sizeDelta.x, (PrefabEquipamiento.GetComponent<RectTransform>().sizeDelta.y + (EspacioEntrePrefabs)) * cantidadPrefabs);
                break;
            case 2:
                ContentMovimientos.sizeDelta = new Vector2(ContentMovimientos.sizeDelta.x, (PrefabMovimiento.GetComponent<RectTransform>().sizeDelta.y + (EspacioEntrePrefabs)) * cantidadPrefabs);
                break;
        }
    }

    /// <summary>
    /// Mëtodo que crea el prefab de un objeto del scroll en función del modo para saber qué tipo de prefab debe crear.
    /// </summary>
    private GameObject CrearPrefabScroll(float incrementoValor)
    {
        GameObject obj = null;
        switch (modo)
        {
            case 1:
                obj = Instantiate(PrefabEquipamiento);
                // Passing false keeps the prefab's local values rather than its world position
                // under the content.
                obj.transform.SetParent(ContentEquipamiento, false);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
                break;
            case 2:
                obj = Instantiate(PrefabMovimiento);
                obj.transform.SetParent(ContentMovimientos, false);
                obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
                break;
        }
        return obj;
    }

    /// <summary>
    /// Método que actualiza la información en un elemento del scroll.
    /// </summary>
    private void ActualizarInfoPrefab(Transform obj, int posicion)
    {
        // Copied into a local so each button's lambda captures its own index rather than a shared
        // variable.
        int elementoActual = posicion;
        //El modo determina qué tipo de elemento actualizar.
        switch (modo)
        {
            case 1:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreObjeto(elementoActual);
                obj.Find("InfoObjeto").GetComponent<Text>().text = controlador.GetInfoObjeto(elementoActual);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelObjeto(elementoActual).ToString();
                obj.Find("Dinero").GetComponent<Text>().text = controlador.GetCosteDineroObjeto(elementoActual).ToString();
                // The equipment sprite is loaded by the element's index, so the files under
                // Equipamiento/ must be named 0, 1, 2 and so on, in the controller's order.
                obj.Find("ImagenObjeto").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathEquipamiento + elementoActual.ToString());
                // Listeners are added to freshly instantiated prefabs, so each button holds only
                // this one purchase handler.
                obj.GetComponentInChildren<Button>().onClick.AddListener(() => AbrirPopUpComprarEquipacion(elementoActual));
                break;
            case 2:
                obj.Find("Nombre").GetComponent<Text>().text = controlador.GetNombreMovimiento(elementoActual, tipoMovimiento);
                obj.Find("Nivel").GetComponentInChildren<Text>().text = controlador.GetNivelMovimiento(elementoActual, tipoMovimiento).ToString();
                obj.Find("TipoMovimiento").GetComponentInChildren<Text>().text = controlador.GetTipoMovimiento(elementoActual, tipoMovimiento);
                obj.Find("Poder").GetComponentInChildren<Text>().text = controlador.GetPoderMovimiento(elementoActual, tipoMovimiento).ToString("#,##0").Replace(',', '.');
                obj.Find("Naturaleza").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathNaturalezas + controlador.GetNaturalezaMovimiento(elementoActual, tipoMovimiento));
                obj.Find("Dinero").GetComponent<Text>().text = controlador.GetCosteDineroMovimiento(elementoActual, tipoMovimiento).ToString();
                obj.GetComponentInChildren<Button>().onClick.AddListener(() => AbrirPopUpComprarMovimiento(elementoActual));
                break;
        }
    }

    /// <summary>
    /// Método que abre el pop up de comprar un equipamiento.
    /// </summary>
    /// <param name="elemento">Elemento que se quiere comprar.</param>
    private void AbrirPopUpComprarEquipacion(int elemento)
    {
        ReiniciarPopUpAvisoPagar();
        PopUpAvisoPagar.SetActive(true);
        PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(true);
        // The price is stored on opening. ComprarEquipacion charges this field, not a fresh
        // lookup.
        dineroCompra = controlador.GetCosteDineroObjeto(elemento);
        PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Buy";
        PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = controlador.GetNombreObjeto(elemento) + "?";
        PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
        if (controlador.PuedeComprarConDinero(dineroCompra))
        {
            PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => ComprarEquipacion(elemento));
        }
        else
        {
            PopUpAvisoPagar.SetActive(false);
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough money. Do you want to buy some money?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }

    }

    /// <summary>
    /// Método que se llama cuando el jugador elige la opción de comprar un equipamiento desde el pop up.
    /// </summary>
    /// <param name="elemento">Elemento que se quiere comprar.</param>
    private void ComprarEquipacion(int elemento)
    {
        PopUpAvisoPagar.SetActive(false);
        StartCoroutine(controlador.ComprarEquipamiento(elemento, dineroCompra));
    }

    /// <summary>
    /// Método que se encarga de actualizar el tipo de movimiento.
    /// </summary>
    /// <param name="tipo">Tipo de movimiento.</param>
    public void ActualizarTipoMovimiento(int tipo)
    {
        // Choosing the type already shown does nothing, so the list is not destroyed and rebuilt
        // for no change.
        if (tipo != tipoMovimiento)
        {
            tipoMovimiento = tipo;
            // The current list is cleared before the controller builds the list for the new type.
            EliminarObjetosScroll();
            switch (tipoMovimiento)
            {
                case (int)Naturaleza.Gris:
                    controlador.ScrollMovimientosGris();
                    break;
                case (int)Naturaleza.Azul:
                    controlador.ScrollMovimientosAzul();
                    break;
                case (int)Naturaleza.Rojo:
                    controlador.ScrollMovimientosRojo();
                    break;
                case (int)Naturaleza.Verde:
                    controlador.ScrollMovimientosVerde();
                    break;
                case (int)Naturaleza.Amarillo:
                    controlador.ScrollMovimientosAmarillo();
                    break;
            }
        }
    }

    /// <summary>
    /// Método que abre el pop up de comprar un movimiento.
    /// </summary>
    /// <param name="movimiento">Movimiento que se quiere comprar.</param>
    private void AbrirPopUpComprarMovimiento(int movimiento)
    {
        ReiniciarPopUpAvisoPagar();
        PopUpAvisoPagar.SetActive(true);
        PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(true);
        // The price depends on both the index and the movement type that is current when the popup
        // opens.
        dineroCompra = controlador.GetCosteDineroMovimiento(movimiento, tipoMovimiento);
        PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Buy";
        PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = controlador.GetNombreMovimiento(movimiento, tipoMovimiento) + "?";
        PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
        if (controlador.PuedeComprarConDinero(dineroCompra))
        {
            PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => ComprarMovimiento(movimiento));
        }
        else
        {
            PopUpAvisoPagar.SetActive(false);
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
            PopUpAviso.SetActive(true);
            PopUpAviso.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough money. Do you want to buy some money?";
            PopUpAviso.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(LlevarATienda);
        }

    }

    /// <summary>
    /// Método que se llama cuando el jugador elige la opción de comprar el movimiento desde el pop up.
    /// </summary>
    /// <param name="movimiento">Movimiento que se quiere comprar.</param>
    private void ComprarMovimiento(int movimiento)
    {
        PopUpAvisoPagar.SetActive(false);
        // tipoMovimiento is read when the purchase is confirmed, so it matches the list the button
        // came from only while the type is unchanged.
        StartCoroutine(controlador.ComprarMovimiento(movimiento, tipoMovimiento, dineroCompra));
    }

    /// <summary>
    /// Método que lleva a la tienda cuando se detecta que el jugador no tiene suficiente dinero para realizar alguna compra.
    /// </summary>
    private void LlevarATienda()
    {
        PopUpAviso.SetActive(false);
        // Closes with false, so the shop HUD stays open and the loot panel opens in its place.
        CerrarPanelScroll(false);
        BotinAbrirPanel(false);
    }

    /// <summary>
    /// Método que prepara el pop up cuando se va a comprobar algún elemento del juego.
    /// </summary>
    private void ReiniciarPopUpAvisoPagar()
    {
        // Both currency icons are hidden and Mensaje3 is shown. Each caller then turns on the icon
        // for the currency it charges.
        PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.RemoveAllListeners();
        PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(false);
        PopUpAvisoPagar.transform.Find("ImagenDiente").gameObject.SetActive(false);
        PopUpAvisoPagar.transform.Find("Mensaje3").gameObject.SetActive(true);
    }

    /// <summary>
    /// Método que muestra el pop up de comprar o no comprar alguna caja y se encarga de comprobar si se ha pulsado en la opción de compra.
    /// </summary>
    public void AbrirPopUpComprarCaja(int calidadCaja)
    {
        // A box can be bought only while the player holds fewer than 4. A fourth box is allowed
        // and a fifth is refused.
        if (controlador.GetCajasJugador() < 4)
        {
            ReiniciarPopUpAvisoPagar();
            PopUpAvisoPagar.SetActive(true);
            PopUpAvisoPagar.transform.Find("ImagenDinero").gameObject.SetActive(true);
            dineroCompra = controlador.GetCosteCaja(calidadCaja);
            PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Buy";
            // A quality outside 0 to 2 leaves Mensaje2 with whatever text the previous popup gave
            // it.
            switch (calidadCaja)
            {
                case 0:
                    PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = "Simple Box?";
                    break;
                case 1:
                    PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = "Strong Box?";
                    break;
                case 2:
                    PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = "Golden Box?";
                    break;
            }
            PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
            if (controlador.PuedeComprarConDinero(dineroCompra))
            {
                PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => ComprarCaja(calidadCaja));
            }
            else
            {
                PopUpAvisoPagar.SetActive(false);
                PopUpInfo.SetActive(true);
                PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough money.";
            }
        }
        else
        {
            PopUpInfo.SetActive(true);
            PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You cannot have more than 4 boxes at the same time.";
        }
    }

    /// <summary>
    /// Método que se encarga de comprar la caja.
    /// </summary>
    private void ComprarCaja(int calidad)
    {
        PopUpAvisoPagar.SetActive(false);
        // The new-box notice is turned on before the purchase coroutine starts, whatever that
        // coroutine's result.
        vistaCaja.ActivarAvisoCajaNueva();
        StartCoroutine(controlador.ComprarCaja(calidad));
    }

    /// <summary>
    /// Método que muestra el pop up de comprar o no comprar alguna cantidad de dinero y se encarga de comprobar si se ha pulsado en la opción de compra.
    /// </summary>
    public void AbrirPopUpComprarDinero(int opcionDinero)
    {
        // Coins are paid for with teeth. Affordability is checked before the popup opens, so the
        // confirm listener is always attached when the popup is shown.
        if (controlador.PuedeComprarConDientes(controlador.GetCosteDinero(opcionDinero)))
        {
            ReiniciarPopUpAvisoPagar();
            PopUpAvisoPagar.SetActive(true);
            // The teeth icon replaces the money icon because the price shown here is in teeth.
            PopUpAvisoPagar.transform.Find("ImagenDiente").gameObject.SetActive(true);
            dineroCompra = controlador.GetCosteDinero(opcionDinero);
            PopUpAvisoPagar.transform.Find("Mensaje1").GetComponent<Text>().text = "Buy";
            PopUpAvisoPagar.transform.Find("Mensaje2").GetComponent<Text>().text = controlador.GetGananciaDinero(opcionDinero).ToString() + " Coins?";
            PopUpAvisoPagar.transform.Find("Mensaje3").GetComponent<Text>().text = dineroCompra.ToString("#,##0").Replace(',', '.');
            PopUpAvisoPagar.transform.Find("Aceptar").GetComponent<Button>().onClick.AddListener(() => ComprarDinero(opcionDinero));
        }
        else
        {
            // Only the information popup is shown. There is no link to buying teeth, unlike the
            // coin shortfall popups.
            PopUpAvisoPagar.SetActive(false);
            PopUpInfo.SetActive(true);
            PopUpInfo.transform.Find("Mensaje").GetComponent<Text>().text = "You haven't got enough teeth.";
        }
    }

    /// <summary>
    /// Método que se llama cuando el jugador elige la opción de comprar dinero desde el pop up.
    /// </summary>
    private void ComprarDinero(int opcionCompra)
    {
        PopUpAvisoPagar.SetActive(false);

        StartCoroutine(controlador.ComprarDinero(opcionCompra));
    }

    /// <summary>
    /// Método que compra 80 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar80Dientes()
    {
        controlador.Comprar80Dientes();
    }

    /// <summary>
    /// Método que compra 500 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar500Dientes()
    {
        controlador.Comprar500Dientes();
    }

    /// <summary>
    /// Método que compra 1200 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar1200Dientes()
    {
        controlador.Comprar1200Dientes();
    }

    /// <summary>
    /// Método que compra 2500 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar2500Dientes()
    {
        controlador.Comprar2500Dientes();
    }

    /// <summary>
    /// Método que compra 6500 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar6500Dientes()
    {
        controlador.Comprar6500Dientes();
    }

    /// <summary>
    /// Método que compra 14000 dientes en GameSparks y en IAP.
    /// </summary>
    public void Comprar14000Dientes()
    {
        controlador.Comprar14000Dientes();
    }

    /// <summary>
    /// Método que devuelve si el HUD de la tienda está activo.
    /// </summary>
    public bool HUDTiendaActivo()
    {
        return HUDSalaTienda.gameObject.activeSelf;
    }

    /// <summary>
    /// Método que cierra un panel scroll en el que se hayan comprado recursos humanos, equipamiento o movimientos.
    /// </summary>
    public void CerrarPanelScroll(bool vieneDeOtraSala)
    {
        switch (modo)
        {
            case 0:
                // Modes 0 and 3 only hide their content. Modes 1 and 2 also destroy the built
                // prefabs so the next opening rebuilds them with fresh data.
                ContentRecursosHumanos.gameObject.SetActive(false);
                break;
            case 1:
                ContentEquipamiento.gameObject.SetActive(false);
                EliminarObjetosScroll();
                break;
            case 2:
                ContentMovimientos.gameObject.SetActive(false);
                BotonesScrollMovimientos.SetActive(false);
                EliminarObjetosScroll();
                break;
            case 3:
                ContentBotin.gameObject.SetActive(false);
                break;
        }
        InfoScroll.text = string.Empty;
        // The stored price is cleared when the panel closes.
        dineroCompra = 0;
        PanelScroll.SetActive(false);
        PanelTienda.SetActive(true);
        // When the panel was opened from another room, closing it leaves the shop completely and
        // returns camera control. Otherwise the player goes back to the shop's section menu.
        if (vieneDeOtraSala)
        {
            HUDSalaTienda.SetActive(false);
            controlCamara.enabled = true;
        }
    }

    /// <summary>
    /// Método que reproduce el audio de la caja en el boton de toca y abre.
    /// </summary>
    public void ReproducirCajaSonido()
    {
        CajaSonido.Play();
    }

    /// <summary>
    /// Método que cierra el HUD de la tienda.
    /// </summary>
    public void CerrarHUDTienda()
    {
        // Closes the whole shop, including any section left open, and gives camera control back.
        HUDSalaTienda.SetActive(false);
        controlCamara.enabled = true;
    }

    /// <summary>
    /// Método que actualiza los datos si se produce alguna compra online.
    /// </summary>
    /// <param name="estadoCompra">Estado de la compra.</param>
    public void ActualizarIAPObservador(int estadoCompra)
    {
        // 0 means the purchase failed and 1 means it succeeded. Any other state is ignored and no
        // popup appears.
        switch (estadoCompra)
        {
            case 0:
                PopUpCompraOnline.SetActive(true);
                PopUpCompraOnline.transform.Find("Mensaje").GetComponent<Text>().text = "There was a problem with your purchase. Try again.";
                break;
            case 1:
                PopUpCompraOnline.SetActive(true);
                PopUpCompraOnline.transform.Find("Mensaje").GetComponent<Text>().text = "Your purchase was completed successfully.";
                break;
        }
    }

    public void AbrirPanelConsejoSala()
    {
        ConsejoSala.SetActive(true);
        ConsejoSala.GetComponentInChildren<Text>().text = "Here you can buy all kind of things, from new fighters to items and much more.";
    }
}
