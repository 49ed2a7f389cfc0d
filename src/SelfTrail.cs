using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
public class SelfTrail : MonoBehaviour {
    public enum TRAIL_TYPE
    {
        ALWAYS_UP,
        ALWAYS_RIGHT,
        LOCAL_UP,
    }
    public float width = 2;
    public float endWidth;
    public float length = 10f;
    public float time = 2;

    public TRAIL_TYPE trailType = TRAIL_TYPE.ALWAYS_RIGHT;
    public float minDistance = 0.1f;
    public float timeTransitionSpeed = 1;
    public Color startColor = Color.white;
    public Color endColor = new Color(1, 1, 1, 0);
    public float desiredTime = 2f;

    private List<TrailSection> sections = new List<TrailSection>();
    private Vector3 position;
    private float now;

    private TrailSection currentSection;

    private Matrix4x4 localSpaceTransform;

    private Mesh mesh;
    private Vector3[] vertices;
    private Color[] colors;
    private Vector2[] uv;

    private MeshRenderer meshRenderer;
    private Material trailMaterial;
    private float realWidth;

    public void StartTrail(float timeToTweenTo, float fadeInTime)
    {
        desiredTime = timeToTweenTo;

        // Speed is chosen so time reaches desiredTime in fadeInTime seconds: going from 0 to 2
        // over 0.5 s gives 4 per second.
        if (time != desiredTime)
        {
            timeTransitionSpeed = Mathf.Abs(desiredTime - time) / fadeInTime;
        }

        // A positive time keeps UpdateTrail from discarding every section at once.
        if (time <= 0)
        {
            time = 0.01f;
        }
    }

    public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
    {
        time = trailTime;
        desiredTime = timeToTweenTo;
        timeTransitionSpeed = tweenSpeed;

        // ClearTrail also sets desiredTime to 0, so timeToTweenTo is dropped in this case.
        if (time <= 0)
        {
            ClearTrail();
        }
    }

    public void FadeOut(float fadeTime)
    {
        desiredTime = 0;
        // At zero or below, the previous speed is kept. Otherwise time 2 over 0.5 s drops by 4 per
        // second.
        if (time > 0)
        {
            timeTransitionSpeed = time / fadeTime;
        }
    }

    public void SetTrailColor(Color color)
    {
        // Tints this renderer's own material instance, on top of the per-vertex colors.
        trailMaterial.SetColor("_TintColor", color);
    }

    public void Itterate(float itterateTime, Vector3 pos)
    {
        position = pos;
        now = itterateTime;

        // A new section is added only after moving more than minDistance from the newest one.
        // Comparing squared lengths avoids a square root.
        if (sections.Count == 0 || (sections[0].point - position).sqrMagnitude > minDistance * minDistance)
        {
            var section = new TrailSection();
            section.point = position;

            if (trailType == TRAIL_TYPE.ALWAYS_RIGHT)
            {
                section.upDir = Vector3.right;
            }
            else if (trailType == TRAIL_TYPE.ALWAYS_UP)
            {
                section.upDir = Vector3.up;
            }
            else
            {
                section.upDir = transform.TransformDirection(Vector3.up);
            }

            section.time = now;

            sections.Insert(0, section);
        }
    }

