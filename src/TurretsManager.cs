/*
 * Coordinates a base's turret slots. It reskins them for the current age, opens the slot options,
 * and each frame casts two rays toward the enemy side to find targets for the turrets. Update
 * scans slots and falls back to AISlots only when slots is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurretsManager : MonoBehaviour {
    public static TurretsManager Instance;
    public UIBuyTurret uibuy;
    public UIBuyWeapon uibuyWeapon;
    public UIWeapon uiSell;
    public Sprite[] sprs;
    public Sprite[] shopSprs;
    public BaseManager bm;
    public TurretSlot[] slots;
    public AITurret[] AISlots;
    Health enemyHealth,bossHealth;
    int scanIndex=0;
    void Awake () {
        Instance=this;
    }
    public void updateSkin(){
        if(bm.AI==true){
            foreach(var slot in AISlots)
                slot.GetComponent<Image>().sprite = sprs[bm.currentAge];
        } else {
            foreach(var slot in slots)
                slot.GetComponent<Image>().sprite = sprs[bm.currentAge];
        }
    }
    /// <summary>
    /// Opens the options on the first slot that is not both bought and built, or on the first slot
    /// when every slot is full.
    /// </summary>
    public void ShowOptions() {
        for(int i=0;i<slots.Length;i++) {
            if(!slots[i].bought ||!slots[i].built ){
                ShowOptions(slots[i]);
                return;
            }
        }
        ShowOptions(slots[0]);
        return;
    }
    public void ShowOptions(TurretSlot ts) {
        for(int i=0;i<slots.Length;i++) {
            slots[i].OpenOptions(ts);
            // The loop stops after the first unbought slot, so only one purchasable slot appears
            // beyond the bought ones.
            if(!slots[i].bought){
                break;
            }
        }
    }

    
    public void Close() {
        foreach(var slot in slots){
            slot.cross.gameObject.SetActive(false);
            slot.myBtn.transform.parent.gameObject.SetActive(false);
        }
    }
    void Update () {
        // The upper ray at height 0.1 finds ordinary enemies and the lower ray at -1.5 finds the
        // boss. Each reaches up to 10 units ahead along bm.direction on enemyMask. A hit collider
        // needs an attached Rigidbody that carries Health.
        RaycastHit2D firstEnemy = Physics2D.Raycast(new Vector2(transform.position.x,0.1f),Vector2.right*bm.direction,10f,bm.enemyMask);
        RaycastHit2D boss = Physics2D.Raycast(new Vector2(transform.position.x,-1.5f),Vector2.right*bm.direction,10f,bm.enemyMask);
        if(firstEnemy.collider){
            // enemyHealth and bossHealth keep their last values when the ray hits nothing, so a
            // turret may still be handed the previous target.
            enemyHealth=firstEnemy.collider.attachedRigidbody.GetComponent<Health>();
        } 
        if(boss.collider) {
            bossHealth =boss.collider.attachedRigidbody.GetComponent<Health>();
        }
        // Only one slot is scanned per frame, round robin, so with three slots each turret is
        // updated every third frame.
        if(slots.Length>0){
            if(slots[scanIndex].currentTurret!=null){
                slots[scanIndex].currentTurret.ScanEnemy(enemyHealth,bossHealth);
            }
            scanIndex++;
            if(scanIndex>=slots.Length){    
                scanIndex=0;
            }
            if(enemyHealth || bossHealth)
                return;
        } else if(AISlots.Length>0){
            if(AISlots[scanIndex].currentTurret!=null){
                AISlots[scanIndex].currentTurret.ScanEnemy(enemyHealth,bossHealth);
            }
            scanIndex++;
            if(scanIndex>=AISlots.Length){    
                scanIndex=0;
            }
            if(enemyHealth || bossHealth)
                return;
        }
    }
}
