/*
 * Turns on the reward object that matches a quality value from 0 to 3. Other values do nothing,
 * and objects that are already active stay active.
 */
using UnityEngine;

public class EstrellasRecompensa : MonoBehaviour
{
    public GameObject bronce;
    public GameObject plata;
    public GameObject oro;
    public GameObject platino;

    public void MostrarEstrellas(int calidad)
    {
        switch (calidad)
        {
            case 0:
                bronce.SetActive(true);
                break;
            case 1:
                plata.SetActive(true);
                break;
            case 2:
                oro.SetActive(true);
                break;
            case 3:
                platino.SetActive(true);
                break;
            default:
                break;
        }
    }
}
