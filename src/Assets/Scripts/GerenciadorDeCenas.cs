/*
 * Loads the named scene through SceneManager, replacing the current one.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GerenciadorDeCenas : MonoBehaviour
{
    public void MudarCena(string cena)
    {
        SceneManager.LoadScene(cena);
    }
}
