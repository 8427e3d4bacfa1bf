/*
 * Base popup that shows a message one page at a time. MessageSplit trims the message and, if it is
 * 90 characters or longer, uses GetSubmessages to break it into pages at spaces, and subclasses
 * put the pages in _messageQueue. UpdateText moves the next page into a DiscreteText, which Update
 * advances by frame time and copies into the caption. The next indicator stays visible only while
 * pages remain, and pressing next on the last page closes the popup.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopUpBase : BehaviourPopUp
{
    /// <summary>
    /// Page limit: a trimmed message shorter than this stays a single page.
    /// </summary>
    private const int MAX_CHARACTER_COUNT = 90;
    protected const float SHOW_TIME = 0.01f;

    [SerializeField] protected TextMeshProUGUI _textCaption;
    [SerializeField] private Image _imgNext;

    protected Queue<string> _messageQueue;

    private DiscreteText _discreteText;

    public static Queue<string> MessageSplit(string message)
    {
        Queue<string> queue = new Queue<string>();
        if (string.IsNullOrEmpty(message))
        {
            return queue;
        }
        List<string> parts = new List<string>
        {
            message.Trim()
        };
        // Removes the trimmed message when it was only whitespace, which leaves the queue empty.
        parts.RemoveAll((string x) => x == string.Empty);
        for (int i = 0; i < parts.Count; i++)
        {
            string part = parts[i];
            // A part of exactly 90 characters still goes through GetSubmessages.
            if (part.Length < MAX_CHARACTER_COUNT)
            {
                queue.Enqueue(part);
            }
            else
            {
                List<string> submessages = GetSubmessages(part);
                foreach (string item in submessages)
                {
                    queue.Enqueue(item);
                }
            }
        }

        return queue;
    }

    /// <summary>
    /// Counts only word lengths, not spaces. When a word pushes the count past 90, the text so far
    /// becomes a page, the count goes back to zero, and that word starts the new page. Every page
    /// begins with a space. A 50-letter word followed by a 45-letter word gives two pages, one word
    /// each.
    /// </summary>
    public static List<string> GetSubmessages(string msg)
    {
        List<string> submessages = new List<string>();
        var splitMessage = new List<string>(msg.Split(' '));
        int pageLength = 0;
        var stringBuilder = new StringBuilder();
        for (int i = 0; i < splitMessage.Count; i++)
        {
            string value = splitMessage[i];
            pageLength += value.Length;
            if (pageLength > MAX_CHARACTER_COUNT)
            {
                submessages.Add(stringBuilder.ToString());
                pageLength = 0;
                stringBuilder = new StringBuilder();
            }
            stringBuilder.Append(" " + value);
        }
        submessages.Add(stringBuilder.ToString());
        return submessages;
    }

    protected void UpdateText()
    {
        if (_messageQueue.Count > 0)
        {
            _imgNext.gameObject.SetActive(true);
            _discreteText = new DiscreteText(_messageQueue.Dequeue());
        }
        bool isActive = _messageQueue.Count > 0;
        _imgNext.gameObject.SetActive(isActive);
    }

    private void Update()
    {
        if (_discreteText != null)
        {
            _discreteText.Update(Time.deltaTime);
            _textCaption.text = _discreteText.Text;
        }
    }

    public void OnClickButtonNext()
    {
        // On the last page this closes; UpdateText then finds the queue empty and only hides the
        // next image.
        if (_messageQueue.Count == 0)
        {
            CloseButton();
        }
        UpdateText();
    }
    public virtual void OnEnabledPopUp()
    {

    }

    private void OnEnable()
    {
        // Clears the caption and the current DiscreteText so text from the last showing does not
        // flash up.
        _textCaption.text = string.Empty;
        if (_discreteText != null)
        {
            _discreteText.Clear();
        }
    }
}
