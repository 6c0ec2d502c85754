using UnityEngine;

// War FX demo: spawns copies of the chosen effect prefab (WFX_Demo_Wall places them on a click).
public class WFX_Demo : MonoBehaviour
{
    public GameObject[] ParticleExamples;
    public int exampleIndex = 0;

    // A new active copy of the current effect; the caller places it.
    public GameObject spawnParticle()
    {
        GameObject particles = (GameObject)Instantiate(ParticleExamples[exampleIndex]);
        particles.SetActive(true);
        return particles;
    }
}
