/*
 * Draws a unit's health and armor bars with a delayed trail. A displayed value eases toward the
 * real value, and each bar has a main fill, a damage-trail fill and a heal-trail fill. The bar is
 * shown only when the setting allows it and either displayed value is below its maximum. It is
 * also mirrored to match the unit's facing direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_生命值条 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("属性")]
    public float 属性_显示生命值;
    public float 属性_显示防具值;

    [Header("UI")]
    public Image UI_生命值条_生命值;
    public Image UI_生命值条_伤害过渡;
    public Image UI_生命值条_治疗过渡;

    public Image UI_防具_生命值;
    public Image UI_防具_伤害过渡;
    public Image UI_防具_治疗过渡;

    public Transform UI_生命值;

    void Start()
    {
        if (Data_主属性 != null)
        {
            属性_显示生命值 = Data_主属性.抗性_生命值;
            属性_显示防具值 = Data_主属性.抗性_防具_生命值;
        }
    }

    void Update()
    {
        // Defaults to 1, so the bars are allowed unless the setting was saved as some other value.
        if (PlayerPrefs.GetInt("设置_显示生命值", 1) == 1)
        {
            if (Data_主属性 != null && (属性_显示生命值 < Data_主属性.抗性_生命值_上限 || 属性_显示防具值 < Data_主属性.抗性_防具_生命值上限))
            {
                UI_生命值.gameObject.SetActive(true);
            }
            else
            {
                UI_生命值.gameObject.SetActive(false);
            }
        }
        else
        {
            UI_生命值.gameObject.SetActive(false);
        }

        if (Data_主属性 != null)
        {
            UI_生命值.transform.localScale = new Vector3(Data_主属性.移动_当前方向, 1);

            if (UI_生命值条_生命值 != null)
            {
                // On damage the main fill jumps down to the real value while the damage trail
                // keeps the higher displayed value. On healing the main fill follows the rising
                // displayed value while the heal trail already shows the real value ahead of it.
                if (Data_主属性.抗性_生命值 < 属性_显示生命值)
                {
                    UI_生命值条_生命值.fillAmount = Data_主属性.抗性_生命值 / Data_主属性.抗性_生命值_上限;
                }
                else
                {
                    UI_生命值条_生命值.fillAmount = 属性_显示生命值 / Data_主属性.抗性_生命值_上限;
                }
            }

            if (UI_生命值条_伤害过渡 != null)

            {
                UI_生命值条_伤害过渡.fillAmount = 属性_显示生命值 / Data_主属性.抗性_生命值_上限;

            }

            if (UI_生命值条_治疗过渡 != null)
            {
                UI_生命值条_治疗过渡.fillAmount = Data_主属性.抗性_生命值 / Data_主属性.抗性_生命值_上限;
            }

            // Eases at a rate of 3 per second toward real health and snaps once within 1; for
            // example, displayed 80 and real 50 at deltaTime 0.1 give 80 + (50 - 80) * 0.3 = 71.
            属性_显示生命值 = Mathf.Lerp(属性_显示生命值, Data_主属性.抗性_生命值, Time.deltaTime * 3);
            if (Mathf.Abs(Data_主属性.抗性_生命值 - 属性_显示生命值) < 1)
            {
                属性_显示生命值 = Data_主属性.抗性_生命值;
            }
            if (属性_显示生命值 < 0)
            {
                属性_显示生命值 = 0;
            }

            if (UI_防具_生命值 != null)
            {
                if (Data_主属性.抗性_防具_生命值 < 属性_显示防具值)
                {
                    UI_防具_生命值.fillAmount = Data_主属性.抗性_防具_生命值 / Data_主属性.抗性_防具_生命值上限;
                }
                else
                {
                    UI_防具_生命值.fillAmount = 属性_显示防具值 / Data_主属性.抗性_防具_生命值上限;
                }
            }

            if (UI_防具_伤害过渡 != null)

            {
                UI_防具_伤害过渡.fillAmount = 属性_显示防具值 / Data_主属性.抗性_防具_生命值上限;

            }

            if (UI_防具_治疗过渡 != null)
            {
                UI_防具_治疗过渡.fillAmount = Data_主属性.抗性_防具_生命值 / Data_主属性.抗性_防具_生命值上限;
            }

            属性_显示防具值 = Mathf.Lerp(属性_显示防具值, Data_主属性.抗性_防具_生命值, Time.deltaTime * 3);
            if (Mathf.Abs(Data_主属性.抗性_防具_生命值 - 属性_显示防具值) < 1)
            {
                属性_显示防具值 = Data_主属性.抗性_防具_生命值;
            }
            if (属性_显示防具值 < 0)
            {
                属性_显示防具值 = 0;
            }
        }
    }
}
