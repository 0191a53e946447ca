using UnityEngine;

public static partial class Levels
{
	const float EarthRadius = 50;
	// Relay satellites ride with the turning Earth, outside the client orbits (60 to 89 high).
	const float GeoRadius = 150;
	const float MarsRadius = 25;

	// In NearEarthNetworkNode's NodeID order, so a station's nodeID is its index here.
	static readonly string[] nenStations = {
		"ASF", "MILA", "MGS", "WGS", "SvalSat", "Esrange", "Inuvik", "Santiago", "SouthPoint",
		"Dongara", "Weilheim", "SAC"
	};
	// Latitude and longitude in degrees, one row a station.
	static readonly float[,] nenPlaces = {
		{64.8f, -147.7f}, {28.5f, -80.7f}, {-77.8f, 166.7f}, {37.9f, -75.5f}, {78.2f, 15.4f},
		{67.9f, 21.1f}, {68.4f, -133.5f}, {-33.4f, -70.7f}, {19.0f, -155.7f}, {-29.3f, 114.9f},
		{47.8f, 11.1f}, {-25.9f, 27.7f}
	};

	/// <summary>
	/// The game level: the managers, the interface and its HUD, Earth with its stations and
	/// surroundings, and the missions.
	/// </summary>
	static void BuildSCaN()
	{
		MainCamera(new Vector3(0, 0, -300));
		BuildManagers();
		BuildInterface();

		// Earth turns under its stations; satellites orbit inside Earth Influence, which stays
		// still, so only their own orbits move them.
		GameObject earth = Make("Earth", null, Vector3.zero);
		earth.AddComponent<PlanetRotation>().rotationDegreesPerSecond = 1;
		Make("Earth Influence", null, Vector3.zero);
		GameObject moon = Make("Moon", null, new Vector3(0, 0, 400));
		moon.AddComponent<PlanetRotation>().rotationDegreesPerSecond = 1;
		PlanetOrbit moonOrbit = moon.AddComponent<PlanetOrbit>();
		moonOrbit.orbitTarget = earth.transform;
		moonOrbit.orbitDegreesPerSecond = 2;
		GameObject mars = Make("Mars", null, new Vector3(1500, 0, 0));
		mars.AddComponent<PlanetRotation>().rotationDegreesPerSecond = 1;

		BuildStations(earth.transform);
		BuildMissions(earth.transform, mars.transform);
	}

	/// <summary>
	/// _GameManager, with the game's systems, and _Networks, with the three networks.
	/// </summary>
	static void BuildManagers()
	{
		GameObject gm = Make("_GameManager", null, Vector3.zero);
		gm.AddComponent<Character>();
		gm.AddComponent<Rules>();
		gm.AddComponent<ContractLimits>();
		gm.AddComponent<Ledger>();
		gm.AddComponent<GameLoop>();
		gm.AddComponent<SaveLoad>();

		UpgradeManager um = gm.AddComponent<UpgradeManager>();
		um.rImgDim = Art("rImgDim");
		um.r1Img = Art("r1Img");
		um.r2Img = Art("r2Img");
		um.r3Img = Art("r3Img");
		um.r4Img = Art("r4Img");
		um.oImgDim = Art("oImgDim");
		um.o1Img = Art("o1Img");
		um.o2Img = Art("o2Img");
		um.o3Img = Art("o3Img");
		um.o4Img = Art("o4Img");
		um.pImgDim = Art("pImgDim");
		um.p1Img = Art("p1Img");
		um.p2Img = Art("p2Img");
		um.p3Img = Art("p3Img");
		um.p4Img = Art("p4Img");
		um.iImgDim = Art("iImgDim");
		um.i1Img = Art("i1Img");
		um.i2Img = Art("i2Img");
		um.i3Img = Art("i3Img");
		um.i4Img = Art("i4Img");
		um.inImgDim = Art("inImgDim");
		um.inImg = Art("inImg");

		ClientGenerator generator = gm.AddComponent<ClientGenerator>();
		generator.satellitePrefab = SatellitePrefab();
		generator.frameParts = new GameObject[] { Part("SatelliteFrame") };
		generator.panelParts = new GameObject[] { Part("SatellitePanel") };
		generator.radioParts = new GameObject[] { Part("SatelliteRadio") };

		GameObject networks = Make("_Networks", null, Vector3.zero);
		networks.AddComponent<NearEarthNetwork>();
		networks.AddComponent<SpaceNetwork>();
		networks.AddComponent<DeepSpaceNetwork>();
	}

	/// <summary>
	/// The client satellite ClientGenerator copies: its trail comes on once it is in orbit, and it
	/// spins in place until then.
	/// </summary>
	static GameObject SatellitePrefab()
	{
		GameObject sat = Host.Prefab("Satellite");
		sat.AddComponent<TrailRenderer>().enabled = false;
		sat.AddComponent<Satellite>();
		sat.AddComponent<SatelliteRotation>();
		return sat;
	}

