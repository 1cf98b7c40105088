/*
 * Shows a cross-promotion panel: it waits for the PlayFab cross-promotion manager to finish
 * fetching, then shows the promoted image, loaded from a PNG cached under `persistentDataPath`
 * when the stored id matches or downloaded and cached otherwise. The PlayerPrefs key
 * "LastCrossPromo" ties the cached file to the current promo id.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionPanel : MonoBehaviour
{
    public Image img;
    public GameObject crossPromoPanel;
    private const string filePath = "/CrossPromotions/";
    private string currentId;
    private void Start()
    {
        // Fetches only when the manager exists and its state is FETCHING or FETCHED.
        if (PlayFabCrossPromotionManager.Instance != null &&
            PlayFabCrossPromotionManager.Instance.GetCurrentCrossPromoState() <= CROSSPROMOSTATE.FETCHED)
        {
            StartCoroutine(FetchCrossPromo());
        }
    }

    /// <summary>
    /// Opens the store page for the promoted game id and marks the promo as seen.
    /// </summary>
    public void OnClickCrossPromo()
    {
        string link = "market://details?id=" + PlayFabCrossPromotionManager.Instance.GetGameId();

        Application.OpenURL(link);
        PlayFabCrossPromotionManager.Instance.CrossPromoSeen();
    }

    public void OnClickQuit()
    {
        crossPromoPanel.SetActive(false);
        PlayFabCrossPromotionManager.Instance.CrossPromoSeen();
    }

    IEnumerator FetchCrossPromo()
    {
        // Waits frame by frame while the manager is still fetching; if the fetch ends in any state
        // other than FETCHED, nothing is shown.
        yield return new WaitWhile(() =>
        PlayFabCrossPromotionManager.Instance.GetCurrentCrossPromoState() == CROSSPROMOSTATE.FETCHING);
        if (PlayFabCrossPromotionManager.Instance.GetCurrentCrossPromoState() == CROSSPROMOSTATE.FETCHED)
        {
            currentId = PlayFabCrossPromotionManager.Instance.GetGameId();
            if (PlayerPrefs.HasKey("LastCrossPromo"))
            {
                // A matching stored id means the image was cached by an earlier download, so it is
                // read from disk instead.
                if (PlayerPrefs.GetString("LastCrossPromo").Equals(currentId))
                {
                    LoadImageFromDisk();
                }
                else
                {
                    StartCoroutine(LoadImage());
                }
            }
            else
            {
                StartCoroutine(LoadImage());
            }
        }
    }

    IEnumerator LoadImage()
    {
        // Waits one frame before starting the download.
        yield return null;
        WWW imgLink = new WWW(PlayFabCrossPromotionManager.Instance.GetImageUrl());
        yield return imgLink;
        try
        {
            Texture2D tex = new Texture2D(imgLink.texture.width, imgLink.texture.height);
            tex.SetPixels(imgLink.texture.GetPixels());
            tex.Apply();
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(Application.persistentDataPath + filePath + currentId + ".png"));
            FileStream fs = File.Open(Application.persistentDataPath + filePath + currentId + ".png", FileMode.OpenOrCreate);
            fs.Close();
            File.WriteAllBytes(Application.persistentDataPath + filePath + currentId + ".png", tex.EncodeToPNG());
            // The id is stored only after the PNG is written; an IOException skips this, so the
            // next start downloads again.
            PlayerPrefs.SetString("LastCrossPromo", currentId);       
        }
        catch (IOException e)
        {
            Debug.LogError(e.ToString());
        }
        // The sprite is built from the downloaded texture even when caching failed; its pivot is
        // the bottom-left corner.
        img.sprite = Sprite.Create(imgLink.texture, new Rect(0, 0, imgLink.texture.width, imgLink.texture.height), new Vector2(0.0f, 0.0f));
        img.preserveAspect = true;
        crossPromoPanel.SetActive(true);
    }

    private void LoadImageFromDisk()
    {
        // `LoadImage` resizes this 2x2 texture to the PNG's real size.
        Texture2D tex = new Texture2D(2, 2);
        if (System.IO.File.Exists(Application.persistentDataPath + filePath + currentId + ".png"))
        {
            Debug.Log("Loading crosspromo from disk");
            byte[] data = System.IO.File.ReadAllBytes(Application.persistentDataPath + filePath + currentId + ".png");
            tex.LoadImage(data);
            img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.0f, 0.0f));
            img.preserveAspect = true;
            crossPromoPanel.SetActive(true);
        }
        else
        {
            // If the id matched but the file is gone, it falls back to downloading.
            StartCoroutine(LoadImage());
        }
    }
}
