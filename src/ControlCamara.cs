using UnityEngine;

/// <summary>
/// Moves the menu camera vertically by single-finger drag and sends the app to the background on
/// the back key; the UI event system is switched off while the camera is moving so a drag does not
/// also press buttons.
/// </summary>
public class ControlCamara : MonoBehaviour
{
    //Variables----------------------------------------------
    //Camara
    public GameObject camara;

    //EventSystem (UI)
    public GameObject eventSistema;

    //Configuracion Drag:
    //Opciones Drag:
    private bool bDraggingH;
    private bool bDraggingV;
    //Posiciones Drag:
    //horizontal:
    private Vector3 oldPosh;
    private Vector3 panOriginh;
    private float posh;
    //vertical:
    private Vector3 oldPosv;
    private Vector3 panOriginv;
    private float posv;
    //Posiciones camara:
    private Vector3 posicionInicial;
    private Vector3 posicionFinal;

    //Configuracion Zoom:
    //Opciones de velocidad:
    public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
    public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
    //Configuracion de valores limite:
    public float zoomEnPerspectiva = 0.05f;
    public float zoomEnOrtografica = 0.05f;

    //Metodos------------------------------------------------
    //--------COMUNES------------
    void Start()
    {
        bDraggingH = false;
        bDraggingV = false;
        posh = 0;
        posv = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The position is sampled before the drag is applied and compared after it, so any frame
        // in which the camera moved disables UI input.
        VerPosInicial();

        // Only vertical drag is wired in; the lateral drag and pinch zoom methods are not called
        // from here.
        MovimientoVerticalDrag();
        MovimientoCam();

        VerPosFinal();

        //Para que no se cierre la aplicación sin querer
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On Android the back key maps to Escape; moving the task to the back keeps the app
            // alive instead of quitting it.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }
    }
    //--------DRAG---------------
    private void MovimientoLateralDrag()
    {
        // A second finger blocks a new drag from starting, so a pinch is not read as a pan.
        if (Input.GetMouseButtonDown(0) && Input.touchCount < 2)
        {
            // Enable screen dragging tracking mode
            bDraggingH = true;
            // Save the drag vector
            oldPosh = camara.transform.position;
            // Save the current mouse coordinate in screen space
            panOriginh = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0) && Input.touchCount < 2 && bDraggingH)
        {
            // Update the drag data to reflect how far the finger has moved from its initial position in relation to the screen size
            Vector3 pan = Camera.main.ScreenToViewportPoint(Input.mousePosition) - panOriginh;
            // The offset is in viewport units, so a full-screen swipe gives 1 regardless of
            // resolution.
            posh = pan.x;
        }
        if (Input.GetMouseButtonUp(0))
        {
            posh = 0;
            bDraggingH = false;
        }
    }

    private void MovimientoVerticalDrag()
    {
        if (Input.GetMouseButtonDown(0) && Input.touchCount < 2)
        {
            // Enable screen dragging tracking mode
            bDraggingV = true;
            // Save the drag vector
            oldPosv = camara.transform.position;
            // Save the current mouse coordinate in screen space
            panOriginv = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0) && Input.touchCount < 2 && bDraggingV)
        {
            // Update the drag data to reflect how far the finger has moved from its initial position in relation to the screen size
            Vector3 pan = Camera.main.ScreenToViewportPoint(Input.mousePosition) - panOriginv;
            posv = pan.y;
        }
        if (Input.GetMouseButtonUp(0))
        {
            bDraggingV = false;
        }
    }

    private void MovimientoCam()
    {
        if (bDraggingV)
        {
            // The camera is placed from the position saved at touch-down, not moved incrementally,
            // so each frame is independent of the last. Example: a drag of 0.5 of the screen
            // upward moves the camera 10 units down, and y is kept within -18.8 to 20.
            camara.transform.position = new Vector3(oldPosv.x, Mathf.Clamp(oldPosv.y + -posv * 20, -18.8f, 20), oldPosv.z);
        }
    }
    //--------ZOOM---------------
    private void Zoom()
    {
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // UI input is disabled during a two-finger gesture so the fingers do not trigger
            // buttons.
            eventSistema.SetActive(false);
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            // ... change the field of view based on the change in distance between the touches.
            Camera.main.fieldOfView += deltaMagnitudeDiff * zoomEnPerspectiva;

            // Make sure the field of view stays between 15 and 60 degrees.
            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 15, 60);
            // The pan limits depend on the current field of view, so the position is clamped again
            // after each zoom step.
            camara.transform.position = new Vector3(Mathf.Clamp(camara.transform.position.x, -CalcularTopeHorizontal(), CalcularTopeHorizontal()), Mathf.Clamp(camara.transform.position.y, -CalcularTopeVertical(), CalcularTopeVertical()), camara.transform.position.z);
        }
        else
        {
            eventSistema.SetActive(true);
        }
    }

    /// <summary>
    /// Vertical pan limit grows linearly as the view narrows: 2.65 at 60 degrees, 16 at 15 degrees.
    /// </summary>
    private float CalcularTopeVertical()
    {
        float campovision = 60 - Camera.main.fieldOfView;
        return (campovision * (13.35f)) / (45) + 2.65f;
    }

    /// <summary>
    /// Horizontal pan limit: 12 at 60 degrees, 36 at 15 degrees.
    /// </summary>
    private float CalcularTopeHorizontal()
    {
        float campovision = 60 - Camera.main.fieldOfView;
        return (campovision * (24)) / (45) + 12;
    }

    //--------DISPERSIÓN---------
    //Tocar
    private void VerPosInicial()
    {
        posicionInicial = camara.transform.position;
    }

    //Soltar
    private void VerPosFinal()
    {
        if (camara.transform.position != posicionInicial)
        {
            eventSistema.SetActive(false);
        }
        else
        {
            eventSistema.SetActive(true);
        }
    }
}
