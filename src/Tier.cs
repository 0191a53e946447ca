/*
 * Serializable set of three tiers, ordered Tier1 through Tier3.
 */
using System;

[Serializable]
public enum Tier
{
    Tier1,
    Tier2,
    Tier3,
}
