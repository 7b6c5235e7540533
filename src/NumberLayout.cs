/*
 * Shows a number with digit sprites. A single digit uses one renderer and a sprite from num01;
 * values of 10 and up are split into tens and units on two renderers using num11. The renderers a
 * number doesn't use are hidden. SetColor and SetScale tween all three renderers, shown or not,
 * over 0.5 s with easeOutExpo.
 */
using UnityEngine;

/// <summary>
/// 数字显示
/// </summary>
public class NumberLayout : MonoBehaviour {
    public Sprite[] num01;
    public Sprite[] num11;
    public SpriteRenderer n01_Sp;
    public SpriteRenderer n02_Sp1;
    public SpriteRenderer n02_Sp2;


    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="c">color.</param>
    public void SetColor(Color c)
    {
        // Every renderer gets the same target colour and timing.
        iTween.ColorTo(n01_Sp.gameObject,
        iTween.Hash("color", c,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutExpo));

        iTween.ColorTo(n02_Sp1.gameObject,
            iTween.Hash("color", c,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));

        iTween.ColorTo(n02_Sp2.gameObject,
            iTween.Hash("color", c,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// 设置缩放
    /// </summary>
    /// <param name="scl">scl.</param>
    public void SetScale(float scl)
    {
        // x and y are scaled to the same factor, and z is left out.
        iTween.ScaleTo(n01_Sp.gameObject,
            iTween.Hash("x", scl,
                "y", scl,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));

        iTween.ScaleTo(n02_Sp1.gameObject,
            iTween.Hash("x", scl, "y", scl,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));

        iTween.ScaleTo(n02_Sp2.gameObject,
            iTween.Hash("x", scl, "y", scl,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// 设置数值
    /// </summary>
    /// <param name="n">N.</param>
    public void SetNumber(int n)
    {
        // The value picks the layout and is then used as an array index, so it must not be
        // negative.
        if (n >= 10)
        {
            SetN02(n);
        }
        else
        {
            SetN01(n);
        }
    }

    /// <summary>
    /// 设置一位数
    /// </summary>
    /// <param name="n">N.</param>
    void SetN01(int n)
    {
        n02_Sp1.gameObject.SetActive(false);
        n02_Sp2.gameObject.SetActive(false);
        n01_Sp.gameObject.SetActive(true);
        // The sprite at index n, so 7 uses num01[7].
        n01_Sp.sprite = num01[n];
    }

    /// <summary>
    /// 设置两位数
    /// </summary>
    /// <param name="n">N.</param>
    void SetN02(int n)
    {
        n01_Sp.gameObject.SetActive(false);
        n02_Sp1.gameObject.SetActive(true);
        n02_Sp2.gameObject.SetActive(true);
        // n / 10 is already integer division; 47 uses num11[4] for the tens and num11[7] for the
        // units.
        n02_Sp1.sprite = num11[Mathf.FloorToInt(n / 10)];
        n02_Sp2.sprite = num11[n % 10];
    }
}
