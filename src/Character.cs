/*
 * Keeps each character profile in PlayerPrefs under keys built from a character key made of the
 * name, a space and the creation timestamp. The bare key holds the creation time, and suffixed
 * keys such as .name, .prof, .color, .last and the network percentages hold each field. .charkey
 * records the selected character, and .charlist lists the keys, each followed by ';'. Blink and
 * CapacityGauge, for example, read the selected key with GetCharkey and pass it to the getters
 * here.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Character : MonoBehaviour
{
    public virtual bool CharkeyExists(string k)
    {
        return PlayerPrefs.HasKey(k);
    }

    public virtual void CreateChar(string charname, int prof, Color color)
    {
        // Names containing ';' or '.' are silently refused, since ';' separates .charlist entries
        // and '.' begins every field suffix.
        if (!charname.Contains(".") && !charname.Contains(";"))
        {
            string timestamp = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
            // Timestamps have minute precision, so a second character with the same name created
            // in the same minute yields an existing key and is skipped.
            string key = RuntimeServices.op_Addition(RuntimeServices.op_Addition(charname, " "), timestamp);
            if (!CharkeyExists(key))
            {
                PlayerPrefs.SetString(key, timestamp);
                // A new character becomes the selected one at once.
                PlayerPrefs.SetString(".charkey", key);
                PlayerPrefs.SetString(RuntimeServices.op_Addition(key, ".name"), charname);
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".prof"), prof);
                PlayerPrefs.SetString(RuntimeServices.op_Addition(key, ".last"), timestamp);
                SetColor(key, color);
                // New characters start with 8 in .nenPercent and 0 in the other progress fields.
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".nenPercent"), 8);
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".snPercent"), 0);
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".dsnPercent"), 0);
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".upgradesPercent"), 0);
                PlayerPrefs.SetInt(RuntimeServices.op_Addition(key, ".victoryCount"), 0);
                var charlist = PlayerPrefs.GetString(".charlist");
                // Entries are appended with a trailing ';', which Charlist and DeleteChar rely on
                // when splitting.
                charlist = RuntimeServices.op_Addition(RuntimeServices.op_Addition(charlist, key), ";");
                PlayerPrefs.SetString(".charlist", charlist);
            }
        }
    }

    public virtual void DeleteChar(string k)
    {
        PlayerPrefs.DeleteKey(k);
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".name"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".prof"));
        // The .save entry, whose name GetSavekey builds, is removed along with the other fields.
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".save"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".last"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".color"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".nenPercent"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".snPercent"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".dsnPercent"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".upgradesPercent"));
        PlayerPrefs.DeleteKey(RuntimeServices.op_Addition(k, ".victoryCount"));
        // Splitting "A;B;" gives A, B and an empty last entry; removing A and rejoining yields
        // "B;", so the trailing ';' survives.
        Array list = new Array(PlayerPrefs.GetString(".charlist").Split(';'));
        list.RemoveAt(System.Array.IndexOf(list.ToBuiltin(typeof (string)), k));
        PlayerPrefs.SetString(".charlist", string.Join(";", (string[]) list.ToBuiltin(typeof (string))));
        // The selection is cleared even when the deleted character was not the selected one.
        LogOut();
    }

    public virtual void LoadChar(string k)
    {
        // An unknown key clears the selection instead of keeping the previous character.
        if (CharkeyExists(k))
            PlayerPrefs.SetString(".charkey", k);
        else
            LogOut();
    }

    public virtual void LogOut()
    {
        PlayerPrefs.SetString(".charkey", string.Empty);
    }

    public virtual string[] Charlist()
    {
        Array list = new Array(PlayerPrefs.GetString(".charlist").Split(';'));
        // Split always returns at least one entry, and the last is the empty text after the final
        // ';'; popping it leaves only real keys, or none when the list is empty.
        if (list.length > 0)
            list.Pop();
        return (string[]) list.ToBuiltin(typeof (string));
    }

    public virtual string GetCreationDate(string k)
    {
        return PlayerPrefs.GetString(k);
    }

    public virtual string GetName(string k)
    {
        return PlayerPrefs.GetString(RuntimeServices.op_Addition(k, ".name"));
    }

    public virtual int GetProf(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".prof"));
    }

    public virtual Color GetColor(string k)
    {
        // Colors are stored as "r;g;b"; a string with fewer than three parts, as for a key with no
        // color saved, throws on indexing and the reddish fallback is returned.
        var parts = PlayerPrefs.GetString(RuntimeServices.op_Addition(k, ".color")).Split(';');
        try
        {
            return new Color(UnityBuiltins.parseFloat(parts[0]), UnityBuiltins.parseFloat(parts[1]),
                UnityBuiltins.parseFloat(parts[2]));
        }
        catch (Exception)
        {
            return new Color(1, 0.2f, 0.2f);
        }
    }

    private void SetColor(string k, Color color)
    {
        // Only r, g and b are written, so GetColor always returns an opaque color.
        PlayerPrefs.SetString(RuntimeServices.op_Addition(k, ".color"),
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((object) color.r, ";"), (object) color.g),
                    ";"), (object) color.b));
    }

    public virtual string GetCharkey()
    {
        return PlayerPrefs.GetString(".charkey");
    }

    public virtual string GetSavekey(string k)
    {
        // Only builds the key name; nothing is read or written here.
        return RuntimeServices.op_Addition(k, ".save");
    }

    public virtual void Touch(string k)
    {
        // Uses the same format as the creation timestamp.
        PlayerPrefs.SetString(RuntimeServices.op_Addition(k, ".last"),
            DateTime.Now.ToString("yyyy/MM/dd HH:mm"));
    }

    public virtual string GetLast(string k)
    {
        return PlayerPrefs.GetString(RuntimeServices.op_Addition(k, ".last"));
    }

    public virtual int GetNENPercent(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".nenPercent"));
    }

    public virtual int GetSNPercent(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".snPercent"));
    }

    public virtual int GetDSNPercent(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".dsnPercent"));
    }

    public virtual int GetUpgradesPercent(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".upgradesPercent"));
    }

    public virtual void SetNENPercent(string k, int percent)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(k, ".nenPercent"), percent);
    }

    public virtual void SetSNPercent(string k, int percent)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(k, ".snPercent"), percent);
    }

    public virtual void SetDSNPercent(string k, int percent)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(k, ".dsnPercent"), percent);
    }

    public virtual void SetUpgradesPercent(string k, int percent)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(k, ".upgradesPercent"), percent);
    }

    public virtual int GetVictoryCount(string k)
    {
        return PlayerPrefs.GetInt(RuntimeServices.op_Addition(k, ".victoryCount"));
    }

    public virtual void SetVictoryCount(string k, int count)
    {
        PlayerPrefs.SetInt(RuntimeServices.op_Addition(k, ".victoryCount"), count);
    }
}
