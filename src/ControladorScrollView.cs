/*
 * Feeds a scrolling list view with rows of fighters, free items or learnable moves, all read
 * through the shared LuchadoresManager singleton. Each Scroll* method filters fighter ids (or
 * moves) into its own cached list and passes the row count to the view through MostrarScroll. The
 * per-row getters then take a row index plus a modo number and read from the list for that mode: 0
 * and 1 use the full list, 4 the fusion base, 5 fusion support, 6 throne and 7 bar. A list field
 * stays null until its Scroll* method has run, so that call must come before any getter for the
 * same mode. Item rows index the model's free items directly, and move rows index the list built
 * by ScrollMovimientosDisponibles.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ControladorScrollView{

	/// <summary>
	/// Receives only row counts; the view asks back for each row's content through the getters
	/// below.
	/// </summary>
	private readonly VistaScrollView vista;
	/// <summary>
	/// Singleton model, shared with every other controller, so the lists below are snapshots of its
	/// state at the last Scroll* call.
	/// </summary>
	private readonly LuchadoresManager modelo;
    /// <summary>
    /// Fighter ids for modes 0 and 1, filled by ScrollTodosLuchadores; also the source for the
    /// total, free and busy counts in those modes.
    /// </summary>
    private List<int> todosLuchadores;
    /// <summary>
    /// Moves the selected fighter can still learn, filled by ScrollMovimientosDisponibles and
    /// indexed by row in the *Movimiento getters.
    /// </summary>
    private List<Movimiento> movimientosLuchadores;

    /// <summary>
    /// Mode 4 list: fighters below quality 3 that can act as a fusion base.
    /// </summary>
    private List<int> luchadoresFusionBase;
    /// <summary>
    /// Mode 5 list: fusion partners matching a chosen base fighter, rebuilt for each base.
    /// </summary>
    private List<int> luchadoresFusionSoporte;

    /// <summary>
    /// Mode 6 list, rebuilt from the team passed to ScrollLuchadoresTrono.
    /// </summary>
    private List<int> luchadoresTrono;
    /// <summary>
    /// Mode 7 list, rebuilt from the team passed to ScrollLuchadoresBar.
    /// </summary>
    private List<int> luchadoresBar;

    public ControladorScrollView(VistaScrollView vista){
		this.vista = vista;
		// The model is fetched once here rather than passed in, so tests or callers cannot swap
		// it.
		this.modelo = LuchadoresManager.GetInstancia();
	}

    public void ScrollTodosLuchadores()
    {
        // The returned list is stored as is; row indexes passed to the mode 0 and 1 getters are
        // positions in it.
        this.todosLuchadores = this.modelo.GetLuchadoresID();
        this.vista.MostrarScroll(this.todosLuchadores.Count);
    }

    public void ScrollLuchadoresFusionTresEstrellasOMenos()
    {
        List<int> listaLuchadores = this.modelo.GetLuchadoresID();
        // Strictly below 3: with fighters of quality 1, 2 and 3, only the first two are kept.
        this.luchadoresFusionBase = listaLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetCalidad() < 3);
        this.vista.MostrarScroll(this.luchadoresFusionBase.Count);
    }

    public void ScrollLuchadoresSoporteFusion(int calidad, int idLuchadorBase)
    {
        List<int> listaLuchadores = this.modelo.GetLuchadoresID();

        // A partner must have the given quality, the same IdJson and the same original nature as
        // the base fighter. For example, a base with IdJson 7 and original nature 2 only matches
        // other fighters with IdJson 7 and nature 2. Current nature is not compared.
        this.luchadoresFusionSoporte = listaLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetCalidad() == calidad && this.modelo.GetLuchadorID(x).GetIdJson() == this.modelo.GetLuchadorID(idLuchadorBase).GetIdJson() && this.modelo.GetLuchadorID(x).GetNaturalezaOriginal() == this.modelo.GetLuchadorID(idLuchadorBase).GetNaturalezaOriginal());

        // When calidad equals the base fighter's own quality, the base passes its own filter, so
        // it is taken out here; Remove drops only the first match and does nothing if the id is
        // absent.
        this.luchadoresFusionSoporte.Remove(idLuchadorBase);

        this.vista.MostrarScroll(this.luchadoresFusionSoporte.Count);
    }

    public void ScrollLuchadoresTrono(int[] luchadoresEquipoTrono)
    {
        List<int> listaLuchadores = this.modelo.GetLuchadoresID();

        // Drops fighters in the Fusion state and the ids in the first three team slots; the array
        // must hold at least three entries or indexing throws.
        this.luchadoresTrono = listaLuchadores.FindAll(x => (this.modelo.GetLuchadorID(x).GetEstado() != Estado.Fusion) && x != luchadoresEquipoTrono[0] && x != luchadoresEquipoTrono[1] && x != luchadoresEquipoTrono[2]);

        this.vista.MostrarScroll(this.luchadoresTrono.Count);
    }

    public void ScrollLuchadoresBar(int[] luchadoresEquipoBar)
    {
        List<int> listaLuchadores = this.modelo.GetLuchadoresID();

        // Excludes the three team slots by comparing each fighter's GetId(); unlike the throne
        // list, fighters in the Fusion state are not filtered out.
        this.luchadoresBar = listaLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetId() != luchadoresEquipoBar[0] && this.modelo.GetLuchadorID(x).GetId() != luchadoresEquipoBar[1] && this.modelo.GetLuchadorID(x).GetId() != luchadoresEquipoBar[2]);

        this.vista.MostrarScroll(this.luchadoresBar.Count);
    }

    public void ScrollObjetosDisponibles(bool objetoEquipado)
    {
        List<Objeto> objetosDisponibles = this.modelo.GetObjetosDisponibles();
        // When an item is equipped, one extra row is drawn for the "remove item" button, which
        // takes the first row (alone when none are free, see MostrarSoloBotonQuitarObjeto).
        if (objetoEquipado)
        {
            this.vista.MostrarScroll(objetosDisponibles.Count + 1);
        }else{
            this.vista.MostrarScroll(objetosDisponibles.Count);
        }
    }

    public bool MostrarSoloBotonQuitarObjeto(bool objetoEquipado)
    {
        List<Objeto> objetosDisponibles = this.modelo.GetObjetosDisponibles();
        // True only when something is equipped and no free item exists, the case where the single
        // extra row is the whole list.
        if (objetoEquipado && objetosDisponibles.Count == 0)
        {
            return true;
        }
        return false;
    }

    public void ScrollMovimientosDisponibles(Naturaleza naturaleza, int idLuchador)
    {
        // A candidate is kept unless it equals one of the fighter's three equipped moves, and two
        // moves count as equal only when both id and nature match. Example: with move id 4 of
        // nature 2 equipped, a move id 4 of nature 1 still appears. The fighter must have moves in
        // slots 0 to 2.
        this.movimientosLuchadores =  this.GetListaMovimientosNaturaleza(naturaleza).FindAll(x => (x.GetId() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(0).GetId() || x.GetNaturaleza() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(0).GetNaturaleza()) && (x.GetId() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(1).GetId() || x.GetNaturaleza() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(1).GetNaturaleza()) && (x.GetId() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(2).GetId() || x.GetNaturaleza() != this.modelo.GetLuchadorID(idLuchador).GetMovimiento(2).GetNaturaleza()));

        this.vista.MostrarScroll(this.movimientosLuchadores.Count);
    }

    private List<Movimiento> GetListaMovimientosNaturaleza(Naturaleza naturaleza)
    {
        List<Movimiento> todosLosMovimientos = this.modelo.GetInventarioMovimientos();
        List<Movimiento> listaMovimientosNaturaleza;
        // Gris means no nature filter: every move in the inventory is offered.
        if (naturaleza != Naturaleza.Gris)
        {
            // Move nature is stored as an int, so the enum is cast for the comparison.
            listaMovimientosNaturaleza = todosLosMovimientos.FindAll(x => x.GetNaturaleza() == (int) naturaleza);
        }else{
            // The inventory list itself is returned here; the caller's FindAll builds a new list,
            // so its filter leaves the inventory untouched.
            listaMovimientosNaturaleza = todosLosMovimientos;
        }
        return listaMovimientosNaturaleza;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La cantidad de luchadores</returns>
    public int GetLuchadoresTotales(int modo){
        int cantidadLuchadores = 0;
        // Modes 0 and 1 share the full list and 4 and 5 use the fusion lists; every other mode,
        // including 6 and 7, falls through and returns 0.
        switch (modo){
            case 0:
                cantidadLuchadores = this.todosLuchadores.Count;
                break;
            case 1:
                cantidadLuchadores = this.todosLuchadores.Count;
                break;
            case 4:
                cantidadLuchadores = this.luchadoresFusionBase.Count;
                break;
            case 5:
                cantidadLuchadores = this.luchadoresFusionSoporte.Count;
                break;
        }
        return cantidadLuchadores;
    }
    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La cantidad de luchadores disponibles</returns>
    public int GetLuchadoresDisponibles(int modo){
        int cantidadLuchadores = 0;
        switch (modo){
            case 0:
                // A fighter counts as free only in the Libre state.
                cantidadLuchadores = this.todosLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() == Estado.Libre).Count;
                break;
            case 1:
                cantidadLuchadores = this.todosLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() == Estado.Libre).Count;
                break;
            case 4:
                cantidadLuchadores = this.luchadoresFusionBase.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() == Estado.Libre).Count;
                break;
            case 5:
                cantidadLuchadores = this.luchadoresFusionSoporte.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() == Estado.Libre).Count;
                break;
        }
        return cantidadLuchadores;
    }
    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La cantidad de luchadores ocupados</returns>
    public int GetLuchadoresOcupados(int modo){
        int cantidadLuchadores = 0;
        switch (modo){
            case 0:
                // Any state other than Libre counts as busy, so for modes 0, 1, 4 and 5 the free
                // and busy counts add up to the total.
                cantidadLuchadores = this.todosLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() != Estado.Libre).Count;
                break;
            case 1:
                cantidadLuchadores = this.todosLuchadores.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() != Estado.Libre).Count;
                break;
            case 4:
                cantidadLuchadores = this.luchadoresFusionBase.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() != Estado.Libre).Count;
                break;
            case 5:
                cantidadLuchadores = this.luchadoresFusionSoporte.FindAll(x => this.modelo.GetLuchadorID(x).GetEstado() != Estado.Libre).Count;
                break;
        }
        return cantidadLuchadores;
    }
    public int GetLuchadoresCapacidadMaxima()
    {
        // Roster capacity comes straight from the model and does not depend on any mode or cached
        // list.
        int capacidadMaxima = this.modelo.GetCapacidadLuchadores();
        return capacidadMaxima;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>El nombre del luchador necesyo</returns>
    public string GetNombreLuchador(int personaje, int modo){
        string nombreLuchador = string.Empty;
        // Modes 8 and 9, and any other without a case, return an empty string.
        switch (modo){
            case 0:
                // personaje is a row position in the cached list for the mode, not a fighter id.
                Luchador luchador1 = this.GetLuchador(personaje);
                nombreLuchador = luchador1.GetNombre();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                nombreLuchador = luchador2.GetNombre();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                nombreLuchador = luchadorFusion1.GetNombre();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                nombreLuchador = luchadorFusion2.GetNombre();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                nombreLuchador = luchadorTrono1.GetNombre();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                nombreLuchador = luchadorBar1.GetNombre();
                break;
        }
        return nombreLuchador;
    }

    public string GetApodoLuchador(int personaje, int modo){
        // Same mode mapping as GetNombreLuchador; unmatched modes return an empty string.
        string apodoLuchador = string.Empty;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                apodoLuchador = luchador1.GetApodo();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                apodoLuchador = luchador2.GetApodo();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                apodoLuchador = luchadorFusion1.GetApodo();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                apodoLuchador = luchadorFusion2.GetApodo();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                apodoLuchador = luchadorTrono1.GetApodo();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                apodoLuchador = luchadorBar1.GetApodo();
                break;
        }
        return apodoLuchador;
    }

    public int GetNivelLuchador(int personaje, int modo){
        // Same mode mapping as the name getter; unmatched modes return level 0.
        int nivelLuchador = 0;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                nivelLuchador = luchador1.GetNivelActual();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                nivelLuchador = luchador2.GetNivelActual();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                nivelLuchador = luchadorFusion1.GetNivelActual();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                nivelLuchador = luchadorFusion2.GetNivelActual();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                nivelLuchador = luchadorTrono1.GetNivelActual();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                nivelLuchador = luchadorBar1.GetNivelActual();
                break;
        }
        return nivelLuchador;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>El estado del personaje necesyo</returns>
    public Estado GetEstadoLuchador(int personaje, int modo){
        // Unmatched modes report Libre.
        Estado estado = Estado.Libre;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                estado = luchador1.GetEstado();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                estado = luchador2.GetEstado();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                // In the fusion modes, a fighter sitting in any of the three throne team slots is
                // reported as Fusion whatever its own state is.
                int[] equipoTrono1 = JugadorManager.GetInstancia().GetEquipoTrono();
                if (luchadorFusion1.GetId() != equipoTrono1[0] && luchadorFusion1.GetId() != equipoTrono1[1]
                    && luchadorFusion1.GetId() != equipoTrono1[2])
                {
                    estado = luchadorFusion1.GetEstado();
                }else{
                    estado = Estado.Fusion;
                }
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                // Same throne team check as mode 4, applied to the support list.
                int[] equipoTrono2 = JugadorManager.GetInstancia().GetEquipoTrono();
                if (luchadorFusion2.GetId() != equipoTrono2[0] && luchadorFusion2.GetId() != equipoTrono2[1]
                    && luchadorFusion2.GetId() != equipoTrono2[2])
                {
                    estado = luchadorFusion2.GetEstado();
                }else{
                    estado = Estado.Fusion;
                }
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                estado = luchadorTrono1.GetEstado();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                estado = luchadorBar1.GetEstado();
                break;
        }
        return estado;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La calidad del luchador necesyo</returns>
    public int GetCalidadluchador(int personaje, int modo){
        // Unmatched modes return quality 0.
        int calidad = 0;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                calidad = luchador1.GetCalidad();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                calidad = luchador2.GetCalidad();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                calidad = luchadorFusion1.GetCalidad();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                calidad = luchadorFusion2.GetCalidad();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                calidad = luchadorTrono1.GetCalidad();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                calidad = luchadorBar1.GetCalidad();
                break;
        }
        return calidad;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La naturaleza del luchador necesyo</returns>
    public Naturaleza GetNaturalezaLuchador(int personaje, int modo){
        // Unmatched modes return Gris.
        Naturaleza naturaleza = Naturaleza.Gris;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                naturaleza = luchador1.GetNaturaleza();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                naturaleza = luchador2.GetNaturaleza();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                naturaleza = luchadorFusion1.GetNaturaleza();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                naturaleza = luchadorFusion2.GetNaturaleza();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                naturaleza = luchadorTrono1.GetNaturaleza();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                naturaleza = luchadorBar1.GetNaturaleza();
                break;
        }
        return naturaleza;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>La id del luchador necesyo</returns>
	public int GetIDLuchador(int personaje, int modo){
        // Unmatched modes return 0.
        int id = 0;
        switch (modo){
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                id = luchador1.GetId();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                id = luchador2.GetId();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                id = luchadorFusion1.GetId();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                id = luchadorFusion2.GetId();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                id = luchadorTrono1.GetId();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                id = luchadorBar1.GetId();
                break;
        }
        return id;
    }

    /// <param name="modo">0 == SeleccionLuchador, 1 == Perfil, 4 == SeleccionBesito, 5 == SeleccionElixir, 
    /// 6 == SeleccionMonarca, 7 == SeleccionSeleccion, 8 == EquiparObjeto, 9 == EquiparMovimiento</param>
    /// <returns>El path de la imagen del luchador necesyo</returns>
	public string GetPathImagenLuchador(int personaje, int modo){
        string pathImagen = string.Empty;
        switch (modo)
        {
            case 0:
                Luchador luchador1 = this.GetLuchador(personaje);
                // Path is the original nature as a number, a slash, then the IdJson: original
                // nature 2 with IdJson 15 gives "2/15". Current nature is not used, so an altered
                // fighter keeps its original image.
                pathImagen = ((int)luchador1.GetNaturalezaOriginal()).ToString() + "/" + luchador1.GetIdJson().ToString();
                break;
            case 1:
                Luchador luchador2 = this.GetLuchador(personaje);
                pathImagen = ((int)luchador2.GetNaturalezaOriginal()).ToString() + "/" + luchador2.GetIdJson().ToString();
                break;
            case 4:
                Luchador luchadorFusion1 = this.GetLuchadorFusionBase(personaje);
                pathImagen = ((int)luchadorFusion1.GetNaturalezaOriginal()).ToString() + "/" + luchadorFusion1.GetIdJson().ToString();
                break;
            case 5:
                Luchador luchadorFusion2 = this.GetLuchadorFusionSoporte(personaje);
                pathImagen = ((int)luchadorFusion2.GetNaturalezaOriginal()).ToString() + "/" + luchadorFusion2.GetIdJson().ToString();
                break;
            case 6:
                Luchador luchadorTrono1 = this.GetLuchadorTrono(personaje);
                pathImagen = ((int)luchadorTrono1.GetNaturalezaOriginal()).ToString() + "/" + luchadorTrono1.GetIdJson().ToString();
                break;
            case 7:
                Luchador luchadorBar1 = this.GetLuchadorBar(personaje);
                pathImagen = ((int)luchadorBar1.GetNaturalezaOriginal()).ToString() + "/" + luchadorBar1.GetIdJson().ToString();
                break;
        }
        return pathImagen;
    }

    private Luchador GetLuchador(int luchador){
		// Turns a row position into an id through the cached list, then asks the model for the
		// fighter.
		return this.modelo.GetLuchadorID(this.todosLuchadores[luchador]);
	}

    private Luchador GetLuchadorFusionBase(int luchador)
    {
        return this.modelo.GetLuchadorID(this.luchadoresFusionBase[luchador]);
    }

    private Luchador GetLuchadorFusionSoporte(int luchador)
    {
        return this.modelo.GetLuchadorID(this.luchadoresFusionSoporte[luchador]);
    }

    private Luchador GetLuchadorTrono(int luchador)
    {
        return this.modelo.GetLuchadorID(this.luchadoresTrono[luchador]);
    }

    private Luchador GetLuchadorBar(int luchador)
    {
        return this.modelo.GetLuchadorID(this.luchadoresBar[luchador]);
    }

    public bool PuedeEquiparObjeto(int objeto, int personaje)
    {
        // Here personaje is a fighter id, not a row position as in the mode getters above.
        Luchador luchador = this.modelo.GetLuchadorID(personaje);
        bool equiparObjeto = this.modelo.PuedeEquiparObjetoAlLuchador(objeto, luchador);
        return equiparObjeto;
    }

    public string GetNombreObjeto(int objeto)
    {
        // objeto is passed straight to the model's list of free items, with no cached list in
        // between.
        Objeto objetoFor = this.modelo.GetObjetoDisponible(objeto);
        string nombre = objetoFor.GetNombre();
        return nombre;
    }
    public int GetNivelObjeto(int objeto)
    {
        Objeto objetoFor = this.modelo.GetObjetoDisponible(objeto);
        int nivel = objetoFor.GetNivel();
        return nivel;
    }
    public int GetIdObjeto(int objeto)
    {
        Objeto objetoFor = this.modelo.GetObjetoDisponible(objeto);
        int id = objetoFor.GetIdJson();
        return id;
    }
    public string GetInfoObjeto(int objeto)
    {
        Objeto objetoFor = this.modelo.GetObjetoDisponible(objeto);
        // One line per non-zero bonus, in the fixed order Hp, Str, Agi, Tec, Def; an item with no
        // bonus gives an empty string.
        string infoObjeto = string.Empty;
        if (objetoFor.GetBonificacionVida() != 0)
        {
            // "#,##0" inserts the culture's group separator, and a comma is then swapped for a
            // dot: in a culture that groups with commas, 1500 becomes "1,500" and then "Hp.
            // +1.500".
            infoObjeto += this.DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Hp. +" + objetoFor.GetBonificacionVida().ToString("#,##0").Replace(',', '.');
        }

        if (objetoFor.GetBonificacionFuerza() != 0)
        {
            infoObjeto += this.DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Str. +" + objetoFor.GetBonificacionFuerza().ToString("#,##0").Replace(',', '.');
        }

        if (objetoFor.GetBonificacionAgilidad() != 0)
        {
            infoObjeto += this.DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Agi. +" + objetoFor.GetBonificacionAgilidad().ToString("#,##0").Replace(',', '.');
        }

        if (objetoFor.GetBonificacionTecnica() != 0)
        {
            infoObjeto += this.DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Tec. +" + objetoFor.GetBonificacionTecnica().ToString("#,##0").Replace(',','.');
        }

        if (objetoFor.GetBonificacionDefensa() != 0)
        {
            infoObjeto += this.DevolverInfoObjetoConSaltoLinea(infoObjeto) + "Def. +" + objetoFor.GetBonificacionDefensa().ToString("#,##0").Replace(',','.');
        }

        return infoObjeto;
    }

    private string DevolverInfoObjetoConSaltoLinea(string infoObjeto)
    {
        // A newline is added only once some text exists, so the text never starts or ends with a
        // break: two bonuses give "Hp. +10\nStr. +5".
        if (infoObjeto != string.Empty)
        {
            return "\n";
        }
        return string.Empty;
    }

    public string GetNombreMovimiento(int movimiento)
    {
        // movimiento is a row position in the list from the last ScrollMovimientosDisponibles
        // call.
        return this.movimientosLuchadores[movimiento].GetNombre();
    }
    public int GetNivelMovimiento(int movimiento)
    {
        return this.movimientosLuchadores[movimiento].GetNivel();
    }
    public string GetNaturalezaMovimiento(int movimiento)
    {
        int naturaleza = this.movimientosLuchadores[movimiento].GetNaturaleza();
        string naturalezaB = string.Empty;
        // Maps the stored int nature to a Spanish colour name; a value outside the five cases
        // gives an empty string.
        switch (naturaleza)
        {
            case (int)Naturaleza.Gris:
                naturalezaB = "Gris";
                break;
            case (int)Naturaleza.Azul:
                naturalezaB = "Azul";
                break;
            case (int)Naturaleza.Rojo:
                naturalezaB = "Rojo";
                break;
            case (int)Naturaleza.Verde:
                naturalezaB = "Verde";
                break;
            case (int)Naturaleza.Amarillo:
                naturalezaB = "Amarillo";
                break;
        }
        return naturalezaB;
    }
    public string GetTipoMovimiento(int movimiento)
    {
        int tipo = this.movimientosLuchadores[movimiento].GetTipo();
        string tipoBase = string.Empty;
        // Maps the stored int type to an English label; any other value gives an empty string.
        switch (tipo)
        {
            case (int)TipoMovimiento.Fisico:
                tipoBase = "Physical";
                break;
            case (int)TipoMovimiento.Tecnica:
                tipoBase = "Technique";
                break;
            case (int)TipoMovimiento.Mixto:
                tipoBase = "Mixed";
                break;
        }
        return tipoBase;
    }
    public int GetPoderMovimiento(int movimiento)
    {
        return this.movimientosLuchadores[movimiento].GetPoder();
    }

    public bool PuedeEquiparMovimiento(int movimiento, int personaje)
    {
        // The move is found by row position, while personaje is a fighter id looked up in the
        // model.
        Movimiento movimientoMovimiento = this.GetMovimientoDisponible(movimiento);
        bool puedeComprarMov = this.modelo.PuedeAprenderMovimiento(this.modelo.GetLuchadorID(personaje), movimientoMovimiento);
        return puedeComprarMov;
    }

    public Movimiento GetMovimientoDisponible(int movimiento)
    {
        // Returns the Movimiento object held in the cached list, so this row index must match the
        // last move list shown.
        Movimiento movimientoReal = this.movimientosLuchadores[movimiento];
        return movimientoReal;
    }
}
