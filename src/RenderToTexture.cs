/*
 * Saves the image held in a RenderTexture as a PNG under the app's persistent data folder and
 * later applies that PNG to a renderer's material. WriteTexture stores the current contents of rt,
 * and LoadTexture reads the saved file back as the material's main texture. Awake runs LoadTexture
 * automatically except in the Home, CreacionPersonaje and GameInit scenes.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RenderToTexture : MonoBehaviour
{
    public Renderer fontMaterial;
    public RenderTexture rt;
    private const string filePath = "/RenderTexture/GKName.png";

    private void Awake()
    {
        if (SceneManager.GetActiveScene().name != "Home")
            if (SceneManager.GetActiveScene().name != "CreacionPersonaje")
                if (SceneManager.GetActiveScene().name != "GameInit")
                    LoadTexture();
    }

    /// <summary>
    /// Copies the RenderTexture's pixels into a PNG under persistentDataPath, then destroys the copy.
    /// RenderTexture.active is left pointing at rt.
    /// </summary>
    public void WriteTexture()
    {
        Debug.Log("Writing texture...");
        Texture2D tex2D = new Texture2D(rt.width, rt.height);
        RenderTexture.active = rt;
        tex2D.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex2D.Apply();
        Directory.CreateDirectory(Path.GetDirectoryName(Application.persistentDataPath + filePath));
        FileStream fs = File.Open(Application.persistentDataPath + filePath, FileMode.OpenOrCreate);
        fs.Close();
        File.WriteAllBytes(Application.persistentDataPath + filePath, tex2D.EncodeToPNG());
        Destroy(tex2D);
    }

    public void LoadTexture()
    {
        // LoadImage replaces the 250 by 250 starting size with the PNG's own size. When no file
        // exists, the material is left unchanged.
        Texture2D tex2D = new Texture2D(250, 250);
        if (File.Exists(Application.persistentDataPath + filePath))
        {
            byte[] textureBytes = File.ReadAllBytes(Application.persistentDataPath + filePath);
            tex2D.LoadImage(textureBytes);
            fontMaterial.material.SetTexture("_MainTex", tex2D);
        }
    }
}
