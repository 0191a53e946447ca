using System;
using System.Collections;
using System.Runtime.Serialization;
using UnityEngine;

/* SaveData holds all the data that needs to be saved for your game's progress to be loaded correctly compared with
 * the turn based game loop.  
 * */ 
[Serializable()]
public class SaveData : ISerializable {
    /// <summary>
    /// A new SaveData is a fresh game: turn 1, Tier1, zero credits and science, and empty
    /// collections.
    /// </summary>
    public int turn;
    public Tier tier;
    public int credits;
    public int science;
    public String[] upgrades; // these hold the totals used to build the networks as an alternative to using serialized UpgradeBuilders wich currently produce issues with Serialization
    public Hashtable nenNodes;
    public Hashtable clients;
    public String[] snNodes;
    public String[] dsnNodes;

    // constructor for the object
    public SaveData() {
        turn = 1;
        tier = Tier.Tier1;
        upgrades = new String[0];
        nenNodes = new Hashtable();
        clients = new Hashtable();
        snNodes = new String[0];
        dsnNodes = new String[0];
    }

    // deserialize an object from a file stream
    public SaveData(SerializationInfo info, StreamingContext ctxt) : this() {
        turn = (int) info.GetValue("turn", typeof(int));
        tier = (Tier) info.GetValue("tier", tier.GetType());
        credits = (int) info.GetValue("credits", typeof(int));
        science = (int) info.GetValue("science", typeof(int));
        upgrades = (String[]) info.GetValue("upgrades", upgrades.GetType());
        nenNodes = (Hashtable) info.GetValue("nenNodes", nenNodes.GetType());
        clients = (Hashtable) info.GetValue("clients", clients.GetType());
        snNodes = (String[]) info.GetValue("snNodes", snNodes.GetType());
        dsnNodes = (String[]) info.GetValue("dsnNodes", dsnNodes.GetType());
    }

    // serialize the current object so it can be exported via a file stream
    public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
        // Each key here must match the key read in the deserialization constructor. A renamed or
        // missing key makes the saved string fail to load.
        info.AddValue("turn", turn);
        info.AddValue("tier", tier);
        info.AddValue("credits", credits);
        info.AddValue("science", science);
        info.AddValue("upgrades", upgrades);
        info.AddValue("nenNodes", nenNodes);
        info.AddValue("clients", clients);
        info.AddValue("snNodes", snNodes);
        info.AddValue("dsnNodes", dsnNodes);
    }
}
