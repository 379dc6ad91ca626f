/*
 * Asset describing an item; Pessoa matches deliveries by id alone.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "ScriptableObjects/ItemScriptable", order = 1)]
public class ItemScriptable : ScriptableObject
{
    public int id;
    public string nome; 
    public Sprite icone;
}