	/// <summary>
	/// A satellite part; ClientGenerator tints its renderer.
	/// </summary>
	static GameObject Part(string name)
	{
		GameObject part = Host.Prefab(name);
		part.AddComponent<MeshRenderer>();
		return part;
	}

	/// <summary>
	/// _Interface with its screens, the offer cameras and views, and the HUD: texts, buttons,
	/// round bar, capacity gauge and the mouse shields.
	/// </summary>
	static void BuildInterface()
	{
		GUISkin skin = Skin("Skins/NetworkKingNew");
		Texture2D antenna = Art("antennaImg");

		GameObject ui = Make("_Interface", null, Vector3.zero);
		// The screens Interface requires, then Interface and what it and the others look up beside it.
		ClientOfferScreen offers = ui.AddComponent<ClientOfferScreen>();
		offers.skin = skin;
		ui.AddComponent<ContractManagementScreen>().skin = skin;
		ui.AddComponent<LogScreen>().skin = skin;
		RepairScreen repairs = ui.AddComponent<RepairScreen>();
		repairs.skin = skin;
		repairs.antennaImg = antenna;
		UpgradeScreen research = ui.AddComponent<UpgradeScreen>();
		research.skin = skin;
		research.prereqArrows = Art("prereqArrows");
		ui.AddComponent<HelpScreen>().skin = skin;
		ui.AddComponent<Selector>();
		Interface gui = ui.AddComponent<Interface>();
		gui.skin = skin;
		StoreScreen store = ui.AddComponent<StoreScreen>();
		store.skin = skin;
		store.antennaImg = antenna;
		ui.AddComponent<EventScreen>();
		Codex codex = ui.AddComponent<Codex>();
		codex.skin = skin;
		codex.antennaImg = antenna;
		ui.AddComponent<Tutorial>();
		ui.AddComponent<TransientNotification>();

		// Each offer's client is placed in front of its camera; the view is the picture the
		// offer shows, and its name is the offer's Accept control name.
		for (int i = 0; i < 3; i++)
		{
			GameObject cam = Make("ClientOfferCamera" + (i + 1), null, new Vector3(1000 + 100 * i, 0, 0));
			cam.AddComponent<Camera>();
			offers.clientCameras[i] = cam;
			RenderTexture view = new RenderTexture(230, 220, 24);
			view.name = "ClientOfferView" + (i + 1);
			offers.clientViews[i] = view;
		}

		gui.creditsCount = HudText("CreditsCount", 0.01f, 0.98f);
		gui.scienceCount = HudText("ScienceCount", 0.01f, 0.95f);
		gui.turnNumber = HudText("TurnNumber", 0.01f, 0.92f);
		gui.capacityMeter = HudText("CapacityMeter", 0.93f, 0.35f);
		gui.selectionInfo = HudText("SelectionInfo", 0.01f, 0.3f);

		int w = Screen.width;
		int h = Screen.height;
		string[] buttons = {
			"ButtonOffers", "ButtonStore", "ButtonContracts", "ButtonLog", "ButtonUpgrades", "ButtonRepairs"
		};
		for (int i = 0; i < buttons.Length; i++)
		{
			GUITexture button = HudTexture(buttons[i], new Rect(w - 70 * (buttons.Length - i), h - 60, 64, 48));
			// The button's picture is the box Clickable fades in on hover and click.
			button.gameObject.AddComponent<Clickable>().textureBox = button;
		}
		HudTexture("RoundTimer", new Rect(w / 2 - 100, h - 20, 200, 8)).gameObject.AddComponent<RoundTimer>();
		// The gauge's height is the capacity use in percent, so it starts empty.
		HudTexture("CapacityBar", new Rect(w - 40, 120, 16, 0)).gameObject.AddComponent<CapacityGauge>();
		// The screens place and show these over their windows.
		HudTexture("MouseShield", new Rect(0, 0, 0, 0)).enabled = false;
		HudTexture("MouseShieldTutorial", new Rect(0, 0, 0, 0)).enabled = false;
	}

