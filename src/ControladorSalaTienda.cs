using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Controller for the shop room. It keeps the last loaded equipment and move lists, so the
/// index-based getters and purchases only work after the matching Scroll method has filled the
/// list.
/// </summary>
[Serializable]
public class ControladorSalaTienda {

    //Vistas
    private readonly VistaSalaTienda vista;

    //Managers
    private readonly MonedaManager modeloMoneda;
    private readonly RefugioManager modeloRefugio;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;
    private readonly IAPManager modeloIAP;

    private readonly MonoBehaviour mono;

    private List<Objeto> equipamiento;

    private List<Movimiento> movimientosGris;
    private List<Movimiento> movimientosAzul;
    private List<Movimiento> movimientosRojo;
    private List<Movimiento> movimientosVerde;
    private List<Movimiento> movimientosAmarillo;

    //------------------------------------CONSTRUCTORA------------------------------------
    public ControladorSalaTienda(VistaSalaTienda vista, MonoBehaviour mono) {
        this.vista = vista;
        modeloMoneda = MonedaManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
        modeloIAP = IAPManager.GetInstancia();
        this.mono = mono;
    }
    //------------------------------------------------------------------------------------
    //OPERACIONES
    //----------------------------------------------------------------------------
    //Devuelve el coste de la compra de luchadores aleatorios
    public int GetCosteDineroLuchador() {
        return modeloMoneda.GetCosteDineroLuchador();
    }
    //----------------------------------------------------------------------------
    //Devuelve el coste de la compra de obreros
    public int GetCosteDineroObrero() {
        Obrero obreros = modeloRefugio.GetObreros();
        return modeloMoneda.GetCosteDineroObrero(obreros.GetObrerosActuales());
    }
    //----------------------------------------------------------------------------
    //Devuelve si se pueden comprar obreros
    public bool PuedeComprarUnObrero() {
        Obrero obreros = modeloRefugio.GetObreros();
        return obreros.DisponeNuevoObrero();
    }
    //----------------------------------------------------------------------------
    //Devuelve si se pueden comprar luchadores
    public bool PuedeComprarUnLuchador() {
        return modeloLuchadores.PuedeCrearLuchador();
    }
    //----------------------------------------------------------------------------
    //Devuelve si se pueden comprar CON DIENTES los recursos humanos/batallones
    public bool PuedeComprarConDientes(int dientes) {
        return modeloMoneda.PuedeComprarObjetoConDientes(dientes);
    }
    //----------------------------------------------------------------------------
    //Devuelve si se pueden comprar CON DINERO los recursos humanos/batallones
    public bool PuedeComprarConDinero(int dinero) {
        return modeloMoneda.PuedeComprarObjetoConDinero(dinero);
    }
    //----------------------------------------------------------------------------
    //Compra el recurso humano/batallon deseado con dinero
    public IEnumerator ComprarRecursosHumanosDinero(int dinero, int opcion) {
        // The observers get Loading at the start of a server round trip and Loaded at its end; every
        // return path in a purchase must send both or the view stays in the waiting state.
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The item is granted before the money is taken, and each step waits for the previous
        // coroutine, so a failure while granting still leaves the money untouched.
        yield return mono.StartCoroutine(ComprarRecursosHumanos(opcion, mono));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(dinero, mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.ActualizarRecursosHumanos();
        vista.ReproducirCajaSonido();
    }
    //----------------------------------------------------------------------------
    //Compra un luchador/obrero dependiendo de la posicion del boton pulsado
    private IEnumerator ComprarRecursosHumanos(int opcion, MonoBehaviour mono) {
        // This sends its own Loading and Loaded inside the outer pair, so observers see a nested
        // start and end before the outer purchase finishes.
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        int idLuchador = 0;
        bool mostrarPanelLuchador = false;
        // Option 0 buys a worker and 1 to 4 buy a fighter of the red, green, yellow or blue
        // nature, in that order, which must match the button order in the view.
        switch (opcion) {
            case 0: yield return mono.StartCoroutine(modeloRefugio.ComprarObreros(mono)); break;
            case 1:
                idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Rojo);
                // The fighter is created locally first and then saved with its new ID; the panel
                // is shown only after the save has finished.
                yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(modeloLuchadores.GetLuchadorID(idLuchador), mono));
                mostrarPanelLuchador = true;
                break;
            case 2:
                idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Verde);
                yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(modeloLuchadores.GetLuchadorID(idLuchador), mono));
                mostrarPanelLuchador = true;
                break;
            case 3:
                idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Amarillo);
                yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(modeloLuchadores.GetLuchadorID(idLuchador), mono));
                mostrarPanelLuchador = true;
                break;
            case 4:
                idLuchador = modeloLuchadores.CrearLuchadorGetID(Naturaleza.Azul);
                yield return mono.StartCoroutine(modeloLuchadores.GuardarLuchadorGameSparks(modeloLuchadores.GetLuchadorID(idLuchador), mono));
                mostrarPanelLuchador = true;
                break;
        }
        // Analytics records the option for every purchase, including option 0, which is a worker
        // and not a fighter.
        AnaliticasManager.GetInstancia().LuchadorComprado(opcion);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        if (mostrarPanelLuchador) { vista.MostrarPanelLuchadorComprado(idLuchador); }
    }
    //----------------------------------------------------------------------------
    /*COMPRA DE EQUIPAMIENTO*/
    //----------------------------------------------------------------------------
    //Devuelve el nombre del luchador pasado por parametro
    public string GetNombreLuchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNombre();
    }
    //----------------------------------------------------------------------------
    //Devuelve el apodo del luchador pasado por parametro
    public string GetApodoLuchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetApodo();
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel del luchador pasado por parametro
    public int GetNivelLuchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNivelActual();
    }
    //----------------------------------------------------------------------------
    //Devuelve la calidad del luchador pasado por parametro
    public int GetCalidadluchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetCalidad();
    }
    //----------------------------------------------------------------------------
    //Devuelve la naturaleza del luchador pasado por parametro
    public Naturaleza GetNaturalezaLuchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        return luchador.GetNaturaleza();
    }
    //----------------------------------------------------------------------------
    //Devuelve la url de la imagen del luchador pasado por parametro
    public string GetPathImagenLuchador(int idLuchador) {
        Luchador luchador = modeloLuchadores.GetLuchadorID(idLuchador);
        // The image path is the nature number and the JSON ID, for example nature 2 and ID 15 give
        // "2/15". It uses the original nature, not the current one.
        return ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de objetos que se pasan
    public void ScrollEquipamiento() {
        // The list is kept so that the later purchase by index buys the same item the scroll
        // showed.
        equipamiento = modeloLuchadores.GetObjetos();
        vista.MostrarScroll(equipamiento.Count);
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de movimientos que se pasan
    public void ScrollMovimientosGris() {
        movimientosGris = modeloLuchadores.GetMovimientosGris();
        vista.MostrarScroll(movimientosGris.Count);
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de movimientos que se pasan
    public void ScrollMovimientosAzul() {
        movimientosAzul = modeloLuchadores.GetMovimientosAzul();
        vista.MostrarScroll(movimientosAzul.Count);
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de movimientos que se pasan
    public void ScrollMovimientosRojo() {
        movimientosRojo = modeloLuchadores.GetMovimientosRojo();
        vista.MostrarScroll(movimientosRojo.Count);
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de movimientos que se pasan
    public void ScrollMovimientosVerde() {
        movimientosVerde = modeloLuchadores.GetMovimientosVerde();
        vista.MostrarScroll(movimientosVerde.Count);
    }
    //----------------------------------------------------------------------------
    //Setea el tamaño del scroll en funcion del numero de movimientos que se pasan
    public void ScrollMovimientosAmarillo() {
        movimientosAmarillo = modeloLuchadores.GetMovimientosAmarillo();
        vista.MostrarScroll(movimientosAmarillo.Count);
    }
    //----------------------------------------------------------------------------
    //Devuelve el nombre del objeto pasado por parametro
    public string GetNombreObjeto(int objeto) {
        Objeto obj = modeloLuchadores.GetObjeto(objeto);
        return obj.GetNombre();
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel del objeto pasado por parametro
    public int GetNivelObjeto(int objeto) {
        Objeto obj = modeloLuchadores.GetObjeto(objeto);
        return obj.GetNivel();
    }
    //----------------------------------------------------------------------------
    //Devuelve la informacion del objeto
    public string GetInfoObjeto(int objeto) {
        Objeto obj = modeloLuchadores.GetObjeto(objeto);
        string infoObjeto = string.Empty;
        // Stats with a zero bonus are skipped, and each line after the first starts with a
        // newline. The thousands separator is turned into a dot, so 12500 becomes "12.500"
        // whatever the culture's grouping produces with a comma.
        if (obj.GetBonificacionVida() != 0) { infoObjeto += DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Hp. +" + obj.GetBonificacionVida().ToString("#,##0").Replace(',', '.'); }
        if (obj.GetBonificacionFuerza() != 0) { infoObjeto += DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Str. +" + obj.GetBonificacionFuerza().ToString("#,##0").Replace(',', '.'); }
        if (obj.GetBonificacionAgilidad() != 0) { infoObjeto += DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Agi. +" + obj.GetBonificacionAgilidad().ToString("#,##0").Replace(',', '.'); }
        if (obj.GetBonificacionTecnica() != 0) { infoObjeto += DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Tec. +" + obj.GetBonificacionTecnica().ToString("#,##0").Replace(',', '.'); }
        if (obj.GetBonificacionDefensa() != 0) { infoObjeto += DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Def. +" + obj.GetBonificacionDefensa().ToString("#,##0").Replace(',', '.'); }
        return infoObjeto;
    }
    //------------------------------------------------------------
    private string DevolverInfoObjetoConSaltoLinea(string infoObjeto) {
        // A newline is added only when text already exists, so the result never starts or ends
        // with an empty line.
        if (infoObjeto != string.Empty) { return "\n"; }
        return string.Empty;
    }
    //----------------------------------------------------------------------------
    //Devuelve el coste en dinero del objeto pasado por parametro
    public int GetCosteDineroObjeto(int objeto) {
        Objeto obj = modeloLuchadores.GetObjeto(objeto);
        // The price depends only on the item's level.
        return modeloMoneda.GetCosteDineroObjeto(obj.GetNivel());
    }
    //------------------------------------------------------------
    //Compra el objeto gameplay pasado por parametro
    public IEnumerator ComprarEquipamiento(int elemento, int dinero) {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The index refers to the list loaded by ScrollEquipamiento, so this must not run before
        // that method.
        yield return mono.StartCoroutine(modeloLuchadores.AñadirObjetoNuevoDisponible(equipamiento[elemento], mono));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(dinero, mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.ReproducirCajaSonido();
    }
    //----------------------------------------------------------------------------
    /*COMPRA DE MOVIMIENTOS*/
    //----------------------------------------------------------------------------
    //Devuelve el nombre del movimiento pasado por parametro
    public string GetNombreMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        // Move type 0 to 4 means grey, blue, red, green and yellow. This order differs from the
        // fighter purchase options. Any other value leaves an empty list and the indexing throws.
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        return movs[movimiento].GetNombre();
    }
    //----------------------------------------------------------------------------
    //Devuelve el nivel del movimiento pasado por parametro
    public int GetNivelMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        return movs[movimiento].GetNivel();
    }
    //----------------------------------------------------------------------------
    //Devuelve la naturaleza del movimiento pasado por parametro
    public string GetNaturalezaMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        int naturaleza = movs[movimiento].GetNaturaleza();
        string naturalezaMov = string.Empty;
        // The move's nature number uses the same 0 to 4 colour order; an unknown value gives an
        // empty string.
        switch (naturaleza) {
            case (int)Naturaleza.Gris: naturalezaMov = "Gris"; break;
            case (int)Naturaleza.Azul: naturalezaMov = "Azul"; break;
            case (int)Naturaleza.Rojo: naturalezaMov = "Rojo"; break;
            case (int)Naturaleza.Verde: naturalezaMov = "Verde"; break;
            case (int)Naturaleza.Amarillo: naturalezaMov = "Amarillo"; break;
        }
        return naturalezaMov;
    }
    //----------------------------------------------------------------------------
    //Devuelve el tipo del movimiento pasado por parametro
    public string GetTipoMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        int tipo = movs[movimiento].GetTipo();
        string tipoMov = string.Empty;
        // Only types 0 to 2 have a label; any other value gives an empty string.
        switch (tipo) {
            case (int)TipoMovimiento.Fisico: tipoMov = "Physical"; break;
            case (int)TipoMovimiento.Tecnica: tipoMov = "Technique"; break;
            case (int)TipoMovimiento.Mixto: tipoMov = "Mixed"; break;
        }
        return tipoMov;
    }
    //----------------------------------------------------------------------------
    //Devuelve el poder del movimiento pasado por parametro
    public int GetPoderMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        return movs[movimiento].GetPoder();
    }
    //----------------------------------------------------------------------------
    //Devuelve el coste en dinero del movimiento pasado por parametro
    public int GetCosteDineroMovimiento(int movimiento, int tipoMovimiento) {
        List<Movimiento> movs = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movs = movimientosGris; break;
            case 1: movs = movimientosAzul; break;
            case 2: movs = movimientosRojo; break;
            case 3: movs = movimientosVerde; break;
            case 4: movs = movimientosAmarillo; break;
        }
        return modeloMoneda.GetCosteDineroMovimiento(movs[movimiento].GetNivel());
    }
    //------------------------------------------------------------
    //Compra el movimiento gameplay pasado por parametro
    public IEnumerator ComprarMovimiento(int movimiento, int tipoMovimiento, int dinero) {
        List<Movimiento> movimientos = new List<Movimiento>();
        switch (tipoMovimiento) {
            case 0: movimientos = movimientosGris; break;
            case 1: movimientos = movimientosAzul; break;
            case 2: movimientos = movimientosRojo; break;
            case 3: movimientos = movimientosVerde; break;
            case 4: movimientos = movimientosAmarillo; break;
        }
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // As with equipment, the move is added before the money is removed, and the index refers
        // to the list loaded by the matching Scroll method.
        yield return mono.StartCoroutine(modeloLuchadores.AddMovimientoInventario(movimientos[movimiento], mono));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(dinero, mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.ReproducirCajaSonido();
    }
    //----------------------------------------------------------------------------
    /*COMPRA DE MONEDAS*/
    //----------------------------------------------------------------------------
    //Devuelve el coste de la cantidad de dinero pasada por parametro
    public int GetCosteDinero(int posicion) {
        return modeloMoneda.GetCosteDinero(posicion);
    }
    //----------------------------------------------------------------------------
    //Devuelve el valor de la cantidad de dinero pasada por parametro
    public int GetGananciaDinero(int posicion) {
        return modeloMoneda.GetValorDinero(posicion);
    }
    //----------------------------------------------------------------------------
    //Devuelve el coste de la cantidad de dientes pasada por parametro
    public float GetCosteDiente(int posicion) {
        return modeloMoneda.GetCosteDientes(posicion);
    }
    //----------------------------------------------------------------------------
    //Devuelve el valor de la cantidad de dientes pasada por parametro
    public int GetGananciaDiente(int posicion) {
        return modeloMoneda.GetValorDientes(posicion);
    }
    //----------------------------------------------------------------------------
    /*COMPRA DE CAJITAS*/
    //----------------------------------------------------------------------------
    //Devuelve el numero de cajas que posee el jugador actualmente
    public int GetCajasJugador() {
        int cajasTotales = 0;
        int[] cajas = modeloJugador.GetCajasActuales();
        for (int i = 0; i < cajas.Length; i++) {
            // A slot holding -1 is empty, so only the other slots count as boxes owned.
            if (cajas[i] != -1) { cajasTotales++; }
        }
        return cajasTotales;
    }
    //----------------------------------------------------------------------------
    //Devuelve el coste de la caja de la calidad pasada
    public int GetCosteCaja(int calidad) {
        return modeloMoneda.GetCosteCaja(calidad);
    }
    //------------------------------------------------------------
    //Comprueba las cajas libres que hay, y si hay alguna libre la compra y la añade en ese hueco
    public IEnumerator ComprarCaja(int calidadCaja) {
        int[] cajas = modeloJugador.GetCajasActuales();
        // The box goes into the first free slot. If all slots are full nothing happens, no money
        // is charged and observers get no signal.
        for (int i = 0; i < cajas.Length; i++) {
            if (cajas[i] == -1) {
                modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
                yield return mono.StartCoroutine(modeloRefugio.ComprarCaja(i, calidadCaja, mono));
                // The charge is recomputed from the box quality instead of being passed in by the
                // caller.
                yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(GetCosteCaja(calidadCaja), mono));
                modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
                vista.ReproducirCajaSonido();
                break;
            }
        }
    }
    //----------------------------------------------------------------------------
    /*COMPRA CON DIENTES*/
    //----------------------------------------------------------------------------
    //Compra el dinero deseado pasado por parametro
    public IEnumerator ComprarDinero(int opcionDinero) {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The money is added before the teeth are taken, and both amounts come from the same
        // option index, so cost and value stay paired.
        yield return mono.StartCoroutine(modeloMoneda.AñadirCantidadDinero(modeloMoneda.GetValorDinero(opcionDinero), mono));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDientes(modeloMoneda.GetCosteDinero(opcionDinero), mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
    }
    //----------------------------------------------------------------------------
    //Compra 80 dientes
    public void Comprar80Dientes() {
        // The fixed-size tooth packs are real-money purchases handled by the IAP manager; the
        // result reaches the view through the IAP observers registered below.
        modeloIAP.Comprar80Dientes();
    }
    //----------------------------------------------------------------------------
    //Compra 500 dientes
    public void Comprar500Dientes() {
        modeloIAP.Comprar500Dientes();
    }
    //----------------------------------------------------------------------------
    //Compra 1200 dientes
    public void Comprar1200Dientes() {
        modeloIAP.Comprar1200Dientes();
    }
    //----------------------------------------------------------------------------
    //Compra 2500 dientes
    public void Comprar2500Dientes() {
        modeloIAP.Comprar2500Dientes();
    }
    //----------------------------------------------------------------------------
    //Compra 6500 dientes
    public void Comprar6500Dientes() {
        modeloIAP.Comprar6500Dientes();
    }
    //----------------------------------------------------------------------------
    //Compra 14000 dientes
    public void Comprar14000Dientes() {
        modeloIAP.Comprar14000Dientes();
    }
    //----------------------------------------------------------------------------
    /*OBSERVADORES*/
    //----------------------------------------------------------------------------
    public void AñadirIAPObservador(IAPObservador observador) {
        modeloIAP.AñadirObservador(observador);
    }
    //----------------------------------------------------------------------------
    public void EliminarIAPObservador(IAPObservador observador) {
        modeloIAP.EliminarObservador(observador);
    }
    //----------------------------------------------------------------------------

    //----------------------------------------------------------------------------
    //Comprueba si los jugadores han activado los consejos de las salas
    public bool HayConsejosSalas() {
        int hayConsejos = modeloJugador.GetConsejosSalas();
        if (hayConsejos == (int)SiguientePantallaSalas.Consejos) { return true; }
        return false;
    }
    //----------------------------------------------------------------------------
}
