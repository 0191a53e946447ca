using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

//
// Base Upgrade class.
//
[System.Serializable]
public class Upgrade
{
    public bool active;
    
    public int    costCredits;
    public int    costScience;
    public String description;
    public Action effect;
    public String effectDesc;
        
    public String unlockText;
    public String name;
    public String[] reqs;        // Optional hard requirements.
    public int[] infraReqs;      // [0] = NEN, [1] = SN, [2] = DSN.
    public Tier tier;
    
    // Position in upgrade tree.
    public int treeRow;
    public int treeCol;
    
    // Sprites.
    public Texture2D img;
    public Texture2D imgDim;

    public Upgrade(String name, int costCredits, int costScience, Tier tier, int treeRow, int treeCol)
    {
        this.name        = name;
        this.costCredits = costCredits;
        this.costScience = costScience;
        this.tier = tier;
        
        // Initialize an empty array.
        this.reqs = new String[]{};
        // Tier sets the required Near Earth Network count at four per tier, e.g. tier 2 needs 8
        // NEN nodes and no SN or DSN nodes by default.
        this.infraReqs = new int[] { ((int)this.tier) * 4, 0, 0 };
        
        // Initialize the closure with an effect that does nothing.
        this.effect = () => { };
            
        this.img = null;
        this.treeRow = treeRow;
        this.treeCol = treeCol;
    }

    /// <summary>
    /// Marks the upgrade active before running its effect, so the effect sees the upgrade as
    /// already unlocked.
    /// </summary>
    public virtual void Activate()
    {
        this.active = true;
        this.effect();
    }
}
