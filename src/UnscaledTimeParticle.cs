/*
 * Keeps a particle system animating while the game is paused by stepping it with unscaled time.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    public  ParticleSystem particleSystem ;
    private void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {

        // Below 0.01 the scaled clock is treated as stopped, so the system and its children are
        // advanced by real frame time without restarting.
        if (Time.timeScale < 0.01f)
        {

            particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
