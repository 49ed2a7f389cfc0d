/*
 * While game time is frozen, steps the particle system by unscaled real time each frame so it
 * keeps animating.
 */
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{
    private ParticleSystem _particle;

    void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (_particle == null)
        {
            return;
        }

        if (Mathf.Abs(Time.timeScale) < float.Epsilon)
        {
            // Advances by the real frame time without restarting, and leaves child systems alone.
            _particle.Simulate(Time.unscaledDeltaTime, false, false);
            _particle.Play();
        }
    }
}
