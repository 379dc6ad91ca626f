/*
 * Grid movement for one player. The body slides toward a detached movePoint, and new input is read
 * only once it is within 0.05 units. Both axes follow the same rules: a wall ahead blocks the
 * step, a pushable block ahead is pushed through ObjectManager if the chain allows it, and an
 * empty cell is entered, optionally pulling a block from behind while interact is held. Axis names
 * come from InputManager, indexed by the zero-based playerNumber.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public Transform movePoint;
    public float moveSpeed = 5;
    [Range(1, 2)] public int playerNumber = 1;
    public GameObject grafico;
    public LayerMask whatStopsMovement;
    public LayerMask whatCanYouMove;

    Animator anim;

    void Start()
    {
        anim = grafico.GetComponent<Animator>();
        // Detaching movePoint keeps the target fixed in world space while the body moves toward
        // it.
        movePoint.parent = null;
        // Turns the 1-or-2 Inspector value into an index into InputManager.players; Update reads
        // that array, so this must run exactly once first.
        playerNumber--;
    }

    void Update()
    {
        // The walking animation plays while the body has not reached its target.
        if (transform.position != movePoint.position)
        {
            anim.SetBool("Andando", true);
        }
        else
        {
            anim.SetBool("Andando", false);
        }

        // Faces the model toward the pressed direction; the horizontal checks run last, so they
        // win when both axes are held.
        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical) > 0)
        {
            grafico.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical) < 0)
        {
            grafico.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal) > 0)
        {
            grafico.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal) < 0)
        {
            grafico.transform.rotation = Quaternion.Euler(0, -90, 0);
        }

        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, moveSpeed * Time.deltaTime);
        // Input is accepted only near the target, which keeps steps one cell apart; at speed 5, a
        // one-unit step waits about 0.95 / 5 = 0.19 seconds before the next input is read.
        if (Vector3.Distance(transform.position, movePoint.position) <= .05f)
        {
            // Only a raw value of exactly ±1 starts a step, so partial analog deflection does
            // nothing.
            if (Mathf.Abs(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal)) == 1f)
            {
                // Probes the cell next to the target, not the current body position.
                Collider[] busca = Physics.OverlapSphere(movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0), .2f, whatStopsMovement);
                if (busca.Length == 0)
                {
                    busca = Physics.OverlapSphere(movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0), .2f, whatCanYouMove);
                    if (busca.Length == 1)
                    {
                        // The chain check comes first, so nothing moves if a wall or a row of more
                        // than seven blocks is ahead.
                        if (busca[0].gameObject.GetComponent<ObjectManager>().CanYouMove(new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0f, 0f), 0))
                        {
                            // The pushed block takes the player's speed so it keeps pace.
                            busca[0].gameObject.GetComponent<ObjectManager>().moveSpeed = moveSpeed;
                            movePoint.position = movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0);
                            // MoveNext runs before this block's own target advances, so its probes
                            // measure from the block's current cell; origem true marks the block
                            // the player touched directly.
                            busca[0].GetComponent<ObjectManager>().MoveNext(new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0f, 0f), true, 0);
                            // movimento inicial
                            busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position = busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0);
                        }
                    }
                    else
                    {
                        // Holding interact while stepping into an empty cell pulls the block
                        // behind the player one step, into the cell the player is leaving.
                        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].interact) == 1f)
                        {
                            busca = Physics.OverlapSphere(movePoint.position + new Vector3(-Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0), .2f, whatCanYouMove);
                            if (busca.Length == 1)
                            {
                                busca[0].gameObject.GetComponent<ObjectManager>().moveSpeed = moveSpeed;
                                busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position = busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0);
                            }
                        }
                        // The player steps whether or not a block was pulled.
                        movePoint.position = movePoint.position + new Vector3(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].horizontal), 0, 0);
                    }
                }
            }

            // Runs in the same frame after the horizontal step, probing from the possibly moved
            // target, so holding both axes can move the target diagonally.
            if (Mathf.Abs(Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)) == 1f)
            {
                Collider[] busca = Physics.OverlapSphere(movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)), .2f, whatStopsMovement);
                if (busca.Length == 0)
                {
                    busca = Physics.OverlapSphere(movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)), .2f, whatCanYouMove);
                    if (busca.Length == 1)
                    {
                        if (busca[0].gameObject.GetComponent<ObjectManager>().CanYouMove(new Vector3(0f, 0f, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)), 0))
                        {
                            busca[0].gameObject.GetComponent<ObjectManager>().moveSpeed = moveSpeed;
                            movePoint.position = movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical));
                            busca[0].GetComponent<ObjectManager>().MoveNext(new Vector3(0f, 0f, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)), true, 0);
                            busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position = busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical));
                        }
                    }
                    else
                    {
                        // The same pull as the horizontal case, taken from the cell behind along
                        // z.
                        if (Input.GetAxisRaw(InputManager.Instance.players[playerNumber].interact) == 1f)
                        {
                            busca = Physics.OverlapSphere(movePoint.position + new Vector3(0, 0, -Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical)), .2f, whatCanYouMove);
                            if (busca.Length == 1)
                            {
                                busca[0].gameObject.GetComponent<ObjectManager>().moveSpeed = moveSpeed;
                                busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position = busca[0].gameObject.GetComponent<ObjectManager>().movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical));
                            }
                        }
                        movePoint.position = movePoint.position + new Vector3(0, 0, Input.GetAxisRaw(InputManager.Instance.players[playerNumber].vertical));
                    }
                }
            }
        }
    }
}
