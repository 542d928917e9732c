/*
 * Shows the user's avatar, name and level from ControladorAvatar, and a scrollable avatar picker.
 * Opening the picker shows the panel, turns off camera control and asks the controller to fill it.
 * MostrarScroll takes the number of avatars and starts a coroutine that adds one prefab row per
 * frame. Each child of a row is one slot, with its sprite and a button that changes the avatar.
 * Closing sets a flag that stops a build in progress, destroys the rows and restores the content
 * size and position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VistaAvatar : MonoBehaviour
{

    public Image Avatar;
    public Text Nombre;
    public Text Nivel;
    public GameObject ScrollAvatares;
    public RectTransform Content;
    /// <summary>
    /// A float, so the division in MostrarScroll is not integer division. For example, 7 avatars at
    /// 3 per prefab give 2.33, rounded up to 3 rows. It must match the slot count of PrefabAvatar.
    /// </summary>
    public float NumeroElementosPorPrefab;
    public float ValorInicialScroll;
    public float EspacioEntrePrefabs;
    public GameObject PrefabAvatar;

    public ControlCamara controlCamara;

    static string PathAvatares = "Avatars/";

    private ControladorAvatar controlador;
    private Vector3 posicionOriginalScroll;
    private bool eliminarElementosLista;
    private Coroutine corrutinaScroll;

    // Use this for initialization
    void Start()
    {
        controlador = new ControladorAvatar(this, this);
        ActualizarInfoUsuario();
        // The starting position is saved here so EliminarObjetosScroll can scroll back to it.
        posicionOriginalScroll = Content.position;
    }

    public void ActualizarInfoUsuario()
    {
        Avatar.sprite = Resources.Load<Sprite>(PathAvatares + controlador.GetAvatarUsuario());
        Nombre.text = controlador.GetNombreUsuario();
        this.Nivel.text = controlador.GetNivelUsuario().ToString();
    }

    public void MostrarScrollAvatares()
    {
        ScrollAvatares.SetActive(true);
        controlador.MostrarScrollAvatares();
        controlCamara.enabled = false;
    }

    public void CerrarScrollAvatares()
    {
        EliminarObjetosScroll();
        ScrollAvatares.SetActive(false);
        controlCamara.enabled = true;
    }

    public void MostrarScroll(int capacidadlista)
    {
        // A count of zero or less builds nothing, and the panel stays empty.
        if (capacidadlista > 0)
        {
            int cantidadPrefabs = (int)System.Math.Ceiling((capacidadlista / NumeroElementosPorPrefab));
            // A list still being built by an earlier call stops, so its rows do not join the new list.
            if (corrutinaScroll != null)
            {
                StopCoroutine(corrutinaScroll);
            }
            corrutinaScroll = StartCoroutine(ScrollView(capacidadlista, cantidadPrefabs));
        }
    }

    public void EliminarObjetosScroll()
    {
        // ScrollView checks this flag before each row and slot, so a build paused between frames
        // stops when it next resumes.
        eliminarElementosLista = true;
        foreach (RectTransform child in Content.transform)
        {
            Destroy(child.gameObject);
        }
        // The content height goes back to zero to match the now empty list.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, 0);
        Content.position = posicionOriginalScroll;
    }

    IEnumerator ScrollView(int capacidadLista, int cantidadPrefabs)
    {
        eliminarElementosLista = false;
        // Sets the first row's y to minus (half the prefab height + ValorInicialScroll). With
        // height 200 and offset 20 it is -120, and each later row moves down by 200 plus the
        // spacing.
        float incrementoValor = (PrefabAvatar.GetComponent<RectTransform>().sizeDelta.y / 2 + ValorInicialScroll) * -1;
        // Sets the content height to rows times (height + spacing), so (200 + 10) × 3 = 630.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, (PrefabAvatar.GetComponent<RectTransform>().sizeDelta.y + EspacioEntrePrefabs) * cantidadPrefabs);

        int elementoActual = 0;
        for (int i = 0; i < cantidadPrefabs; i++)
        {
            if (eliminarElementosLista)
                break;

            GameObject obj = Instantiate(PrefabAvatar);
            obj.transform.SetParent(Content, false);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localPosition.x, incrementoValor, 0);
            incrementoValor += (PrefabAvatar.GetComponent<RectTransform>().sizeDelta.y + EspacioEntrePrefabs) * -1;
            foreach (Transform child in obj.transform)
            {
                if (eliminarElementosLista)
                    break;

                // Slots past the list end are hidden. With 7 avatars and 3 per row, the last row
                // shows 1 slot and hides 2.
                if (elementoActual > (capacidadLista - 1))
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    ActualizarInfoPrefab(child, elementoActual);
                    elementoActual++;
                }
            }
            yield return null;
        }
    }

    void ActualizarInfoPrefab(Transform obj, int posicion)
    {
        // Each button's lambda captures this local, so every button keeps its own index.
        int elementoActual = posicion;

        obj.Find("Avatar").GetComponent<Image>().sprite = Resources.Load<Sprite>(PathAvatares + controlador.GetIDAvatar(elementoActual));

        Button boton = obj.GetComponentInChildren<Button>();
        // The listener goes on the first Button found under the slot.
        boton.onClick.AddListener(() => {
            CambiarAvatar(elementoActual);
        });
    }

    void CambiarAvatar(int posicionAvatar)
    {
        StartCoroutine(controlador.CambiarAvatar(posicionAvatar));
    }

    public void ActualizarNivelUsuario()
    {
        this.Nivel.text = controlador.GetNivelUsuario().ToString();
    }

}
