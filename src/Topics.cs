/*
 * Serializable list of fourteen topics, from Intro through Missions.
 */
using System;

[Serializable]
public enum Topics
{
    Intro,
    Start,
    Offers,
    Capacity,
    Management,
    Income,
    Log,
    Disaster,
    Store,
    Research,
    NenNetworks,
    SnNetworks,
    DsnNetworks,
    Missions,
}
