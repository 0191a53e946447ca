/*
 * Builds satellite GameObjects from satellitePrefab. Generate gives a new satellite a random
 * acronym-style name, randomly chosen and tinted frame, panel and radio models, and a Contract
 * initialized for the tier whose description begins with that name. Restore rebuilds one from an
 * array of seven integers, setting the Contract fields directly and choosing parts afresh, without
 * naming or describing it. The word pools and generator lists are filled in the constructor and
 * only read afterwards.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[Serializable]
public class ClientGenerator : MonoBehaviour
{
    /// <summary>
    /// Part models to choose from; each satellite gets one of each kind.
    /// </summary>
    public GameObject satellitePrefab;
    public GameObject[] frameParts;
    public GameObject[] panelParts;
    public GameObject[] radioParts;
    private string[] verbs;
    private string[] nouns;
    private string[] modifiers;
    private Array descriptionGenerators;
    private string[] sequences;
    private Array nameGenerators;

    public ClientGenerator()
    {
        verbs = new[]
        {
            "studies", "observes", "remotely senses", "monitors", "investigates", "images", "measures",
            "acquires data about", "examines", "explores", "surveys", "inspects"
        };
        nouns = new[]
        {
            "polar mesospheric clouds", "weather", "climate", "space", "near-surface wind speed and direction",
            "environmental change", "local interstellar matter", "solar material",
            "the transport of magnetospheric charged particles", "atmospheric processes",
            "global environmental changes", "the physics of the atmosphere",
            "the microphysics of space plasma", "the solar corona", "the solar transition region",
            "changes in temperature", "radiation", "magnetic fields", "topography", "elevation", "cloud coverage",
            "surface temperature", "the cosmos"
        };
        modifiers = new[]
        {
            "at the edge of space", "from a polar orbit", "over the oceans", "at high angular resolution",
            "at high temporal resolution", "affordably", "in low-Earth orbit", "with high-precision instruments",
            "with new technology", "with high precision", "with lasers",
            "from the air", "from an elliptical orbit", "at regular intervals", "in fine-grained detail",
            "using recycled components",
            "using free and open-source software", "with battery-powered instruments"
        };
        // Delegates are kept in a UnityScript Array, so each pick is coerced back to Func<string>
        // before it is called.
        descriptionGenerators = new Array(new Func<string>[] {DescribeNone, DescribeWithModifier});
        sequences = new[]
        {
            "AR", "AX", "ACE", "ARS", "AST", "AOS", "AMP", "MAC", "MAP", "ER",
            "EX", "EEC", "ERS", "EST", "EOS", "EMP", "MEC", "MEP", "IR", "IX", "IRC",
            "IRP", "IST", "IOS", "IMP", "MIC", "MIP", "OR", "OX", "OAK", "ORB", "OST",
            "OAR", "OMP", "MOC", "MOP", "UR", "UX", "EUK", "URB", "UST", "OUR", "UMP",
            "MUC", "MUP", "IN", "ON", "ATE", "BLE", "ENT", "ION", "TER", "AND", "ANT",
            "AN", "IT", "CON", "ING", "OUS", "TIO", "ASK", "ASE", "ISK", "LIN", "ONTO",
            "ATER", "ABLE", "MENT", "LION", "TERA", "LAND", "OMPE"
        };
        // Four name formats: Generate1 to Generate4 turn the acronym KORB into KORB-42, KORBSat,
        // KORB-SAT or KORB-Sat-42.
        nameGenerators = new Array(new Func<string>[] {Generate1, Generate2, Generate3, Generate4});
    }

    public virtual GameObject Generate(Tier tier)
    {
        GameObject satellite = (GameObject) Instantiate(satellitePrefab);
        // Naming must come before AssignContract, since the description starts with
        // satellite.name.
        AssignName(satellite);
        AssignParts(satellite);
        AssignContract(satellite, tier);
        return satellite;
    }

    public virtual GameObject Restore(int[] details)
    {
        GameObject satellite = (GameObject) Instantiate(satellitePrefab);
        // Layout of details: credits, science, duration, bonus amount, bonus currency as its enum
        // number, capacity required, turns flown; at least seven entries are needed.
        var contract =
            (Contract) satellite.AddComponent(typeof (Contract));
        contract.creditsPerTurn = details[0];
        contract.sciencePerTurn = details[1];
        contract.contractDuration = details[2];
        contract.bonusAmount = details[3];
        contract.bonusCurrency = (Currency) details[4];
        contract.capacityRequired = details[5];
        contract.turnsFlown = details[6];
        // Parts are picked at random again, so a restored satellite's looks are not carried over.
        AssignParts(satellite);
        return satellite;
    }

    public virtual string Pick(string[] choices)
    {
        // The integer overload of Random.Range excludes its upper bound, so every index from 0 to
        // Length - 1 can come up.
        return choices[Random.Range(0, choices.Length)];
    }

    public virtual string Acronym()
    {
        string[] letters =
        {
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V",
            "W", "X", "Y", "Z"
        };
        // One letter joins a sequence on either side with equal odds: K and ORB give KORB or ORBK.
        string acronym = letters[Random.Range(0, letters.Length)];
        switch (Random.Range(0, 2))
        {
            case 0:
                acronym = acronym + Pick(sequences);
                break;
            case 1:
                acronym = Pick(sequences) + acronym;
                break;
        }
        return acronym;
    }

    public virtual string DigitString()
    {
        // Gives 0 to 99, without zero padding.
        return Random.Range(0, 100).ToString();
    }

    public virtual void AssignName(GameObject satellite)
    {
        // Each call picks one of the four name formats with equal odds.
        var generateName = (Func<string>) RuntimeServices.Coerce(
            nameGenerators[Random.Range(0, nameGenerators.length)], typeof (Func<string>));
        satellite.name = generateName();
    }

    public virtual void AssignParts(GameObject satellite)
    {
        int frameIndex = Random.Range(0, frameParts.Length);
        int panelIndex = Random.Range(0, panelParts.Length);
        int radioIndex = Random.Range(0, radioParts.Length);
        GameObject frame = frameParts[frameIndex];
        GameObject panel = panelParts[panelIndex];
        GameObject radio = radioParts[radioIndex];
        // Unity's object test treats a missing or destroyed prefab slot as false, so the
        // Detonator-Sat prefab from Resources is used in its place.
        frame = (frame
            ? frame
            : (GameObject) Resources.Load("ExplosionPrefabs/Detonator-Sat"));
        panel = (panel
            ? panel
            : (GameObject) Resources.Load("ExplosionPrefabs/Detonator-Sat"));
        radio = (radio
            ? radio
            : (GameObject) Resources.Load("ExplosionPrefabs/Detonator-Sat"));
        Transform parent = satellite.transform;
        // All three parts spawn at the satellite's position with no rotation and become its
        // children, so they move with it.
        GameObject frameObject = (GameObject) Instantiate(frame, parent.position, Quaternion.identity);
        GameObject panelObject =
            (GameObject) Instantiate(panel, parent.position, Quaternion.identity);
        GameObject radioObject =
            (GameObject) Instantiate(radio, parent.position, Quaternion.identity);
        frameObject.transform.parent = parent;
        panelObject.transform.parent = parent;
        radioObject.transform.parent = parent;
        // Frame and radio each get one random opaque tint across all their materials, while the
        // panel keeps its own colors; reading Renderer.materials gives per-renderer copies, so
        // other satellites built from the same prefabs are unaffected.
        Vector3 tint = new Vector3(Random.value, Random.value, Random.value);
        Component[] renderers = frameObject.GetComponentsInChildren(typeof (Renderer));
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = ((Renderer) renderers[i]).materials;
            for (int j = 0; j < materials.Length; j++)
                materials[j].SetColor("_Color", new Color(tint.x, tint.y, tint.z, 1));
        }
        tint = new Vector3(Random.value, Random.value, Random.value);
        renderers = radioObject.GetComponentsInChildren(typeof (Renderer));
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = ((Renderer) renderers[i]).materials;
            for (int j = 0; j < materials.Length; j++)
                materials[j].SetColor("_Color", new Color(tint.x, tint.y, tint.z, 1));
        }
    }

    /// <summary>
    /// Adds a fresh Contract, initializes it for the tier, then sets its description, which
    /// GenerateDescription composes from the already assigned name.
    /// </summary>
    public virtual void AssignContract(GameObject satellite, Tier tier)
    {
        var contract =
            (Contract) satellite.AddComponent(typeof (Contract));
        contract.Initialize(tier);
        contract.description = GenerateDescription(satellite);
    }

    public virtual string GenerateDescription(GameObject satellite)
    {
        var describe = (Func<string>) RuntimeServices.Coerce(
            descriptionGenerators[Random.Range(0, descriptionGenerators.length)], typeof (Func<string>));
        // Example: the name KORB-42 with DescribeWithModifier gives "KORB-42 monitors weather from
        // a polar orbit."
        return RuntimeServices.op_Addition(RuntimeServices.op_Addition(satellite.name, " "), describe());
    }

    private string Generate1()
    {
        return Acronym() + "-" + DigitString();
    }

    private string Generate2()
    {
        return Acronym() + "Sat";
    }

    private string Generate3()
    {
        return Acronym() + "-SAT";
    }

    private string Generate4()
    {
        return Acronym() + "-Sat-" + DigitString();
    }

    private string DescribeNone()
    {
        // Example result: "images radiation." with no modifier.
        return string.Format("{0} {1}.", Pick(verbs), Pick(nouns));
    }

    private string DescribeWithModifier()
    {
        // Example result: "surveys topography with lasers."
        return string.Format("{0} {1} {2}.", Pick(verbs), Pick(nouns), Pick(modifiers));
    }
}
