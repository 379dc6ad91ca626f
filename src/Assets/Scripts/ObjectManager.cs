/*
 * Moves a pushable block on the grid. Update slides the block toward a detached movePoint, and
 * pushes are driven from outside. PlayerManager first calls CanYouMove to check the whole row,
 * then MoveNext, which may hand the block to a matching person two cells ahead, send it through a
 * teleporter one cell ahead, or advance the next block's target and recurse.
 */
using UnityEngine;

public class ObjectManager : MonoBehaviour
{
    public Transform movePoint;
    public LayerMask whatCanYouMove;
    public LayerMask whatStopsMovement;
    public LayerMask teleportLayer;
    public LayerMask pessoaLayer;
    [HideInInspector] public float moveSpeed = 5f;

    void Start()
    {
        // Unparenting keeps the target fixed in world space, so moving the block does not drag its
        // own destination along.
        movePoint.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, moveSpeed * Time.deltaTime);
    }

    public void MoveNext(Vector3 vc3, bool origem, int items)
    {
        // Looks two cells ahead; if a Pessoa there accepts the item, the static spawn count drops
        // and both the block and its target are destroyed.
        Collider[] temPessoa = Physics.OverlapSphere(transform.position + vc3 * 2, .2f, pessoaLayer);
        if (temPessoa.Length == 1)
        {
            if (temPessoa[0].gameObject.GetComponent<Pessoa>().ReceberItem(GetComponent<Item>().itemScriptable))
            {
                Spawn.objetosEmCena--;
                Destroy(movePoint.gameObject);
                Destroy(gameObject);
            }  
        }

        // A teleporter one cell ahead takes over the move, and nothing further down the row is
        // pushed.
        Collider[] holes = Physics.OverlapSphere(transform.position + vc3, .2f, teleportLayer);
        if (holes.Length == 1)
        {
            holes[0].gameObject.GetComponent<Teleport>().TeleportObject(gameObject, movePoint, origem);
            return;
        }

        Collider[] nextObject = Physics.OverlapSphere(transform.position + vc3, .2f, whatCanYouMove);
        if (nextObject.Length == 1)
        {
            // The next block gets this block's speed and a target one cell further, then repeats
            // the process with the count raised, so the row moves together.
            if (nextObject[0].GetComponent<ObjectManager>().CanYouMove(vc3, items + 1))
            {
                nextObject[0].gameObject.GetComponent<ObjectManager>().moveSpeed = moveSpeed;
                nextObject[0].gameObject.GetComponent<ObjectManager>().movePoint.position = nextObject[0].gameObject.GetComponent<ObjectManager>().movePoint.position + vc3;
                nextObject[0].GetComponent<ObjectManager>().MoveNext(vc3, false, items + 1);
            }
        }


    }

    public bool CanYouMove(Vector3 vc3, int items)
    {
        // The player's call starts at 0, so block k in a row receives k-1; the eighth block gets 7
        // and refuses, which caps a push at seven blocks.
        if (items > 6) return false; // Limite máximo

        // A blocker directly ahead stops the chain; otherwise the next block decides, and an empty
        // cell allows the push.
        Collider[] nextObject = Physics.OverlapSphere(transform.position + vc3, .2f, whatStopsMovement);
        if (nextObject.Length == 1) return false;

        nextObject = Physics.OverlapSphere(transform.position + vc3, .2f, whatCanYouMove);
        if (nextObject.Length == 1)
            return nextObject[0].GetComponent<ObjectManager>().CanYouMove(vc3, items + 1);

       return true;
    }
}
