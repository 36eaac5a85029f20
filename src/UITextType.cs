using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Typewriter label: types the Text on its object out letter by letter, skippable, with a
/// completion callback.
/// </summary>
public class UITextType : MonoBehaviour
{
    public delegate void OnComplete();

    /// <summary>Seconds per letter.</summary>
    public float speed = 0.05f;

    private Text label;
    private string fullText = "";
    private float elapsed;
    private bool typing;
    private OnComplete onComplete;

    private Text Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<Text>();
            }
            return label;
        }
    }

    /// <summary>
    /// Empties the label and starts typing text at speed seconds a letter.
    /// </summary>
    public void SetText(string text, float speed = 0.05f)
    {
        this.speed = speed;
        TypeText(text);
    }

    /// <summary>
    /// Starts typing text at the current speed.
    /// </summary>
    public void TypeText(string text)
    {
        fullText = text ?? "";
        elapsed = 0f;
        typing = true;
        Label.text = "";
    }

    public void SetOnComplete(OnComplete onComplete)
    {
        this.onComplete = onComplete;
    }

    /// <summary>True while letters are left to type.</summary>
    public bool IsSkipable()
    {
        return typing;
    }

    /// <summary>Shows the whole text at once and completes.</summary>
    public void SkipTypeText()
    {
        if (typing)
        {
            Finish();
        }
    }

    private void Update()
    {
        if (!typing)
        {
            return;
        }
        elapsed += Time.deltaTime;
        int count = speed > 0f ? Mathf.FloorToInt(elapsed / speed) : fullText.Length;
        if (count >= fullText.Length)
        {
            Finish();
        }
        else
        {
            Label.text = fullText.Substring(0, count);
        }
    }

    private void Finish()
    {
        typing = false;
        Label.text = fullText;
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
