/*
 * Models a clickable satellite that circles a target transform and can be selected, shown or
 * removed. BeginOrbit places it at a random point around the object named "Earth Influence", and
 * Update then rotates it each frame. Terminate ends the orbit, plays an effect, hides its meshes
 * and destroys it three seconds later. A Decommission termination also makes it spiral outward
 * first. Selection goes through the shared Selector found on "_Interface", and Select adds a light
 * indicator that fades in. Awake must run first, because every other method uses the transform,
 * trail and selector it caches.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(TrailRenderer))]
public partial class Satellite : MonoBehaviour, Selectable
{
    [Serializable]
    public enum TerminationType
    {
        Complete,
        Decommission
    }

    public Vector3 orbitAxis;

    public float orbitDegreesPerSecond;

    public Color color;

    public float graveyardAdjust;

    public GameObject explosionPrefab;

    public GameObject completionPrefab;

    public GameObject newOrbitPrefab;

    public Transform orbitTarget;

    private Transform _transform;

    private TrailRenderer trailRenderer;

    private Selector selector;

    private GameObject selectionPrefab;

    private GameObject selectionIndicator;

    private bool orbit;

    private bool graveyard;

    private bool terminating;

    public bool selected;

    private Contract contract;

    /// <summary>
    /// These defaults orbit around the x axis at 16 degrees per second. They are replaced when
    /// BeginOrbit runs.
    /// </summary>
    public Satellite()
    {
        orbitAxis = Vector3.right;
        orbitDegreesPerSecond = 16f;
        color = Color.white;
        // While graveyard is set, this factor multiplies the local position every frame. At 60
        // frames per second that is 1.012^60, so the distance roughly doubles each second, and the
        // drift depends on frame rate.
        graveyardAdjust = 1.012f;
    }

    public virtual void Awake()
    {
        // Effect prefabs left unassigned in the inspector are loaded by path from Resources.
        if (!explosionPrefab)
        {
            explosionPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-Sat");
        }

        if (!completionPrefab)
        {
            completionPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-SatComplete");
        }

        if (!newOrbitPrefab)
        {
            newOrbitPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-NewOrbit");
        }

        if (!orbitTarget)
        {
            // Without an assigned target, the scene must contain an object named "Earth".
            orbitTarget = GameObject.Find("Earth").transform;
        }

        _transform = transform;
        trailRenderer = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
        selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
        // OnMouseDown only fires on objects with a collider, so a radius-4 sphere is added when
        // none exists.
        if (!gameObject.GetComponent("SphereCollider"))
        {
            SphereCollider sphereCollider = (SphereCollider)gameObject.AddComponent("SphereCollider");
            sphereCollider.radius = 4f;
        }

        selectionPrefab = (GameObject)Resources.Load("NENNodeSelectionIndicator");
    }

    public virtual void Update()
    {
        if (orbit)
        {
            // The angle is negated and scaled by frame time, so orbitDegreesPerSecond is a rate in
            // degrees per second.
            _transform.RotateAround(orbitTarget.position, orbitAxis, orbitDegreesPerSecond * -1 * Time.deltaTime);
        }

        // The graveyard drift rotates as orbit does and also pushes the satellite outward.
        // Terminate clears orbit first, so the two branches never rotate in the same frame.
        if (graveyard)
        {
            _transform.RotateAround(orbitTarget.position, orbitAxis, orbitDegreesPerSecond * -1 * Time.deltaTime);
            _transform.localPosition = _transform.localPosition * graveyardAdjust;
        }

        if (terminating)
        {
            // Each frame the trail length keeps shrinking toward zero by a fraction of about 3
            // times the frame time.
            trailRenderer.time = Mathf.Lerp(trailRenderer.time, 0f, Time.deltaTime * 3);
        }
    }

    public virtual IEnumerator BeginOrbit()
    {
        // The SatelliteRotation component must be present, and it is turned off once the satellite
        // starts orbiting.
        SatelliteRotation satelliteRotation = (SatelliteRotation)gameObject.GetComponent(typeof(SatelliteRotation));
        satelliteRotation.enabled = false;
        // The integer overload of Random.Range excludes its upper bound, so height is 60 to 89.
        int height = UnityEngine.Random.Range(60, 90);
        Vector3 direction = UnityEngine.Random.onUnitSphere;
        _transform.parent = GameObject.Find("Earth Influence").transform;
        _transform.localPosition = direction * height;
        _transform.localRotation = Quaternion.FromToRotation(Vector3.up, direction);
        // A cross product with the radius direction always gives an axis perpendicular to that
        // direction.
        orbitAxis = Vector3.Cross(direction, UnityEngine.Random.onUnitSphere);
        // This is also integer Random.Range, so the speed is 14, 15, 16 or 17 degrees per second.
        orbitDegreesPerSecond = UnityEngine.Random.Range(14, 18);
        orbit = true;
        // The tint comes from the absolute parts of the unit direction; for example, (0.6, 0,
        // -0.8) gives (0.6, 0, 0.8).
        color = new Color(Mathf.Abs(direction.x), Mathf.Abs(direction.y), Mathf.Abs(direction.z), 1f);
        trailRenderer.renderer.material.SetColor("_TintColor", color);
        yield return new WaitForSeconds(1f);
        // The trail is only turned on one second after the satellite has been placed and has
        // started orbiting.
        trailRenderer.enabled = true;
    }

    public virtual IEnumerator Terminate(TerminationType t)
    {
        orbit = false;
        // This flag starts the trail fade in Update.
        terminating = true;
        if (t == TerminationType.Complete)
        {
            UnityEngine.Object.Instantiate(completionPrefab, _transform.position, Quaternion.identity);
        }
        else if (t == TerminationType.Decommission)
        {
            GameObject boost = (GameObject)UnityEngine.Object.Instantiate(newOrbitPrefab, _transform.position, Quaternion.identity);
            // Parenting the boost effect keeps it attached while the satellite drifts outward.
            boost.transform.parent = _transform;
            boost.transform.localRotation = Quaternion.identity;
            graveyard = true;
            // Only a decommission waits, leaving three seconds of outward drift before the meshes
            // are hidden.
            yield return new WaitForSeconds(3f);
        }

        // All child meshes are hidden now, but the object lives three more seconds, so the trail
        // keeps fading.
        UnityEngine.Component[] renderers = GetComponentsInChildren(typeof(MeshRenderer));
        int i = 0;
        int count = renderers.Length;
        for (; i < count; i++)
        {
            ((MeshRenderer)renderers[i]).enabled = false;
        }

        UnityEngine.Object.Destroy(gameObject, 3f);
        // A selected satellite clears the shared selection as it is removed.
        if (selected)
        {
            selector.Deselect();
        }
    }

    public virtual void Select()
    {
        // This guard stops a second indicator from being created by a repeat select.
        if (!selected)
        {
            selected = true;
            selector.Select(this as Selectable);
            selectionIndicator = (GameObject)UnityEngine.Object.Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
            selectionIndicator.transform.parent = _transform;
            // This starts the indicator's light fade-in.
            StartCoroutine_Auto(AnimateSelection());
        }
    }

    public virtual void Deselect()
    {
        if (selectionIndicator)
        {
            UnityEngine.Object.Destroy(selectionIndicator);
        }

        selected = false;
    }

    public virtual string GetSelectionDisplayText()
    {
        string result;
        // Without a contract, the selection text is an empty string.
        if (contract != null)
        {
            result = contract.Display(true);
        }
        else
        {
            result = string.Empty;
        }

        return result;
    }

    public virtual void OnMouseDown()
    {
        if (!selected)
        {
            Select();
        }
    }

    public virtual void SetContract(Contract c)
    {
        contract = c;
    }

    public virtual IEnumerator AnimateSelection()
    {
        // The intensity rises from 0 to 2 at 2 per second, so the fade takes about one second. The
        // loop checks that the light still exists, so it ends if Deselect destroys the indicator.
        Light light = selectionIndicator.light;
        light.intensity = 0f;
        while (light && light.intensity < 2)
        {
            light.intensity = light.intensity + Time.deltaTime * 2;
            yield return null;
        }
    }
}
