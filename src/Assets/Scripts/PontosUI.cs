/*
 * Shows the final score saved by TimeManager under "Pontos", rounded to whole points.
 */
using UnityEngine;

public class PontosUI : MonoBehaviour
{
    void Start()
    {
        GetComponent<UnityEngine.UI.Text>().text = "Pontuação: " + PlayerPrefs.GetFloat("Pontos").ToString("0");
    }
}
