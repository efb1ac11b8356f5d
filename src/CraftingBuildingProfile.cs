/*
 * Holds a crafting building's queue as two parallel lists plus a list of finished ids. CraftingID
 * and CraftingTime share slot indexes, with slot 0 at the front, and FinishID collects each id
 * that leaves the front. Init pads the queue, SetCrafting fills a slot, MoveToFinish shifts
 * everything forward by one, and ClearFinish empties the finished list. Every change is wrapped in
 * PlayerManager's PerformHashCheck with true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[System.Serializable]
public class CraftingBuildingProfile : BuildingProfile
{
    /// <summary>
    /// CraftingID and CraftingTime are read at the same index, so both must keep equal length; a
    /// CraftingID of 0 marks an empty slot.
    /// </summary>
    [SerializeField]
    protected List<int> CraftingID = new List<int>();
    [SerializeField]
    protected List<int> CraftingTime = new List<int>();
    [SerializeField]
    protected List<int> FinishID = new List<int>();

    public CraftingBuildingProfile() {}

    /// <summary>
    /// AsReadOnly wraps the live list, so callers see later changes but cannot edit the queue
    /// directly.
    /// </summary>
    public ReadOnlyCollection<int> BuildingCraftingID {
        get { return CraftingID.AsReadOnly(); }
    }
    
    public ReadOnlyCollection<int> BuildingCraftingTime {
        get { return CraftingTime.AsReadOnly(); }
    }
    
    public ReadOnlyCollection<int> BuildingFinishID {
        get { return FinishID.AsReadOnly(); }
    }

    /// <summary>
    /// Call this before SetCrafting or MoveToFinish, which index into the lists and would throw on
    /// shorter ones; lists already holding three or more slots are left as they are.
    /// </summary>
    public void Init() {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                while(CraftingID.Count < 3) {
                    CraftingID.Add(0);
                }
                
                while(CraftingTime.Count < 3) {
                    CraftingTime.Add(0);
                }
            }, 
        true);
    }

    /// <summary>
    /// index must be below the list length (0 to 2 after Init); id and time land in the same slot.
    /// </summary>
    public void SetCrafting(int index, int id, int time) {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                CraftingID[index] = id;           
                CraftingTime[index] = time;
            }, 
        true);
    }

    /// <summary>
    /// Example: IDs [5,7,0] become [7,0,0] and 5 is appended to FinishID; since 7 &gt; 0, slot 0's
    /// time becomes the earlier of CurrentTime and completeTime (completeTime 100, CurrentTime 120
    /// gives 100) and true is returned. ret is only set if the delegate runs before
    /// PerformHashCheck returns.
    /// </summary>
    public bool MoveToFinish(int completeTime) {
        bool ret = false;

        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                FinishID.Add(CraftingID[0]);       

                CraftingID.RemoveAt(0);           
                CraftingID.Add(0);      
                
                CraftingTime.RemoveAt(0);        
                CraftingTime.Add(0);   
                
                if(CraftingID[0] > 0) {
                    if(BanditsSingleton<GameManager>.Instance.CurrentTime < completeTime) {
                        CraftingTime[0] = BanditsSingleton<GameManager>.Instance.CurrentTime;          
                    }
                    else {
                        CraftingTime[0] = completeTime;            
                    }
                    
                    ret = true;
                }
                else {
                    ret = false;
                }          
            }, 
        true);

        return ret;
    }

    public void ClearFinish() {
        BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
            delegate()  
            {
                FinishID.Clear();                
            }, 
        true);
    }
}
