/*
 * Singleton countdown clock and score. Each physics step removes elapsed time from segundos and
 * adds it to pontos, so the score equals seconds survived. When minutos reaches -1, the score is
 * saved to PlayerPrefs and the Game Over scene loads, and deliveries extend play by adding to
 * segundos.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimeManager : MonoBehaviour
{
    public float minutos;
    public float segundos;
    public float pontos;

    public Text contador;

    private static TimeManager _instance;
    [HideInInspector] public static TimeManager Instance
    {
        get { return _instance; }
    }

    string segundosTxt, minutosTxt;

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    void FixedUpdate()
    {
        segundos -= Time.deltaTime;
        pontos += Time.deltaTime;

        // Rolls over to 59, not 60; at 1 minute 0.0 seconds, the next step shows 00:59.
        if (segundos <= 0)
        {
            minutos--;
            segundos = 59;
        }
        if (minutos == -1)
        {
            PlayerPrefs.SetFloat("Pontos", pontos);
            SceneManager.LoadScene("Game Over");
        }

        minutosTxt = minutos <= 9 ? "0" + minutos : minutos.ToString();
        segundosTxt = segundos <= 9 ? "0" + segundos.ToString("0") : segundos.ToString("0");

        contador.text = minutosTxt + ":" + segundosTxt + "\nPontos: " + pontos.ToString("0");
    }
}
