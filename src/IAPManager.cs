using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the six teeth packs for real money through the store (Unity IAP). A paid purchase adds
/// the pack's teeth through MonedaManager and then tells the IAPObservador observers 1; a failed
/// one tells them 0. It is a MonoBehaviour so that the save of the teeth can run as a coroutine;
/// it makes its own object, kept across scenes, the first time it is asked for.
/// </summary>
[System.Serializable]
public class IAPManager : MonoBehaviour, IStoreListener
{
    private static IAPManager instancia;

    // Store product ids, by the shop position MonedaManager prices them with.
    private static readonly string[] Productos = { "dientes80", "dientes500", "dientes1200", "dientes2500", "dientes6500", "dientes14000" };

    private IStoreController tienda;
    private readonly List<IAPObservador> observadores = new List<IAPObservador>();

    public static IAPManager GetInstancia()
    {
        if (instancia == null)
        {
            GameObject objeto = new GameObject("IAPManager");
            DontDestroyOnLoad(objeto);
            instancia = objeto.AddComponent<IAPManager>();
            instancia.InicializarTienda();
        }
        return instancia;
    }

    private void InicializarTienda()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string producto in Productos)
        {
            builder.AddProduct(producto, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Comprar80Dientes() { Comprar(0); }
    public void Comprar500Dientes() { Comprar(1); }
    public void Comprar1200Dientes() { Comprar(2); }
    public void Comprar2500Dientes() { Comprar(3); }
    public void Comprar6500Dientes() { Comprar(4); }
    public void Comprar14000Dientes() { Comprar(5); }

    private void Comprar(int posicion)
    {
        // Without a store there is nothing to buy from: the purchase fails at once.
        if (tienda == null)
        {
            ActualizarObservadores(0);
            return;
        }
        tienda.InitiatePurchase(Productos[posicion]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        tienda = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP: la tienda no se pudo inicializar: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        int posicion = System.Array.IndexOf(Productos, e.purchasedProduct.definition.id);
        StartCoroutine(EntregarDientes(MonedaManager.GetInstancia().GetValorDientes(posicion)));
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IAP: compra fallida de " + product.definition.id + ": " + reason);
        ActualizarObservadores(0);
    }

    // The observers hear of the purchase only once the teeth are saved.
    private IEnumerator EntregarDientes(int dientes)
    {
        yield return StartCoroutine(MonedaManager.GetInstancia().AñadirCantidadDientes(dientes, this));
        ActualizarObservadores(1);
    }

    public void AñadirObservador(IAPObservador observador)
    {
        if (observador != null)
            observadores.Add(observador);
    }

    public void EliminarObservador(IAPObservador observador)
    {
        observadores.Remove(observador);
    }

    public void ActualizarObservadores(int estadoCompra)
    {
        foreach (IAPObservador observador in observadores)
        {
            observador.ActualizarIAPObservador(estadoCompra);
        }
    }

    public void LimpiarObservadores()
    {
        observadores.Clear();
    }
}