    public void UpdateTrail(float currentTime, float deltaTime)
    {
        // clear the mesh and rebuild it every frame
        mesh.Clear();

        // remove any sections that are beyond the life span we want
        while (sections.Count > 0 && currentTime > sections[sections.Count - 1].time + time)
        {
            // Oldest sections sit at the end, so trimming from there stops at the first one still
            // alive.
            sections.RemoveAt(sections.Count - 1);
        }

        // if we don't have at least two sections then there is no trail to make yet.
        // a trail has a width so we need at least two to start rendering
        if (sections.Count < 2)
        {
            return;
        }

        // this is fairly messy but will give us our nice tapered effect
        vertices = new Vector3[sections.Count * 2];
        colors = new Color[sections.Count * 2];
        uv = new Vector2[sections.Count * 2];

        // store world to local matrix as an optimization
        localSpaceTransform = transform.worldToLocalMatrix;

        // the u for the current vertices will just be based on the index along the sections list
        for (int i = 0; i < sections.Count; i++)
        {
            currentSection = sections[i];

            // age is the life of the current TrailSection in normalized time from 0 ,which is freshest
            // to 1 which is the end of its life
            float age = 0;

            // The first pair is always age 0 and the last always 1, so the ribbon spans the full
            // width and color range whatever the timestamps.
            if (i != 0)
            {
                if (i == sections.Count - 1)
                {
                    age = 1f;
                }
                else
                {
                    // With time 2, a section 0.5 s old gets age 0.25.
                    age = Mathf.Clamp01((currentTime - currentSection.time) / time);
                }
            }

            // avoids lots of typing; 2*i & 2*i+1 are the vertices that we are on right now
            var upDir = currentSection.upDir;

            // interpolate the width by time (age) so it will taper off towards the end of its life
            realWidth = Mathf.Lerp(width, endWidth, age) / 2;

            // trail is like a ribbon with the center being the actual coordinate of the trail section
            vertices[i * 2] = localSpaceTransform.MultiplyPoint(currentSection.point - upDir * realWidth);
            vertices[i * 2 + 1] = localSpaceTransform.MultiplyPoint(currentSection.point + upDir * realWidth);

            // all width points have the same uv.x. this could, however, be altered to have textures flow along the trails
            uv[i * 2] = new Vector2(age, 0);
            uv[i * 2 + 1] = new Vector2(age, 1);

            // colors are interpolated between the start and end color by each section's age
            var color = Color.Lerp(startColor, endColor, age);

            // we have two verts that need to be set to the same color
            colors[i * 2] = color;
            colors[i * 2 + 1] = color;
        }

        // Two triangles per gap between neighbouring sections: 5 sections give 8 triangles, 24
        // indices.
        var triangles = new int[(sections.Count - 1) * 2 * 3];

        // now we need to go through our verts and construct triangles for both sides of the trail
        // - order does matter here to flip them inward and not just outward
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            // first set are triangles a, b, c
            triangles[i * 6 + 0] = (i * 2 + 0);
            triangles[i * 6 + 1] = (i * 2 + 1);
            triangles[i * 6 + 2] = (i * 2 + 2);

            // second set are triangles d, e, f
            triangles[i * 6 + 3] = (i * 2 + 2);
            triangles[i * 6 + 4] = (i * 2 + 1);
            triangles[i * 6 + 5] = (i * 2 + 3);
        }

        // last thing is to assign all of the info to the mesh itself
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uv;
        mesh.triangles = triangles;

        // just deals with intentionally prolonging/ending trails by moving the time towards the desired time
        if (time > desiredTime)
        {
            // Clamped to desiredTime so the tween never overshoots.
            time -= deltaTime * timeTransitionSpeed;

            if (time <= desiredTime)
            {
                time = desiredTime;
            }
        }

        else if (time < desiredTime)
        {
            time += deltaTime * timeTransitionSpeed;

            if (time >= desiredTime)
            {
                time = desiredTime;
            }
        }
    }

    public void ClearTrail()
    {
        desiredTime = 0;
        time = 0;

        // Before Awake there is no mesh, so only the times are reset.
        if (mesh != null)
        {
            mesh.Clear();
            sections.Clear();
        }
    }
    void Awake()
    {
        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        mesh = filter.mesh;

        if (mesh == null)
            mesh = new Mesh();

        meshRenderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
        trailMaterial = meshRenderer.material;

        // Only a starting value. UpdateTrail recomputes it for every section.
        realWidth = width / 2;
    }

    void Update()
    {
        // Samples ten evenly spaced points between last frame's position and time and the current
        // ones. A fast move then adds sections along the path instead of leaving one long gap.
        // Each point still goes through the minDistance check.
        for (int i = 1; i <= 10; i++)
        {
            Itterate(Mathf.Lerp(preTime, Time.time, (float)i/10), Vector3.Lerp(prePos, transform.position, (float)i/10));
        }
        UpdateTrail(Time.time, Time.deltaTime);
        preTime = Time.time;
        prePos = transform.position;
    }

    void OnEnable()
    {
        // Resets the previous sample so the first frame after enabling doesn't interpolate from
        // where the object was when it was disabled.
        preTime = Time.time;
        prePos = transform.position;
    }

    private float preTime;
    private Vector3 prePos;

}