	/// <summary>
	/// Headquarters, the twelve NEN stations, the Space Network's two ground terminals and five
	/// relay satellites, and the three Deep Space Network complexes, all turning with Earth.
	/// </summary>
	static void BuildStations(Transform earth)
	{
		GameObject hq = Make("Headquarters", earth, OnEarth(38.9f, -77.0f, EarthRadius));
		hq.AddComponent<HQ>();
		GameObject hqLight = Make("Light", hq.transform, Vector3.zero);
		hqLight.AddComponent<Light>();
		hqLight.AddComponent<LightColor>();

		for (int i = 0; i < nenStations.Length; i++)
			Station(nenStations[i], earth, OnEarth(nenPlaces[i, 0], nenPlaces[i, 1], EarthRadius))
				.AddComponent<NearEarthNetworkNode>().nodeID = i;

		SpaceNode(SpaceNetworkNode.SNNodeID.WhiteSands, earth, OnEarth(32.5f, -106.6f, EarthRadius), false);
		SpaceNode(SpaceNetworkNode.SNNodeID.GRGT, earth, OnEarth(13.6f, 144.9f, EarthRadius), false);
		SpaceNode(SpaceNetworkNode.SNNodeID.TDRS3, earth, OnEarth(0, 65, GeoRadius), true);
		SpaceNode(SpaceNetworkNode.SNNodeID.TDRS4, earth, OnEarth(0, -46, GeoRadius), true);
		SpaceNode(SpaceNetworkNode.SNNodeID.TDRS5, earth, OnEarth(0, -174, GeoRadius), true);
		SpaceNode(SpaceNetworkNode.SNNodeID.TDRS6, earth, OnEarth(0, -171, GeoRadius), true);
		SpaceNode(SpaceNetworkNode.SNNodeID.TDRS10, earth, OnEarth(0, -42, GeoRadius), true);

		DeepSpaceNode(DeepSpaceNetworkNode.DSNNodeID.Goldstone, earth, OnEarth(35.4f, -116.9f, EarthRadius));
		DeepSpaceNode(DeepSpaceNetworkNode.DSNNodeID.Madrid, earth, OnEarth(40.4f, -4.2f, EarthRadius));
		DeepSpaceNode(DeepSpaceNetworkNode.DSNNodeID.Canberra, earth, OnEarth(-35.4f, 149.0f, EarthRadius));
	}

	/// <summary>
	/// A relay satellite links down to the ground terminals; the terminals only receive.
	/// </summary>
	static void SpaceNode(SpaceNetworkNode.SNNodeID id, Transform earth, Vector3 position, bool relay)
	{
		GameObject go = Station(id.ToString(), earth, position);
		if (relay)
			go.AddComponent<Transmitter>().network = CommNetwork.SN_Ground;
		go.AddComponent<SpaceNetworkNode>().snnodeID = id;
	}

	static void DeepSpaceNode(DeepSpaceNetworkNode.DSNNodeID id, Transform earth, Vector3 position)
	{
		Station(id.ToString(), earth, position).AddComponent<DeepSpaceNetworkNode>().dsnnodeID = id;
	}

	/// <summary>
	/// A network node with the children its scripts use once it is bought: the label that then
	/// shows its name, the Receiver the communication links aim at, and a beacon light, blinking in
	/// the character's colour, that comes on with it.
	/// </summary>
	static GameObject Station(string name, Transform earth, Vector3 position)
	{
		GameObject go = Make(name, earth, position);
		Make("Label", go.transform, Vector3.zero).AddComponent<TextMesh>();
		Make("Receiver", go.transform, Vector3.zero).AddComponent<Receiver>();
		GameObject beacon = Make("Beacon", go.transform, Vector3.zero);
		beacon.AddComponent<Light>();
		beacon.AddComponent<Blink>();
		beacon.active = false;
		return go;
	}

	/// <summary>
	/// The six missions, each with the Transmitter of the network it sends through; MRO also
	/// receives, relaying Opportunity's data.
	/// </summary>
	static void BuildMissions(Transform earth, Transform mars)
	{
		AddMission("MissionICESat", CommNetwork.NEN, null, new Vector3(0, 70, 0), earth, Vector3.right);
		AddMission("MissionShuttle", CommNetwork.SN_Space, null, new Vector3(0, 0, -75), earth, Vector3.up);
		AddMission("MissionISS", CommNetwork.SN_Space, null, new Vector3(80, 0, 0), earth, Vector3.up);
		GameObject mro = AddMission("MissionMRO", CommNetwork.DeepSpace, null, mars.position + new Vector3(0, 0, -40), mars, Vector3.up);
		Make("Receiver", mro.transform, Vector3.zero).AddComponent<Receiver>();
		AddMission("MissionOpportunity", CommNetwork.DeepSpaceRelay, mars, new Vector3(0, MarsRadius, 0), null, Vector3.up);
		AddMission("MissionKepler", CommNetwork.DeepSpace, null, new Vector3(-1200, 0, 600), null, Vector3.up);
	}

	/// <summary>
	/// A mission object; one with something to orbit goes round it at four degrees a second.
	/// </summary>
	static GameObject AddMission(string name, CommNetwork network, Transform parent, Vector3 position, Transform orbitTarget, Vector3 orbitAxis)
	{
		GameObject go = Make(name, parent, position);
		go.AddComponent<Transmitter>().network = network;
		go.AddComponent<Mission>();
		if (orbitTarget != null)
		{
			PlanetOrbit orbit = go.AddComponent<PlanetOrbit>();
			orbit.orbitTarget = orbitTarget;
			orbit.orbitAxis = orbitAxis;
			orbit.orbitDegreesPerSecond = 4;
		}
		return go;
	}

	/// <summary>
	/// A point at that latitude and longitude (degrees) and distance from Earth's centre.
	/// </summary>
	static Vector3 OnEarth(float latitude, float longitude, float radius)
	{
		return Quaternion.Euler(-latitude, -longitude, 0) * new Vector3(0, 0, radius);
	}
}
