using System.Collections.Generic;
using System.Text;

/// <summary>
/// One page of a message typed out a character at a time as Update is called.
/// </summary>
public sealed class DiscreteText
{
    private const int DefaultCharactersInPage = 90;
    private const float CharacterTime = 0.01f;

    private readonly string _message;
    private float _time;

    public DiscreteText(string message)
    {
        _message = message ?? string.Empty;
    }

    public string Text { get; private set; } = string.Empty;

    public bool IsComplete => Text.Length == _message.Length;

    public void Update(float deltaTime)
    {
        _time += deltaTime;
        int count = System.Math.Min(_message.Length, (int)(_time / CharacterTime));
        Text = _message.Substring(0, count);
    }

    /// <summary>
    /// Shows the whole page at once.
    /// </summary>
    public void Finish()
    {
        _time = _message.Length * CharacterTime;
        Text = _message;
    }

    public void Clear()
    {
        _time = 0f;
        Text = string.Empty;
    }

    public static Queue<string> MessageSplit(string message)
    {
        return MessageSplit(message, DefaultCharactersInPage);
    }

    /// <summary>
    /// Splits the trimmed message into pages on spaces; a page ends before the word that takes its
    /// letters past charactersInPage (90 when it is not positive).
    /// </summary>
    public static Queue<string> MessageSplit(string message, int charactersInPage)
    {
        var queue = new Queue<string>();
        if (string.IsNullOrEmpty(message) || message.Trim().Length == 0)
        {
            return queue;
        }

        int max = charactersInPage > 0 ? charactersInPage : DefaultCharactersInPage;
        var builder = new StringBuilder();
        int letters = 0;
        foreach (string word in message.Trim().Split(' '))
        {
            letters += word.Length;
            if (letters > max && builder.Length > 0)
            {
                queue.Enqueue(builder.ToString());
                builder.Clear();
                letters = word.Length;
            }

            builder.Append(builder.Length > 0 ? " " + word : word);
        }

        queue.Enqueue(builder.ToString());
        return queue;
    }
}
