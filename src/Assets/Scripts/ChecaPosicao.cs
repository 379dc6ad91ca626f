/*
 * On its first collision, this object becomes a random prefab from itens at its own position. If
 * it hit a layer listed in whereCantSpawn, it clones itself at a random cell 10 units up to fall
 * again, then destroys itself.
 */
using UnityEngine;

public class ChecaPosicao : MonoBehaviour
{
    public GameObject[] itens;
    private bool SpawnValido;
    public int[] whereCantSpawn;

    void OnCollisionEnter(Collision coll)
    {
        if (System.Array.IndexOf(whereCantSpawn, coll.gameObject.layer) != -1) //Colide na parede
        {
            Debug.Log("Parede");
            // Integer Random.Range excludes the upper bound, so x1 and z1 run from -10 to 9, and
            // the +0.5 centres the drop on a cell.
            int x1 = Random.Range(-10, 10);
            int z1 = Random.Range(-10, 10);
            Vector3 pos1 = new Vector3(x1 + .5f, 10, z1 + .5f);
            Instantiate(gameObject, pos1, Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            int item = Random.Range(0, itens.Length);
            Instantiate(itens[item], gameObject.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
