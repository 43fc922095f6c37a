/*
 * Replaces a UI Text's content with the English string at start when the saved English setting
 * equals 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_文字翻译 : MonoBehaviour
{
    private Text UI_文字;
    public string 翻译En;
    void Start()
    {
        UI_文字 = transform.GetComponent<Text>();
        if (PlayerPrefs.GetInt("设置_英语") == 1)
        {
            UI_文字.text = 翻译En;
        }
    }

    void Update()
    {
      
    }
}
