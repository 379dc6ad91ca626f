/*
 * Holds each player's input axis names in a scene-wide singleton, which PlayerManager reads by a
 * zero-based player index.
 */
using UnityEngine;

[System.Serializable]
public struct Controls
{
    [SerializeField] public string horizontal;
    [SerializeField] public string vertical; 
    [SerializeField] public string interact;
}

public class InputManager : MonoBehaviour
{
    public Controls[] players = new Controls[0];

    private static InputManager _instance;
    [HideInInspector] public static InputManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // A second instance destroys its whole GameObject, so the first stays registered.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
    }
}
