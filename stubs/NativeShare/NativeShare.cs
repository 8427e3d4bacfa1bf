// Stand-in for NativeShare (native share sheet plugin for Unity): keeps the title, text and files it is given, logs the share and opens no sheet.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private string _title, _text;
    private readonly List<string> _files = new List<string>();

    public NativeShare SetTitle(string title) { _title = title; return this; }
    public NativeShare SetText(string text) { _text = text; return this; }
    public NativeShare AddFile(string filePath) { _files.Add(filePath); return this; }

    public void Share()
    {
        Debug.Log($"NativeShare: \"{_title}\" \"{_text}\" with {string.Join(", ", _files)}");
    }
}
