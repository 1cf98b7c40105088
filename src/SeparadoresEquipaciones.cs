using UnityEngine;

public class SeparadoresEquipaciones : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Maps the vertical scroll value (1 at the top, 0 at the bottom) to a y offset: a value of 0.5
    /// gives about 1457.
    /// </summary>
    public void UpdatePosition(Vector2 pos)
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 2913.9f * Mathf.Abs(pos.y - 1));
    }



}
