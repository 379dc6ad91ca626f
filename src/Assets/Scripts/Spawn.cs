/*
 * Drops a hidden spawner object at a random cell every tempoSpawn seconds while fewer than
 * maximoObjetos are counted. objetosEmCena is static and shared with ObjectManager, which lowers
 * it when a block is delivered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Spawn : MonoBehaviour
{
    Vector3 pos;
    int x, z;
   

    public float tempoSpawn;
    float tempoAtual;

    public GameObject fantasma;
    public int maximoObjetos;
    public static int objetosEmCena;

    bool PodeSpawnar;

    void Start()
    {
        tempoAtual = tempoSpawn;
        // The static count carries over between scene loads, so it is reset here.
        objetosEmCena = 0;
    }

    void Update()
    {
        // After running out, the timer stays at zero, so a spawn happens on the first frame the
        // count drops below the cap.
        if (tempoAtual > 0)
        {
            tempoAtual -= Time.deltaTime;
        }
        else if (tempoAtual <= 0)
        { 
            SpawnaItem();
        }
    }

    void SpawnaItem()
    {
        if (objetosEmCena < maximoObjetos)
        {
            x = Random.Range(-10, 10);
            z = Random.Range(-10, 10);
            pos = new Vector3(x + .5f, 10, z + .5f);
            // The renderer is disabled on the referenced object before cloning, so the clone
            // starts hidden.
            fantasma.GetComponent<MeshRenderer>().enabled = false;
            Instantiate(fantasma, pos, Quaternion.identity);
            tempoAtual = tempoSpawn;
            objetosEmCena++;
        }

    }
}
