/*
 * A queued person who shows the requested item's icon and name. ReceberItem accepts a delivery
 * only when the ids match, removes the person through PessoaManager, and adds ten seconds to the
 * TimeManager clock.
 */
using UnityEngine;

public class Pessoa : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public TextMesh nome;

    private ItemScriptable item;

    public bool ReceberItem(ItemScriptable itemRecebido)
    {
        if (item.id == itemRecebido.id)
        {
            PessoaManager.Instance.RemoverPessoa();
            TimeManager.Instance.segundos += 10;
            return true;
        }
        return false;
    }

    public void SetItem(ItemScriptable itemScriptable)
    {
        item = itemScriptable;
        spriteRenderer.sprite = item.icone;
        nome.text = item.nome;
    }
}
