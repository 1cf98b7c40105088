using UnityEngine;

public class PublicoAnimation : MonoBehaviour
{

    public Material publico;
    public Texture[] texturasPublico;
    /// <summary>
    /// Seconds between crowd frames; a frame changes only once this much time has strictly passed.
    /// </summary>
    public float timeToChange;//Tiempo entre frame y frame del publico
    private float lastChangeTime;
    private int texturaIndex;
    public bool enabled = true;
    // Use this for initialization
    void Start()
    {
        lastChangeTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (enabled)
        {
            if (Time.time - lastChangeTime > timeToChange)
            {
                texturaIndex++;

                // Wraps back to the first texture after the last, so the crowd loops.
                if (texturaIndex > texturasPublico.Length - 1)
                    texturaIndex = 0;
                publico.mainTexture = texturasPublico[texturaIndex];
                lastChangeTime = Time.time;
            }
        }    
    }

}
