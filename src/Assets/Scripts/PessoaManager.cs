/*
 * Singleton that keeps a first-in, first-out queue of requested items and shows one person for the
 * item at the front. NovaPessoa enqueues and RemoverPessoa dequeues after a delivery; both rebuild
 * the displayed person through AtualizaFila.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PessoaManager : MonoBehaviour
{
    public Queue<ItemScriptable> itens = new Queue<ItemScriptable>();

    public GameObject[] pessoas = new GameObject[0];

    public Transform fila;
    private GameObject pessoaNaFila;
    private GameObject ultimaPessoa;

    private static PessoaManager _instance;
    [HideInInspector] public static PessoaManager Instance
    {
        get { return _instance; }
    }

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

        // Awake needs at least one prefab in pessoas; the first one is shown until a delivery
        // picks another at random.
        ultimaPessoa = pessoas[0];
    }
    public void NovaPessoa(ItemScriptable item)
    {
        itens.Enqueue(item);

        AtualizaFila(false);
    }

    public void RemoverPessoa()
    {
        itens.Dequeue();
    
        AtualizaFila(true);
    }
    
    /// <summary>
    /// Destroys the shown person and, after a delivery, picks a random prefab; an empty queue
    /// leaves nobody shown, otherwise a new person appears at fila for the front item.
    /// </summary>
    public void AtualizaFila(bool mudaPessoa)
    {
        if (pessoaNaFila != null)
        {
            Destroy(pessoaNaFila);
        }

        if (mudaPessoa)
        {
            ultimaPessoa = pessoas[Random.Range(0, pessoas.Length)];
        }

        if (itens.Count == 0)
        {
            return;
        }

        pessoaNaFila = Instantiate(ultimaPessoa, fila.position, Quaternion.identity);
        pessoaNaFila.GetComponent<Pessoa>().SetItem(itens.Peek());
    }

   
}
