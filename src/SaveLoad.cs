using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/* SaveLoad - uses the object SaveData to Save and Load the player's game progress determined by the game loop. This using the Unity PlayerPrefs methods and the .NET serialization methods to convert the objects to a streamlined and organized string for saving to the PlayerPref entry.
 * */ 
public class SaveLoad : MonoBehaviour {

    private Interface gui;
    private Ledger ledger;
    private NearEarthNetwork nen;
    private SpaceNetwork sn;
    private DeepSpaceNetwork dsn;
    private GameLoop loop;
    private UpgradeManager upgrades;
    private Character character;

    // Find the main systems used to build the save data
    public void Awake() {
        GameObject manager = GameObject.Find("_GameManager");
        GameObject interfaceObject = GameObject.Find("_Interface");
        GameObject networks = GameObject.Find("_Networks");
        ledger = (Ledger) manager.GetComponent(typeof(Ledger));
        loop = (GameLoop) manager.GetComponent(typeof(GameLoop));
        upgrades = (UpgradeManager) manager.GetComponent(typeof(UpgradeManager));
        character = (Character) manager.GetComponent(typeof(Character));
        gui = (Interface) interfaceObject.GetComponent(typeof(Interface));
        nen = (NearEarthNetwork) networks.GetComponent(typeof(NearEarthNetwork));
        sn = (SpaceNetwork) networks.GetComponent(typeof(SpaceNetwork));
        dsn = (DeepSpaceNetwork) networks.GetComponent(typeof(DeepSpaceNetwork));
    }

    // Save the player's game progress
    public void Save(String key) {
        SaveData data = new SaveData();
        data.turn = loop.GetTurnNumber();
        data.tier = loop.GetNetworkTier();
        data.credits = ledger.GetHoldings(Currency.Credits);
        data.science = ledger.GetHoldings(Currency.Science);
        data.upgrades = upgrades.Save();
        data.nenNodes = nen.SaveNodes();
        data.clients = nen.SaveClients();
        data.snNodes = sn.SaveNodes();
        data.dsnNodes = dsn.SaveNodes();
        
        // convert the data to string and save the entry to PlayerPrefs
        String save = null;
        MemoryStream stream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        // Save and Load must use the same binder, or a string written here may not deserialize.
        formatter.Binder = new VersionDeserializationBinder();
        formatter.Serialize(stream, data);
        // PlayerPrefs only stores strings, so the binary form is Base64 encoded.
        save = Convert.ToBase64String(stream.ToArray());
        stream.Close();
        PlayerPrefs.SetString(key, save);

        // store the network percentages for the current character
        String charKey = character.GetCharkey();
        character.SetNENPercent(charKey, nen.GetPercent());
        character.SetSNPercent(charKey, sn.GetPercent());
        character.SetDSNPercent(charKey, dsn.GetPercent());
    }

    public bool Load(String key) {
        String load = PlayerPrefs.GetString(key);
        // An empty entry, including one written by Clear, means there is no save.
        if (String.IsNullOrEmpty(load)) {
            return false;
        } else {
            
            // convert the strign entry on PlayerPrefs into the game save data
            SaveData save = new SaveData();
                        
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(load));
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new VersionDeserializationBinder();
            try {
                save = (SaveData) formatter.Deserialize(stream);
                stream.Close();
            } catch (Exception) {
                stream.Close();
                // If deserialization fails, it returns before any game system is touched, so the
                // current state is kept.
                return false;
            }
            // apply the save data to the correct game systems
            loop.SetTurnNumber(save.turn);
            gui.UpdateTurn(save.turn);
            loop.SetNetworkTier(save.tier);
            ledger.SetHoldings(Currency.Credits, save.credits);
            ledger.SetHoldings(Currency.Science, save.science);
            upgrades.Load(save.upgrades);
            nen.LoadNodes(save.nenNodes);
            nen.LoadClients(save.clients);
            sn.LoadNodes(save.snNodes);
            dsn.LoadNodes(save.dsnNodes);
            
            return true;
        }
    }

    public void Clear(String key) {
        // This writes an empty string rather than deleting the key, which Load then treats as no
        // save.
        PlayerPrefs.SetString(key, string.Empty);
    }
}
