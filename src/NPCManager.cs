using System.Collections.Generic;
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public List<NPCAI> m_KnockedOutNPCs;

    public List<ItemPlaced> m_itemPlaced;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddMeToList(NPCAI tobeAdded)
    {
      m_KnockedOutNPCs.Add(tobeAdded);
    }

    public void RemoveMeFromList(NPCAI tobeRemoved)
    {
        m_KnockedOutNPCs.Remove(tobeRemoved);
    }

    public void ItemPlaced(ItemPlaced item)
    {
        m_itemPlaced.Add(item);

    }

    public void ItemPickedUpNPC()
    {
    }
}
