/*
 * Draws an integer as a row of sprite images, one child Image per digit, with an optional minus
 * sign, aligned left, right or centred. Refresh turns m_currentNumber into a digit list with
 * GetSequenceNumbers, hides every child, then shows and sizes the children it needs and places
 * them according to m_alignment. Child i shows the digit at list index i, so the most significant
 * digit is on child 0, and the minus sign always goes on the last child. SetNumber and Start are
 * the two shown callers of Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UISpriteNumber : MonoBehaviour {

    /// <summary>
    /// Refresh clamps this into 1..9; it caps how many of the lowest digits are shown.
    /// </summary>
    public int m_digitCount;
    /// <summary>
    /// Changing this field directly does not redraw anything; the display updates only when Refresh
    /// runs, for example through SetNumber.
    /// </summary>
    public int m_currentNumber;

    public enum Alignment
    {
        Left,
        Center,
        Right
    }

    public Alignment m_alignment = Alignment.Center;
    public Sprite m_minusSprite;
    /// <summary>
    /// Indexed by the digit value itself, so entry 0 is the sprite for 0, entry 7 for 7, and so on.
    /// </summary>
    public List<Sprite> m_numberSprites;
    /// <summary>
    /// Reused across refreshes; GetSequenceNumbers clears it and refills it, most significant digit
    /// first.
    /// </summary>
    List<int> currentNumberList = new List<int>();

    void Start ()
    {
        Refresh();
    }

    /// <summary>
    /// 숫자를 갱신한다.
    /// </summary>
    public void Refresh()
    {
        if (m_digitCount > 9)
        {
            m_digitCount = 9;
        }

        if (m_digitCount <= 0)
        {
            m_digitCount = 1;
        }

        bool isMinus = false;
        GetSequenceNumbers(m_currentNumber, out isMinus, ref currentNumberList);

        // Drops digits from the front, so the high digits are cut and the sign is kept: -12345
        // with 3 digits shows as -345.
        while (currentNumberList.Count > m_digitCount)
        {
            currentNumberList.RemoveAt(0);
        }

        bool isCountEven = currentNumberList.Count % 2 == 0 ? true : false;

        // Hides every child first, the minus child included, so a minus left over from an earlier
        // negative value disappears unless it is shown again below.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // 일의 자리부터 위치조정.
        float x = 0;
        float sumRight = 0; // 중앙정렬 계산에서 오른쪽쪽
        float sumLeft = 0; // 중앙정렬 계산에서 왼쪽
        // For a count of 4, center is 2, so children 0–1 form the left half; for a count of 3,
        // center is 1, the middle digit.
        int center = currentNumberList.Count / 2;

        Sprite sprite;

        if (m_alignment == Alignment.Center)
        {
            if (isCountEven == true)
            {
                for (int i = currentNumberList.Count - 1; i >= 0; i--)
                {
                    Transform tf = transform.GetChild(i);
                    tf.gameObject.SetActive(true);

                    sprite = m_numberSprites[currentNumberList[i]];
                    tf.GetComponent<Image>().sprite = sprite;

                    float ratio = sprite.rect.width / sprite.rect.height;
                    RectTransform rt = tf.GetComponent<RectTransform>();
                    float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                    // Width follows the sprite's aspect ratio at the parent's height: a 30×60
                    // sprite in a 100-high parent becomes 50×100.
                    rt.sizeDelta = new Vector2(ratio * height, height);
                }

                for (int i = 0; i < center; i++)
                {
                    sumLeft += transform.GetChild(i).GetComponent<RectTransform>().rect.width;
                }

                for (int i = center; i < currentNumberList.Count; i++)
                {
                    sumRight += transform.GetChild(i).GetComponent<RectTransform>().rect.width;
                }

                // With four digits 10 wide, sumRight is 20: child 3 goes to 20, child 2 to 10, x
                // resets to 0, child 1 goes to 0, child 0 to -10, and x ends at -20.
                x = sumRight;

                for (int i = currentNumberList.Count - 1; i >= 0; i--)
                {
                    Transform tf = transform.GetChild(i);
                    RectTransform rt = tf.GetComponent<RectTransform>();
                    rt.anchoredPosition = new Vector2(x, 0);
                    x -= rt.rect.width;

                    if (i == center)
                    {
                        x = 0;
                    }
                }

                if (isMinus == true)
                {
                    // The minus sign takes the x left after the last digit, -20 in the example
                    // above. It is kept apart from the digit children only when there are more
                    // children than digits shown.
                    Transform tf = transform.GetChild(transform.childCount - 1);
                    tf.gameObject.SetActive(true);

                    sprite = m_minusSprite;

                    tf.GetComponent<Image>().sprite = sprite;
                    RectTransform rt = tf.GetComponent<RectTransform>();

                    float minusRatio = sprite.rect.width / sprite.rect.height;
                    float height = tf.parent.GetComponent<RectTransform>().sizeDelta.y;

                    rt.sizeDelta = new Vector2(minusRatio * height, height);
                    rt.anchoredPosition = new Vector2(x, 0);
                }
            }
            else
            {
                for (int i = currentNumberList.Count - 1; i >= 0; i--)
                {
                    Transform tf = transform.GetChild(i);
                    tf.gameObject.SetActive(true);

                    sprite = m_numberSprites[currentNumberList[i]];

                    tf.GetComponent<Image>().sprite = sprite;

                    float ratio = sprite.rect.width / sprite.rect.height;

                    RectTransform rt = tf.GetComponent<RectTransform>();
                    float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                    rt.sizeDelta = new Vector2(ratio * height, height);
                }

                // 중앙 정렬일 때, isCountEven에 따라 처리할 것이 다르다.
                for (int i = 0; i < center; i++)
                {
                    sumLeft += transform.GetChild(i).GetComponent<RectTransform>().rect.width;
                }
                // Half of the middle digit's width counts on each side, so that digit straddles
                // zero.
                sumLeft += transform.GetChild(center).GetComponent<RectTransform>().rect.width / 2;

                for (int i = center + 1; i < currentNumberList.Count; i++)
                {
                    sumRight += transform.GetChild(i).GetComponent<RectTransform>().rect.width;
                }
                sumRight += transform.GetChild(center).GetComponent<RectTransform>().rect.width / 2;

                // With three digits 10 wide, sumRight is 15: child 2 goes to 15, child 1 to 5, x
                // becomes -5, child 0 goes to -5, and the minus sign ends at -15.
                x = sumRight;

                for (int i = currentNumberList.Count - 1; i >= 0; i--)
                {
                    transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
                    x -= transform.GetChild(i).GetComponent<RectTransform>().rect.width;

                    if (i == center)
                    {
                        // Sets x to minus half the middle digit's width. The subtraction above
                        // already gives this value, so the reset only repeats it.
                        x = transform.GetChild(center).GetComponent<RectTransform>().rect.width / -2;
                    }
                }

                if (isMinus == true)
                {
                    Transform tf = transform.GetChild(transform.childCount - 1);
                    tf.gameObject.SetActive(true);

                    sprite = m_minusSprite;

                    tf.GetComponent<Image>().sprite = sprite;
                    RectTransform rt = tf.GetComponent<RectTransform>();

                    float minusRatio = sprite.rect.width / sprite.rect.height;
                    float height = tf.parent.GetComponent<RectTransform>().sizeDelta.y;

                    rt.sizeDelta = new Vector2(minusRatio * height, height);
                    rt.anchoredPosition = new Vector2(x, 0);
                }
            }
        }
        else if (m_alignment == Alignment.Right)
        {
            x = 0;

            // Lays the digits out from the ones digit leftward. The ones digit sits at 0, and each
            // higher digit sits one width further toward negative x.
            for (int i = currentNumberList.Count - 1; i >= 0; i--)
            {
                transform.GetChild(i).gameObject.SetActive(true);

                sprite = m_numberSprites[currentNumberList[i]];

                transform.GetChild(i).GetComponent<Image>().sprite = sprite;

                float ratio = sprite.rect.width / sprite.rect.height;

                RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();
                float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                rt.sizeDelta = new Vector2(ratio * height, height);

                rt.anchoredPosition = new Vector2(x, 0);

                x -= rt.sizeDelta.x;
            }

            if (isMinus == true)
            {
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);

                sprite = m_minusSprite;

                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = sprite;

                RectTransform rt = transform.GetChild(transform.childCount - 1).GetComponent<RectTransform>();

                float minusRatio = sprite.rect.width / sprite.rect.height;
                float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                rt.sizeDelta = new Vector2(minusRatio * height, height);
                // The minus sign lands just past the most significant digit, at the total negative
                // width of all the digits.
                rt.anchoredPosition = new Vector2(x, 0);
            }
        }
        else if (m_alignment == Alignment.Left)
        {
            x = 0;

            // The minus sign is placed first, at 0, and the digits start after its width.
            if (isMinus == true)
            {
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);

                sprite = m_minusSprite;

                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = sprite;

                RectTransform rt = transform.GetChild(transform.childCount - 1).GetComponent<RectTransform>();

                float minusRatio = sprite.rect.width / sprite.rect.height;
                float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                rt.sizeDelta = new Vector2(minusRatio * height, height);
                rt.anchoredPosition = new Vector2(x, 0);

                x += rt.sizeDelta.x;
            }

            // Walks from the most significant digit rightward, adding each width to x after
            // placing it.
            for (int i = 0; i < currentNumberList.Count; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);

                sprite = m_numberSprites[currentNumberList[i]];

                transform.GetChild(i).GetComponent<Image>().sprite = sprite;

                float ratio = sprite.rect.width / sprite.rect.height;

                RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();
                float height = rt.parent.GetComponent<RectTransform>().sizeDelta.y;

                rt.sizeDelta = new Vector2(ratio * height, height);

                rt.anchoredPosition = new Vector2(x, 0);

                x += rt.sizeDelta.x;
            }
        }
    }

    /// <summary>
    /// 인자로 전달 받은 숫자로 설정한다.
    /// </summary>
    /// <param name="newNumber">새로운 숫자.</param>
    public void SetNumber(int newNumber)
    {
        m_currentNumber = newNumber;

        Refresh();
    }

    /// <summary>
    /// 몇 자리 수인지 반환.
    /// </summary>
    /// <param name="num">숫자.</param>
    public static int GetSequenceOfNumber(int num)
    {
        // Counts digits as floor(log10(num)) + 1, for example 1 → 1, 999 → 3, 1000 → 4.
        // GetSequenceNumbers only calls it with a positive value.
        int answer = FloatToInt((float)Math.Log10((float)num) + 1);

        return (answer >= 0) ? answer : -1;
    }

    public static void GetSequenceNumbers(int num, out bool isMinus, ref List<int> list)
    {
        list.Clear();
        isMinus = false;

        // Zero is handled on its own, because the digit count below relies on log10, which needs a
        // positive input.
        if (num == 0)
        {
            list.Add(0);
        }
        else
        {
            // The value is made positive and the sign is reported through isMinus, so the list
            // holds only digits 0–9.
            if (num < 0)
            {
                isMinus = true;
                num *= -1;
            }

            // 자리수를 구한다.
            int sequenceOfNumber = GetSequenceOfNumber(num);

            // Peels digits off from the highest place: for 305, place 100 gives 3 and leaves 5,
            // place 10 gives 0, and place 1 gives 5, so the list is [3, 0, 5].
            for (int i = sequenceOfNumber; i >= 1; i--)
            {
                int placeValue = FloatToInt((float)Math.Pow(10.0f, (float)(i - 1)));
                int digit = num / placeValue;

                list.Add(digit);

                num -= (digit * placeValue);
            }
        }
    }

    public static int FloatToInt(float val)
    {
        // Truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
        if (val >= 0)
        {
            return Mathf.FloorToInt(val);
        }

        return Mathf.CeilToInt(val);
    }
}
