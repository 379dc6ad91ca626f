/*
 * On start, queues this object's item as a request in PessoaManager.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public ItemScriptable itemScriptable;

    private void Start()
    {
        PessoaManager.Instance.NovaPessoa(itemScriptable);
    }
}
