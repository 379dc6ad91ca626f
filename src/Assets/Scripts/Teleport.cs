/*
 * Moves a block and its target to newLocation unless a pushable object already sits there. For the
 * block the player pushed directly, origem also shifts the target one unit along +x.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public Transform newLocation;
    public LayerMask whatCanYouMove;

    public void TeleportObject(GameObject item, Transform movePoint, bool origem)
    {
        if (Physics.OverlapSphere(newLocation.position, .2f, whatCanYouMove).Length == 0)
        {
            item.transform.position = newLocation.transform.position;
            movePoint.position = newLocation.transform.position;

            if (origem)
            {
                movePoint.position = movePoint.position - new Vector3(-1, 0, 0);
            }
        }
    }
}
