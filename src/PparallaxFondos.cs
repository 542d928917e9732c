/*
 * Scrolls a list of background objects left every frame and jumps each one back to the second
 * background's starting x once it passes a threshold. This gives a looping background, with one
 * speed for world objects and another for UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class PparallaxFondos : MonoBehaviour
{
    public bool ui;
    public List<GameObject> fondos;
    private float posXInicialSegundoFondo;
    // Start is called before the first frame update
    void Start()
    {
        // Needs at least two entries in fondos. The second one's starting x is the spot every
        // background wraps back to.
        posXInicialSegundoFondo = fondos[1].transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        foreach(GameObject g in fondos)
        {
            if (!ui)
            {
                //mueve el background
                g.transform.position = new Vector2(g.transform.position.x - 1f, g.transform.position.y);

                // Mirror of the start point: if it started at x = 20, a background wraps once x ≤
                // -19. It moves 1 unit per frame, not per second.
                if (g.transform.position.x <= -posXInicialSegundoFondo + 1f)
                {
                    g.transform.position = new Vector2(posXInicialSegundoFondo, g.transform.position.y);
                }
            }
            else
            {
                g.transform.position = new Vector2(g.transform.position.x - 15, g.transform.position.y);

                // UI backgrounds move 15 units per frame and wrap at a fixed x of -350.
                if (g.transform.position.x <= -350)
                {
                    g.transform.position = new Vector2(posXInicialSegundoFondo, g.transform.position.y);
                }
            }
        }
    }
}
